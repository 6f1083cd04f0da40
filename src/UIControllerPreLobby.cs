/*
 * Pre-login screen singleton that hides itself in Awake. LoginWithGoogle subscribes a handler and
 * connects, and the handler unsubscribes itself. On success it switches to the lobby; on failure
 * it only logs. PlayOffline loads Gameplay in local mode.
 */
using UnityEngine;

public class UIControllerPreLobby : UIController {
	public static UIControllerPreLobby Instance;

	public UIPanel m_LoginPanel;
	public UIPanel m_HelpPanel;
	public UIPanel m_OfflineWarningPanel;

	public AudioClip m_PlayOfflineSound;
	public AudioClip m_ConnexionSound;

	private bool mWaitingForAuth;

	void Awake(){
		if(Instance == null){
			Instance = this;
		}else{
			DestroyImmediate(gameObject);
		}
		
		HideUI();
	}

	void Start(){
	}

	public void LoginWithGoogle(){
		GoogleAnalytics.Client.SendEventHit("Menu", "Click Connect With Google", "PreLobby");
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		GooglePlayConnection.Instance.Connect();
	}

	void ActionConnectionResultReceived (GooglePlayConnectionResult result)
	{
		// Removed on entry so the handler runs once per subscription and later connection results
		// do not reach this screen.
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		if (result.IsSuccess) {
			Debug.Log ("Connected!");
			HideUI();

			UIControllerLobby.Instance.ShowUI();
		} else {
			Debug.Log ("Cnnection failed with code: " + result.code.ToString());
		}
	}

	public void PlayOffline(){
		HideAllPanels();
		HideUI();
		
		// Read by SymbolManager.Start in the loaded Gameplay scene.
		GameConstants.Instance.Local_Mode = true;
		GoogleAnalytics.Client.SendEventHit("Menu", "Click Play Local", "PreLobby");
		
		SoundManager.Instance.Play(m_PlayOfflineSound);
		
		UILoading.Instance.LoadLevelGeneric ("Gameplay");
	}
}
