/*
 * Shows one round's outcome as three cards. Each player's pick is tinted green when it equals the
 * model code and red otherwise, and the model card is left untinted. A text under each player
 * shows either seconds or points, and that text is the only difference between the two display
 * methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultDisplayer : MonoBehaviour {

	Symbol m_Player1Choice;
	Symbol m_Model;
	Symbol m_Player2Choice;

    Text m_Player1Time;
    Text m_Player2Time;

	/// <summary>
	/// Children are looked up by path, so the object needs Player 1, Model, Player 2 and a Time
	/// text under each player. If a child is missing, the GetComponent call throws.
	/// </summary>
	void Awake()
	{
		m_Player1Choice = transform.Find ("Player 1").GetComponent<Symbol>();
		m_Model = transform.Find ("Model").GetComponent<Symbol> ();
		m_Player2Choice = transform.Find ("Player 2").GetComponent<Symbol> ();
        
        m_Player1Time = transform.Find("Player 1/Time").GetComponent<Text>();
        m_Player2Time = transform.Find("Player 2/Time").GetComponent<Text>();
	}
	
    /// <summary>
    /// Displays the result in time mode
    /// </summary>
    /// <param name="animal"></param>
    /// <param name="id_model"></param>
    /// <param name="id_player1choice"></param>
    /// <param name="id_player2choice"></param>
    /// <param name="timerP1"></param>
    /// <param name="timerP2"></param>
    public void DisplayResultTime(int animal, int id_model, int id_player1choice, int id_player2choice, float timerP1, float timerP2)
    {
        // The two-argument DisplaySymbolFromCode shows the symbol without the flip animation.
        // ChangeBackOfCard(1) tints the card green and -1 tints it red.
        m_Player1Choice.DisplaySymbolFromCode(animal, id_player1choice);
        if (id_model == id_player1choice) m_Player1Choice.ChangeBackOfCard(1);
        else m_Player1Choice.ChangeBackOfCard(-1);

        m_Player2Choice.DisplaySymbolFromCode(animal, id_player2choice);
        if (id_model == id_player2choice) m_Player2Choice.ChangeBackOfCard(1);
        else m_Player2Choice.ChangeBackOfCard(-1);

        m_Model.DisplaySymbolFromCode(animal, id_model);

        // "0.00" rounds to two decimals in the current culture; for example, 3.456 becomes
        // "3.46s".
        m_Player1Time.text = timerP1.ToString("0.00") + "s";
        m_Player2Time.text = timerP2.ToString("0.00") + "s";
    }

    /// <summary>
    /// Displays the result in score mode
    /// </summary>
    /// <param name="animal"></param>
    /// <param name="id_model"></param>
    /// <param name="id_player1choice"></param>
    /// <param name="id_player2choice"></param>
    /// <param name="scoreP1"></param>
    /// <param name="scoreP2"></param>
    public void DisplayResultScore(int animal, int id_model, int id_player1choice, int id_player2choice, int scoreP1, int scoreP2)
    {
        m_Player1Choice.DisplaySymbolFromCode(animal, id_player1choice);
        if (id_model == id_player1choice) m_Player1Choice.ChangeBackOfCard(1);
        else m_Player1Choice.ChangeBackOfCard(-1);

        m_Player2Choice.DisplaySymbolFromCode(animal, id_player2choice);
        if (id_model == id_player2choice) m_Player2Choice.ChangeBackOfCard(1);
        else m_Player2Choice.ChangeBackOfCard(-1);

        m_Model.DisplaySymbolFromCode(animal, id_model);

        // Score mode reuses the Time text fields to show points.
        m_Player1Time.text = scoreP1.ToString();
        m_Player2Time.text = scoreP2.ToString();
    }
}
