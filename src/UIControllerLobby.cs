/*
 * Lobby screen singleton shown after sign-in. Awake keeps the first instance, destroys duplicates
 * and starts hidden, so nothing appears until ShowUI runs. ShowUI adds the player's name and
 * picture and the pending matches on top of the base behaviour. The remaining methods handle
 * incoming invitations, sign-out back to the pre-lobby, and starting a local game.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControllerLobby : UIController {
	public Image m_PlayerPicture;
	public Text m_PlayerName;

	public static UIControllerLobby Instance;

	public PendingMatchesDisplayer m_PendingMatchesDisplayer;

	public UIPanelInvitationReceived m_PanelInvitationReceived;

	public AudioClip m_PlayOfflineSound;
	public AudioClip m_ConnexionSound;

	void Awake(){
		if(Instance == null){
			Instance = this;
		}else{
			DestroyImmediate(gameObject);
		}
		// Also runs for the kept instance, so the lobby is inactive until ShowUI enables it.
		gameObject.SetActive(false);
	}
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowInvitationReceived(GP_Invite invite){
		m_PanelInvitationReceived.DisplayInvitation(invite);
		m_PanelInvitationReceived.ShowScreen();
	}

	public override void ShowUI(){
		base.ShowUI();
		
		TryDisplayBasicPlayerInfo();
		
		m_PendingMatchesDisplayer.TryDisplayPendingGames();
	}

	/// <summary>
	/// Polls once a second through Invoke. With no player yet, it schedules a retry and returns
	/// false. With a player but no icon, the name is still set and true is returned, yet a retry is
	/// scheduled until the icon arrives.
	/// </summary>
	public bool TryDisplayBasicPlayerInfo(){
		if(GooglePlayManager.Instance.player != null){
			if(GooglePlayManager.Instance.player.icon != null){
				Texture2D localPlayerTexture = GooglePlayManager.Instance.player.icon;
				m_PlayerPicture.sprite = Sprite.Create(localPlayerTexture, new Rect(0, 0, localPlayerTexture.width, localPlayerTexture.height), new Vector2(0f,0f));
			}else{
				Debug.LogError("NO LOCAL IMAGE FOR USER for now, retrying soon.");
				Invoke ("TryDisplayBasicPlayerInfo", 1f);
			}
			m_PlayerName.text = GooglePlayManager.Instance.player.name;
			return true;
		}else{
			Debug.LogError("NO LOCAL USER for now, retrying soon.");
			Invoke ("TryDisplayBasicPlayerInfo", 1f);
			return false;
		}
		
	}
	
	public void SignOut(){
		GoogleAnalytics.Client.SendEventHit("Menu", "Google Sign Out", "Lobby", 0);
		GP_MultiplayerManager.Instance.SignOut();
		HideUI ();
		UIControllerPreLobby.Instance.ShowUI();
	}

	public void PlayOffline(){
		HideAllPanels();
		HideUI();

		// Set before loading so SymbolManager.Start in the Gameplay scene reads local mode.
		GameConstants.Instance.Local_Mode = true;
		SoundManager.Instance.Play(m_PlayOfflineSound);
		GoogleAnalytics.Client.SendEventHit("Menu", "Click Play Local", "Lobby");

		UILoading.Instance.LoadLevelGeneric ("Gameplay");

	}
}
