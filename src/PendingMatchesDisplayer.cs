/*
 * Rebuilds a list of turn-based match widgets under this object each time the app regains focus.
 * TryDisplayPendingGames clears the current children and asks GooglePlayTBM for all matches, with
 * FillPendingGames as the result callback. That callback only stores the returned dictionary and
 * raises a flag, and the next Update calls DisplayPendingMatches to create the widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class PendingMatchesDisplayer : MonoBehaviour {

    private Transform m_SelfTransform;
    /// <summary>
    /// Count of widgets created so far, compared with MaxDisplayedMatches; it is reset only when a
    /// new result arrives in FillPendingGames.
    /// </summary>
    private int m_displayedmatches;
    private bool m_PendingGamesListDisplayToBeUpdated;

    public int MaxDisplayedMatches = 10;
    private Dictionary<string, GP_TBM_Match> m_PendingGamesToDisplay = new Dictionary<string, GP_TBM_Match>();

	void Awake () {

        m_SelfTransform = transform;
	}

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            TryDisplayPendingGames();        
        }
    }

    public void TryDisplayPendingGames()
    {
        Debug.LogError("TRYING TO DIPLAY PENDING GAMES");
        
        if (GooglePlayManager.Instance.player != null)
        {
            foreach (Transform child in m_SelfTransform)
            {
                Destroy(child.gameObject);
            }

            // Plain assignment replaces any handler set before, so only this displayer receives
            // the next loaded result.
            GooglePlayTBM.ActionMatchesResultLoaded = FillPendingGames;
            GooglePlayTBM.Instance.LoadAllMatchesInfo(GP_TBM_MatchesSortOrder.SORT_ORDER_MOST_RECENT_FIRST);
        }
    }

    void FillPendingGames(GP_TBM_LoadMatchesResult receivedObj) 
    {
        // Reset here rather than in DisplayPendingMatches, so the cap counts from zero for each
        // newly loaded result.
        m_displayedmatches = 0;
        

        if (receivedObj != null)
        {
            m_PendingGamesToDisplay = receivedObj.LoadedMatches;

            // Widgets are not built inside the callback; Update picks this flag up on a following
            // frame and clears it after rebuilding.
            m_PendingGamesListDisplayToBeUpdated = true;
            return;        
        }
    }

    void DisplayPendingMatches()
    {
        foreach (Transform child in m_SelfTransform)
        {
            Destroy(child.gameObject);
        }

        foreach (KeyValuePair<string, GP_TBM_Match> entry in m_PendingGamesToDisplay)
        {
            // Active matches are placed first, then completed ones, under one shared cap: with
            // MaxDisplayedMatches 10, 4 active and 8 complete matches give 4 + 6 = 10 widgets.
            if (entry.Value.Status == GP_TBM_MatchStatus.MATCH_STATUS_ACTIVE && m_displayedmatches < MaxDisplayedMatches)
            {
                GameObject newPendingMatchWidget = (GameObject)Instantiate(Resources.Load("Pending Match Widget"), Vector3.zero, Quaternion.identity);
                newPendingMatchWidget.transform.SetParent(m_SelfTransform);
                // Reset after SetParent, which by default keeps the world transform and can leave
                // the widget scaled relative to its new parent.
                newPendingMatchWidget.transform.localScale = Vector3.one;

                newPendingMatchWidget.GetComponent<GP_PendingMatchWidget>().DisplayTurnBasedMatch(entry.Value);
                m_displayedmatches++;
            }
        
        }
        
        foreach (KeyValuePair<string, GP_TBM_Match> entry in m_PendingGamesToDisplay)
        {
            if (entry.Value.Status == GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE && m_displayedmatches < MaxDisplayedMatches)
            {
                GameObject newPendingMatchWidget = (GameObject)Instantiate(Resources.Load("Pending Match Widget"), Vector3.zero, Quaternion.identity);
                newPendingMatchWidget.transform.SetParent(m_SelfTransform);
                newPendingMatchWidget.transform.localScale = Vector3.one;

                newPendingMatchWidget.GetComponent<GP_PendingMatchWidget>().DisplayTurnBasedMatch(entry.Value);
                m_displayedmatches++;
            }

        
        }
        

        // The See All button is created after the match widgets, so it is the last child, and it
        // is added even when no match qualifies.
        GameObject newSeeAllButton = (GameObject)Instantiate(Resources.Load("See All Pending Matches Button"), Vector3.zero, Quaternion.identity);
        newSeeAllButton.transform.SetParent(m_SelfTransform);
        newSeeAllButton.transform.localScale = Vector3.one;
        newSeeAllButton.transform.localPosition = Vector3.zero;
    }

    void Update()
    {
        if (m_PendingGamesListDisplayToBeUpdated)
        {
            DisplayPendingMatches();            
            m_PendingGamesListDisplayToBeUpdated = false;
        }
    }
}
