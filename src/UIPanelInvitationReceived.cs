/*
 * Panel for an incoming match invitation. DisplayInvitation stores the invite, resets the retry
 * counter and fills in the inviter's name and picture. When no picture is available yet, it
 * retries once a second up to three times. Accept and Decline hand the stored invite to the
 * multiplayer manager, and DecideLater only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelInvitationReceived : UIPanel {

	public Image m_OpponentPicture;
	public Text m_OpponentName;

	private GP_Invite m_DisplayedInvitation;

	void Start(){

	}

	void Update(){

	}

	public void DisplayInvitation(GP_Invite invite){
		GoogleAnalytics.Client.SendEventHit("Menu", "Invitation Received", "Show Invitation Screen", 0);

		m_DisplayedInvitation = invite;
		// Resetting here gives every new invitation its own three retries.
		tries = 0;
		TryDisplayInformations();
	}

	private int tries;

	private void TryDisplayInformations(){
		if(m_DisplayedInvitation == null){
			Debug.LogError("[UIPanelInvitationReceived] No invitation to display");
			return;
		}
		GooglePlayerTemplate t = GooglePlayManager.Instance.GetPlayerById(m_DisplayedInvitation.Participant.playerId);
		m_OpponentName.text = t.name;

		Texture2D tex = null;
		if(t.hasIconImage){
			tex = t.icon;
		}
		if(tex != null){
			m_OpponentPicture.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f,0.5f));
		}else if(tries < 3){
			tries++;
			Debug.LogError("[UIPanelInvitationReceived] No Inviter image to display, retrying soon");
			Invoke("TryDisplayInformations", 1f);
		}else{
			Debug.LogError("[UIPanelInvitationReceived] Couldn't get Inviter image after 3 tries");
		}
	}

	public void AcceptInvite(){
		GP_MultiplayerManager.Instance.AcceptInvitation(m_DisplayedInvitation);
	}

	public void DeclineInvite(){
		GP_MultiplayerManager.Instance.DismissInvitation(m_DisplayedInvitation);
	}

	public void DecideLater(){
		HideScreen();
	}
}
