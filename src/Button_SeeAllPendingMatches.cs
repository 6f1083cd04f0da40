/*
 * Opens the turn-based match inbox when the multiplayer manager exists.
 */
using UnityEngine;

public class Button_SeeAllPendingMatches : MonoBehaviour 
{

	public void Action()
	{
		if(GP_MultiplayerManager.Instance != null)
		{
			GP_MultiplayerManager.Instance.ShowInbox();
		}
	}
}
