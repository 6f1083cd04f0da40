using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Side panel listing each round of a finished game: the model, both players' picks and their round scores.
/// </summary>
public class UIPanelResult : UIPanel {

	public List<ResultDisplayer> m_ResultDisplayers = new List<ResultDisplayer>();

	public void DisplayMatchResults(GameState result){
		for(int i = 0; i < result.Rounds.Count && i < m_ResultDisplayers.Count; i++){
			GameRound round = result.Rounds[i];
			m_ResultDisplayers[i].DisplayResultScore(round.AnimalSeries, round.Model_Code, result.Player1Answers[i], result.Player2Answers[i], result.GetScoreForP1(i), result.GetScoreForP2(i));
		}
	}
}
