/*
 * In scene 0, on start and on every focus gain or loss, it shows the lobby if Google Play has a
 * player, otherwise the pre-lobby.
 */
using UnityEngine;

public class FocusManager : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		ShowLobbyOrPreLobby();
	}

	public void ShowLobbyOrPreLobby()
	{
		if(Application.loadedLevel != 0)
			return;
		if(GooglePlayManager.Instance.player != null)
		{
			UIControllerLobby.Instance.ShowUI();
		}
		else
		{
			UIControllerPreLobby.Instance.ShowUI();
		}
	}
	
	void OnApplicationFocus(bool focusStatus) 
	{
		ShowLobbyOrPreLobby();
	}

}
