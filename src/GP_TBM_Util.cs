/*
 * Helpers for two-player turn-based matches. The opponent is the first participant whose player id
 * differs from the signed-in player's. TryGetPicture fetches a participant's icon and retries with
 * delays until it appears. The lookups are static. TryGetPicture is an instance method because
 * Invoke needs the single surviving object set up in Awake.
 */
using UnityEngine;

public class GP_TBM_Util : MonoBehaviour {


	/// <summary>
	/// Shared by all picture requests and reset only when an icon is found, so after three failed
	/// retries later calls log the failure without retrying.
	/// </summary>
	static int tries;
	
	public static GP_TBM_Util Instance = null;
	//Singletone initialization
	void Awake() {
		if (Instance != null) {
			Destroy (this.gameObject);
		} else {
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
	}


	public static string GetOpponentName(GP_TBM_Match match){
		// This only warns; the loop still returns the first non-local participant.
		if(match.Participants.Count != 2){
			Debug.LogWarning("[GP_TBM_Util] Warning : Trying to get oppoonent name in a match with more or less than 2 players");
		}
		foreach (GP_Participant participant in match.Participants) {
			if(participant.playerId != SA_Singleton<GooglePlayManager>.Instance.player.playerId){
				return participant.DisplayName;
			}
		}

		Debug.LogError("[GP_TBM_Util] Can't find opponent name");
		// This is reached when the list is empty or every participant has the local player's id.
		return "Unknown";
	}

	public static GP_Participant GetOpponent(GP_TBM_Match match){
		if(match.Participants.Count != 2){
			Debug.LogWarning("[GP_TBM_Util] Warning : Trying to get oppoonent in a match with more or less than 2 players");
		}
		foreach (GP_Participant participant in match.Participants) {
			if(participant.playerId != SA_Singleton<GooglePlayManager>.Instance.player.playerId){
				return participant;
			}
		}
		
		Debug.LogError("[GP_TBM_Util] Can't find opponent");
		return null;
	}

	/// <summary>
	/// Only one pending retry is held; a second failing call before the delay overwrites the first
	/// caller's participant and callback.
	/// </summary>
	static GP_Participant m_RetryParticipant;
	static System.Action<Texture2D> m_RetryAction;
	
	void retryGetPicture(){
		if(m_RetryAction != null){
			TryGetPicture(m_RetryParticipant,m_RetryAction);
		}
	}
	
	
	public void TryGetPicture(GP_Participant participant, System.Action<Texture2D> callbackOnPictureAvailable){
		
		GooglePlayerTemplate gpPlayer = SA_Singleton<GooglePlayManager>.Instance.GetPlayerById(participant.playerId);
		Texture2D tex = null;
		if (gpPlayer != null && gpPlayer.hasIconImage) {
			tex = gpPlayer.icon;
		}
		
		if(tex != null){
			tries = 0;
			callbackOnPictureAvailable(tex);
		}
		else{
			// The first call plus three retries gives up to four lookups, one second apart.
			if(tries < 3){
				tries ++;
				m_RetryParticipant = participant;
				m_RetryAction = callbackOnPictureAvailable;
				Debug.LogError("[GP_TBM_Util] No image found for participant, retrying soon");
				Invoke("retryGetPicture",1f);
			}else{
				Debug.LogError("[GP_TBM_Util] Couldn't get participant image after 3 tries");
			}
		}
	}
}
