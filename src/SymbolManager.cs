/*
 * Runs one player's turn of a symbol-matching game and decides what happens once it ends. Start
 * either loads a turn-based match's serialized GameState or creates a random one, then passes it
 * to PlayGame. PlayGame resets the per-turn lists and shows a ready screen, and PlayerIsReady
 * starts round 0. In each round the model symbol stays on screen while candidate choices are shown
 * one at a time; refusing moves to the next choice, and ValidateChoice records an answer and
 * advances. After the last round, EndTurnOrGame either sends the turn, replays a copy for player 2
 * locally, or finishes the match.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake with no duplicate check, so the last instance to awake wins; other classes
	/// read LOCAL_MODE through it.
	/// </summary>
	public static SymbolManager Instance;
	
	/// <summary>
	/// Overwritten in Start: it is copied from GameConstants, or forced to true when no
	/// GameConstants instance exists.
	/// </summary>
	public bool LOCAL_MODE;
	
	//possible series
	public List<SymbolAnimal> ModelSymbolAnimals = new List<SymbolAnimal>();
	public List<int> AnimalCountPerCategory = new List<int>();
	
	public AudioClip m_FlipSound;
	public AudioClip m_WooshSound;
	public AudioClip m_WooshSound2;
	
	public AudioClip m_Loop2;

	public Symbol Model;
	public Symbol CurrentChoice;

	public float MaxTimePerAnimal = 8f;

	public int MinimumChoicesPerRound = 1;
	/// <summary>
	/// Passed to GameState.InitializeRandomGame whenever a new game is created.
	/// </summary>
	public int MaximumChoicesPerRound = 6;

	/// <summary>
	/// Per-turn history, cleared by PlayGame and appended once per ValidateChoice call.
	/// </summary>
	private List<float> m_CurrentTimes = new List<float>();
	private List<int> m_CurrentAnswers = new List<int>();
	/// <summary>
	/// One-based position in m_CurrentRound.Choices; DisplayChoice reads Choices[n-1].
	/// </summary>
	private int m_CurrentChoiceDisplayedIndex = 1;

	/// <summary>
	/// Grows in ValidateChoice on correct answers; it is reset only in PlayGame's local branch when
	/// the state has already been played.
	/// </summary>
	private int m_CurrentTotalScore;
	
	private Vector3 m_DefaultChoicePosition;
	
	private GameState currentState;
	private int currentRound;

	public int CurrentTotalScore{
		get{return m_CurrentTotalScore;}
	}

	public AudioSource m_AmbiantSound;

	void Awake () {
		Instance = this;
		// Captured once from the scene; x is zeroed so DisplayChoice always puts each new choice
		// back at horizontal centre, at this y and z.
		m_DefaultChoicePosition = CurrentChoice.transform.localPosition;
		m_DefaultChoicePosition.x = 0;
	}

	private byte[] TODELETE_Data;

	void Start () {
		if(GameConstants.Instance != null){
			LOCAL_MODE = GameConstants.Instance.Local_Mode;
		}else{
			LOCAL_MODE = true;
		}

		if(PromoManager.Instance != null){
			PromoManager.Instance.IncrementRetries();
		}

		GameState state = new GameState();
		//Multiplayer
		if(GP_MultiplayerManager.Instance != null && GP_MultiplayerManager.Instance.CurrentTurnBasedMatch != null && GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.Data != null && !LOCAL_MODE){
			// The match bytes are decoded into state. A completed match is acknowledged and goes
			// straight to the end panel, and an unfinished one resumes play.
			if(GameConstants.Instance.LOADED_GAME){
				Debug.LogError("ABOUT TO LOAD");
                if(ConsoleDisplayer.Instance!=null)
                    ConsoleDisplayer.Instance.ShowText("LOADED GAME!");
				state.FromBytes(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.Data);
				Debug.LogError("FROM BYTES COMPLETE");
				if(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.Status == GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE){
					GP_MultiplayerManager.Instance.AcknowledgeFinishedMatch(GP_MultiplayerManager.Instance.CurrentTurnBasedMatch);
					UIGameplayController.Instance.ShowEndPanel(state);
				}else{
					PlayGame(state);
				}
			}else{
				// No saved game: this player creates the state and plays first.
				state.InitializeRandomGame(LOCAL_MODE, 5, MaximumChoicesPerRound);
				PlayGame(state);
				if(ConsoleDisplayer.Instance!=null)
                    ConsoleDisplayer.Instance.ShowText("FIRST TO PLAY");
			}

			// Stops the fresh-game code below from overwriting the online state.
			return;

		}

		state.InitializeRandomGame(LOCAL_MODE, 5, MaximumChoicesPerRound);
		PlayGame(state);
		if(ConsoleDisplayer.Instance!=null)
            ConsoleDisplayer.Instance.ShowText("FIRST TO PLAY");
	}
	
	/// <summary>
	/// The lists must be cleared and currentRound reset before PlayerIsReady, because rounds are
	/// read by index from currentState. In local mode a state with AlreadyPlayed != 0 means player
	/// 1 has finished, so the split end panel is shown instead of a ready screen.
	/// </summary>
	public void PlayGame(GameState state){
		m_CurrentTimes.Clear ();
		m_CurrentAnswers.Clear ();

		currentState = state;
		currentRound = 0;
		
		if(LOCAL_MODE){
			if(state.AlreadyPlayed == 0){
				UIGameplayController.Instance.ShowReadyScreenForP1();
			}else{
				m_CurrentTotalScore = 0;
				UIGameplayController.Instance.ShowEndPanelLocalSplit(currentState);
			}
		}else{
			UIGameplayController.Instance.ShowReadyScreen();
		}

	}

	public void ContinueLocalGame(){
		// Switches the ambient loop before player 2's ready screen.
		m_AmbiantSound.clip = m_Loop2;
		m_AmbiantSound.Play();
		UIGameplayController.Instance.ShowReadyScreenForP2();

	}

	public void PlayerIsReady(){
		UIGameplayController.Instance.ShowGameplay();
		// Always starts at round 0, so PlayGame must have set currentState first.
		PlayGameRound(currentState.Rounds[0]);
	}
	
	public void PlayNextRoundOrEndGame(){
		// Ends the turn once the last index has been validated: with 5 rounds, validating round 4
		// calls EndTurnOrGame.
		if(currentRound == currentState.Rounds.Count -1){
			EndTurnOrGame();
		}else{
			currentRound++;
			PlayGameRound(currentState.Rounds[currentRound]);
		}
	}

	public void EndTurnOrGame(){
        if(ConsoleDisplayer.Instance!=null)
            ConsoleDisplayer.Instance.ShowText("Game Over");
		// AlreadyPlayed counts finished turns: 0 means this is the first player's turn, 1 the
		// second's, and 2 means the match is over.
		if(currentState.AlreadyPlayed == 0){
			currentState.AlreadyPlayed = 1;
			if(LOCAL_MODE){ currentState.Player1Id = "Player 1";
			}else{ currentState.Player1Id = GooglePlayManager.Instance.player.playerId; }
			if(!LOCAL_MODE && GP_MultiplayerManager.Instance != null){
				GP_MultiplayerManager.Instance.EndTurn(currentState.ToBytes());
				UIGameplayController.Instance.ShowEndPanelOnlineFirstToPlay(currentState);
			}else{
				// A ToBytes/FromBytes round trip gives a separate GameState. PlayGame then sees
				// AlreadyPlayed == 1 and, in local mode, shows the split panel before player 2
				// plays.
				GameState clone = new GameState();
				clone.FromBytes(currentState.ToBytes());
				PlayGame(clone);
			}

		}else if(currentState.AlreadyPlayed == 1){
			// The player finishing the match is player 2, so the reported "winner" flag is true
			// only when GetWinnerOrTie returns 2.
			bool matchResult_winner = false;
			bool matchResult_tie = false;
			int win = SymbolManager.GetWinnerOrTie(currentState);
			if(win == 0){matchResult_tie = true;}
			else if(win == 1){matchResult_winner = false;}
			else {matchResult_winner = true;}
			currentState.AlreadyPlayed = 2;
			if(LOCAL_MODE){ currentState.Player2Id = "Player 2";
			}else{ currentState.Player2Id = GooglePlayManager.Instance.player.playerId; }

			if(!LOCAL_MODE && GP_MultiplayerManager.Instance != null){
				GP_MultiplayerManager.Instance.EndMatch(currentState.ToBytes(), matchResult_winner, matchResult_tie);
			}

			UIGameplayController.Instance.ShowEndPanel(currentState);

		}else{
			Debug.LogError("Error, everyone has played already you can't end a turn now.");
		}

	}

	/// <summary>
	/// Returns 0 for a tie, 1 when player 1 has the higher total and 2 when player 2 does. A round
	/// adds to a player's score only if that player's answer equals the round's Model_Code. For
	/// example, totals of 140 and 140 give 0. Both answer lists must hold RoundCount entries, so
	/// this is only meaningful once both turns are recorded.
	/// </summary>
	public static int GetWinnerOrTie(GameState state){
		float p1Time = 0;
		float p2Time = 0;
		float p1Score = 0;
		float p2Score = 0;

		for(int i = 0; i < state.RoundCount; i++){
			if(state.Player1Answers[i] == state.Rounds[i].Model_Code){
				p1Time += state.Player1Times[i];
				p1Score += state.GetScoreForP1(i);
			}
			if(state.Player2Answers[i] == state.Rounds[i].Model_Code){
				p2Time += state.Player2Times[i];
				p2Score += state.GetScoreForP2(i);
			}
		}

		if(p2Score > p1Score) return 2;
		if(p1Score > p2Score) return 1;
		
		return 0;
	}

	private float m_RoundStartTime;
	public float CurrentRoundStartTime{
		get{return m_RoundStartTime;}
	}

	public void PlayGameRound(GameRound round){
		// Time is measured from here, so the time for a round includes any choices refused before
		// the answer.
		m_RoundStartTime = Time.time;
		m_CurrentRound = round;
		Model.DisplaySymbolFromCode(round.AnimalSeries, round.Model_Code, true);
		
		m_CurrentChoiceDisplayedIndex = 1;
		// Each round begins with the first choice, which is the only one passed true as the last
		// argument.
		DisplayChoice(1);
		
	}

	private GameRound m_CurrentRound;

	public bool Tinder_Mode;
	
	/// <summary>
	/// c is only checked against -1, which means refusal; any other value counts as accepting the
	/// choice currently shown. The answer is correct when the shown choice's id equals the model's
	/// id and the choice was not refused. GameState gets -1 for a refusal, but m_CurrentAnswers
	/// always stores the id that was shown.
	/// </summary>
	public void ValidateChoice(int c){
		bool wasCorrect = false;
		float timeSpentForRound = Time.time - m_RoundStartTime;
		int choiceIndex = CurrentChoice.DisplayedId;
		if(Model.DisplayedId == choiceIndex && c != -1){
			wasCorrect = true;
		}

		if(c == -1){
			currentState.ValidateAnswer(-1, timeSpentForRound);
		}else{
			currentState.ValidateAnswer(choiceIndex, timeSpentForRound);
		}

		m_CurrentAnswers.Add(choiceIndex);
		m_CurrentTimes.Add(timeSpentForRound);

		if(wasCorrect){
			// Scored from the elapsed time of the round, so faster correct answers can score
			// differently through GameState.GetCurrentScoreForTime.
			m_CurrentTotalScore += GameState.GetCurrentScoreForTime(Time.time - m_RoundStartTime);
			ShowRightFeedback();
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Validate Choice", "Answer", 1, false);
		}else{
			ShowWrongFeedback();
			GoogleAnalytics.Client.SendEventHit("Gameplay", "Validate Choice", "Answer", -1, false);
		}

		CurrentTotalScoreWidget.Instance.DisplayCurrentTotal();

		// Advances immediately; the feedback tweens run alongside the next round's display.
		PlayNextRoundOrEndGame();
	}

	public GameObject RightFeedback;
	public GameObject WrongFeedback;

	public ParticleSystem FeedbackParticle;

	public AudioClip RightFeedbackSound;
	public AudioClip WrongFeedbackSound;

	/// <summary>
	/// The marker pops from zero to full size over 0.4 s with an elastic ease, then the completion
	/// callback shrinks it back to zero over 0.15 s.
	/// </summary>
	public void ShowRightFeedback(){
		SoundManager.Instance.Play(RightFeedbackSound);
		FeedbackParticle.Play();
		RightFeedback.transform.localScale = Vector3.zero;
		LeanTween.scale(RightFeedback, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(RightFeedbackAnimationPart2);
	}

	private void RightFeedbackAnimationPart2(){
		LeanTween.scale(RightFeedback, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInBack);
	}
	private void WrongFeedbackAnimationPart2(){
		LeanTween.scale(WrongFeedback, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInBack);
	}

	public void ShowWrongFeedback(){
		SoundManager.Instance.Play(WrongFeedbackSound);
		FeedbackParticle.Play();
		WrongFeedback.transform.localScale = Vector3.zero;
		LeanTween.scale(WrongFeedback, Vector3.one, 0.4f).setEase(LeanTweenType.easeOutElastic).setOnComplete(WrongFeedbackAnimationPart2);
	}
	
	public void ValidateCurrentChoice(){
		ValidateChoice(m_CurrentChoiceDisplayedIndex);
	}

	/// <summary>
	/// Refusing a choice that matches the model ends the round as a refusal. Refusing the last
	/// choice also ends it. For example, with ChoicesCount 3, refusals at 1 and 2 show choices 2
	/// and 3, and a refusal at 3 ends the round with -1.
	/// </summary>
	public void RefuseCurrentChoice(){
		int choiceIndex = CurrentChoice.DisplayedId;
		if(Model.DisplayedId == choiceIndex){
			ValidateChoice(-1);
		}else{
			if(m_CurrentChoiceDisplayedIndex == m_CurrentRound.ChoicesCount){
				ValidateChoice(-1);
			}else{
				m_CurrentChoiceDisplayedIndex++;
				DisplayChoice(m_CurrentChoiceDisplayedIndex);
			}
		}
	}

	/// <summary>
	/// n is one-based and must lie between 1 and ChoicesCount. The choice is re-shown at scale zero
	/// and grows to full size over 0.5 s from the centred default position.
	/// </summary>
	public void DisplayChoice(int n){
		CurrentChoice.gameObject.SetActive(true);
		bool correct = false;
		if(n == 1){
			correct = true;
		}
		CurrentChoice.DisplaySymbolFromCode(m_CurrentRound.AnimalSeries, m_CurrentRound.Choices[n-1], correct);


		CurrentChoice.transform.localScale = Vector3.zero;
		CurrentChoice.transform.localPosition = new Vector3(0, m_DefaultChoicePosition.y, m_DefaultChoicePosition.z);
		LeanTween.scale(CurrentChoice.gameObject, Vector3.one, 0.5f);
	}
}
