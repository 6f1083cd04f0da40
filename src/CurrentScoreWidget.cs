/*
 * Shows the current round's score in this object's UI Text, recomputed every frame from seconds
 * elapsed since the round started.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentScoreWidget : MonoBehaviour
{
    Text m_Text;
    SymbolManager m_CachedSymbolManager;

    void Awake()
    {
        m_Text = GetComponent<Text>();
    }

    void Start()
    {
        m_CachedSymbolManager = SymbolManager.Instance;
    }

    void Update()
    {
        DisplayCurrentScore();
    }

    public void DisplayCurrentScore()
    {
        // Needs Start to have cached the manager first; e.g. a round starting at 10s, read at 14s,
        // scores for 4 seconds.
        m_Text.text = GameState.GetCurrentScoreForTime(Time.time - m_CachedSymbolManager.CurrentRoundStartTime).ToString();
    }
}
