/*
 * Shows one turn-based match as a list row: a my-turn, their-turn or finished marker, the
 * opponent's name and, once it is loaded, the opponent's icon. A button then opens the match in
 * the gameplay scene. DisplayTurnBasedMatch stores the match and resets the retry count before the
 * first display attempt. If the icon is not ready yet, the whole display is re-run one second
 * later through Invoke by method name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GP_PendingMatchWidget : MonoBehaviour {
	
	public GameObject m_MyTurn;
	public GameObject m_NotMyTurn;
	public GameObject m_Finished;
	
	public Image m_OpponentPicture;
	public Text m_OpponentName;
	
	GP_TBM_Match m_DisplayedMatch;
	
	/// <summary>
	/// Counts icon lookups that found no image; it is reset when a new match is shown or an icon is
	/// found.
	/// </summary>
	int tries;

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void DisplayTurnBasedMatch(GP_TBM_Match turnBasedMatch){
		m_DisplayedMatch = turnBasedMatch;
		tries = 0;
		TryDisplayMatchInfos ();
	}
	
	protected void TryDisplayMatchInfos(){
		if (m_DisplayedMatch == null) {
			Debug.LogError("No match to display");
			return;
		}
		
		// All three markers are cleared first, so a reused row shows exactly one.
		m_MyTurn.SetActive (false);
		m_NotMyTurn.SetActive (false);
		m_Finished.SetActive (false);
		
		if(m_DisplayedMatch.Status == GP_TBM_MatchStatus.MATCH_STATUS_ACTIVE){
			if(m_DisplayedMatch.TurnStatus == GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_MY_TURN){
				m_MyTurn.SetActive (true);
			}
			else{
				m_NotMyTurn.SetActive (true);
			}
		}
		else{
			m_Finished.SetActive (true);
		
		}
		
		m_OpponentName.text = GP_TBM_Util.GetOpponentName(m_DisplayedMatch);
		
		Texture2D img = null;
		if (GP_TBM_Util.GetOpponent (m_DisplayedMatch) != null) {
			GooglePlayerTemplate gpPlayer = SA_Singleton<GooglePlayManager>.Instance.GetPlayerById (GP_TBM_Util.GetOpponent (m_DisplayedMatch).playerId);
			if (gpPlayer != null) {	
				if (gpPlayer.hasIconImage) {
					img = gpPlayer.icon;
				}
			}
		}
		
		if (img != null) {
			m_OpponentPicture.sprite = Sprite.Create (img, new Rect (0, 0, img.width, img.height), Vector2.one);
			
			tries = 0;
		}
		else{
			tries ++;
			// Failures one, two and three each schedule a retry; the fourth stops, giving at most
			// four attempts in total.
			if (tries <= 3) {
				// Invoke finds the method by its string name, so renaming TryDisplayMatchInfos
				// silently stops the retries.
				Invoke ("TryDisplayMatchInfos", 1f);
			}
		}
	}
	
	public void DisplayMatch(){
		if (m_DisplayedMatch != null) {
			// The match and the online flags must be set before the gameplay scene loads, because
			// that scene reads them.
			GP_MultiplayerManager.Instance.CurrentTurnBasedMatch = m_DisplayedMatch;
			GameConstants.Instance.LOADED_GAME = true;
			GameConstants.Instance.Local_Mode = false;
			
			UILoading.Instance.LoadLevel("Gameplay");
		}
	}
}
