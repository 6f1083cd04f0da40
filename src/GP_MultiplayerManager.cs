/*
 * Keeps one scene-persistent instance that drives Google Play turn-based matches. Start subscribes
 * to invitation and match events and shows the pre-lobby. The two Start methods install the
 * creation callbacks and open the opponent picker. A match arriving through ActionMatchInitiated
 * or an auto-launched OnGotMatch becomes CurrentTurnBasedMatch, sets GameConstants flags and loads
 * Gameplay, where CanPlay, EndTurn and EndMatch all act on that stored match.
 */
using UnityEngine;

using System.Collections.Generic;

public class GP_MultiplayerManager : MonoBehaviour  
{
	public static GP_MultiplayerManager Instance;

	/// <summary>
	/// The minimum number of opponents.
	/// </summary>
	private const int MinOpponents = 1;
	/// <summary>
	/// The max number of opponents.
	/// </summary>
	private const int MaxOpponents = 1;
	/// <summary>
	/// The gameplay variant.
	/// </summary>
	private const int Variant = 1;

	#region MULTIPLAYER
	/// <summary>
	/// This is shared match state: ActionMatchInitiated and OnMatchStarted write it, CanPlay,
	/// EndTurn and EndMatch read it, and it stays null until a match starts.
	/// </summary>
	public GP_TBM_Match CurrentTurnBasedMatch;
	/// <summary>
	/// Holds a received match that was not auto-launched.
	/// </summary>
	private GP_TBM_Match m_IncomingMatch;
	#endregion

	void Awake()
	{
		// A later copy destroys only this component, not its GameObject, so the first instance
		// keeps the static reference and its callbacks.
		if(Instance != null)
		{
			DestroyImmediate(this);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this);
			DontDestroyOnLoad(this.gameObject);
		}
	}

	void Start()
	{
		// Runs after all Awake calls and needs UIControllerPreLobby and UIControllerLobby
		// instances already in the scene.
		RegisterInvitationCallbacks();
		Debug.LogError("DISABLED AUTO LOGIN");
		UIControllerPreLobby.Instance.ShowUI();
		UIControllerLobby.Instance.HideUI();
	}

	#region MULTIPLAYER METHODS

	/// <summary>
	/// Starts the match with friends.
	/// </summary>
	public void StartMatchWithFriends()
	{
		// DEBUG GA
		GoogleAnalytics.Client.SendEventHit("Menu", "Start Matchmaking", "Friends", 0, false);

		// These use plain assignment, not +=, so starting matchmaking again replaces the handlers
		// instead of stacking duplicates.
		GooglePlayTBM.ActionMatchCreationCanceled = ActionMatchCreationCanceled;
		GooglePlayTBM.ActionMatchInitiated = ActionMatchInitiated;
		
		//Showing default platform opponents selection UI
		GooglePlayTBM.Instance.StartSelectOpponentsView(MinOpponents, MaxOpponents, false);

		if(ConsoleDisplayer.Instance != null)
		{
			ConsoleDisplayer.Instance.ShowText("FRIEND MATCH INITED");
		}
	}

	/// <summary>
	/// Starts the quick match.
	/// </summary>
	public void StartQuickMatch()
	{
		// DEBUG GA
		GoogleAnalytics.Client.SendEventHit("Menu", "Start Matchmaking", "Anyone", 0, false);

		// The handlers are the same as for a friends match; the only other difference is the true
		// third argument passed to StartSelectOpponentsView.
		GooglePlayTBM.ActionMatchCreationCanceled = ActionMatchCreationCanceled;
		GooglePlayTBM.ActionMatchInitiated = ActionMatchInitiated;
		
		//Showing default platform opponents selection UI
		GooglePlayTBM.Instance.StartSelectOpponentsView(MinOpponents, MaxOpponents, true);
		
		if(ConsoleDisplayer.Instance != null)
		{
			ConsoleDisplayer.Instance.ShowText("QUICK MATCH INITED");
		}
	}

	/// <summary>
	/// Shows the inbox.
	/// </summary>
	public void ShowInbox()
	{
		GoogleAnalytics.Client.SendEventHit("Menu", "Show Inbox", string.Empty, 0, false);
		GooglePlayTBM.Instance.ShowInbox();
	}

	private void RegisterInvitationCallbacks()
	{
		// Subscribed once from Start; an accepted invitation goes straight to AcceptInvitation.
		GooglePlayInvitationManager.ActionInvitationReceived += OnInvitationReceived;
		GooglePlayInvitationManager.ActionInvitationAccepted += AcceptInvitation;
		GooglePlayTBM.ActionMatchReceived += OnGotMatch;
		GooglePlayInvitationManager.Instance.RegisterInvitationListener();
	}

	private void OnMatchStarted(bool success, GP_TBM_Match match) 
	{
		if(success) 
		{
			//Everything is ok, match started, we can update our UI state here
			if(ConsoleDisplayer.Instance != null)
			{
				ConsoleDisplayer.Instance.ShowText("Starting Match...");
			}
			CurrentTurnBasedMatch = match;
			// A match that arrives already complete is acknowledged with FinishMatch before the
			// scene loads. LOADED_GAME is true here but false in ActionMatchInitiated, which
			// separates received matches from newly created ones.
			if(match.Status == GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE)
			{
				GooglePlayTBM.Instance.FinishMatch(match.Id, match.Data);  
			}
			GameConstants.Instance.LOADED_GAME = true;
			GameConstants.Instance.Local_Mode = false;
			UILoading.Instance.LoadLevel("Gameplay");
		} 
		else 
		{

			if(ConsoleDisplayer.Instance != null)
			{
				ConsoleDisplayer.Instance.ShowText("CANT START MATCH");
			}
			//Something went wrong, match did not create
		}
	}

	void ActionMatchCreationCanceled(AndroidActivityResult res) 
	{
		//Match creation was canceled, this means that we not able to find any opponents to continue.
	}


	// Just send gamestatedata
	public void EndTurn(byte[] currentGameStateData)
	{
		GP_TBM_Match match = CurrentTurnBasedMatch;
		if(match == null)
		{
			Debug.LogError("[GP_MultiplayerManager] No current match to end the turn of.");
			return;
		}
		byte[] gameData = currentGameStateData;
		// nextPlayerId is null when automatch slots are open or no opponent qualifies, and it is
		// passed to TakeTrun as is.
		string nextPlayerId = DecideWhoIsNext2p(match);

		GooglePlayTBM.Instance.TakeTrun(match.Id, gameData, nextPlayerId);
	}

	public void EndMatch(byte[] finalGameStateData, bool currentPlayerWon, bool tie)
	{
		// Requires CurrentTurnBasedMatch to be set; unlike EndTurn, this method does not check it.
		GP_TBM_Match match = CurrentTurnBasedMatch;

		//Game enden
		byte[] gameData = finalGameStateData;

		/* Annouciing who wins and who is looser now. */
		List<GP_ParticipantResult> result = new List<GP_ParticipantResult>();
		// Builds one result per participant, finding the local player by playerId but keying each
		// result by participant id. A tie gives everyone 3,1. Otherwise, currentPlayerWon true
		// gives the local player 1,1 and the opponent 2,2, and false swaps them.
		foreach(GP_Participant player in match.Participants)
		{
			GP_ParticipantResult pRes;
			// If it's a tie
			if(tie)
			{
				pRes = new GP_ParticipantResult(player.id, 3, 1);
			}
			else
			{
				// If the current player won
				if(currentPlayerWon)
				{
					//Current player wins
					if(player.playerId.Equals(GooglePlayManager.Instance.player.playerId))
					{
						pRes = new GP_ParticipantResult(player.id, 1, 1);
					} 
					//otherplayer loses
					else 
					{
						pRes =  new GP_ParticipantResult(player.id, 2, 2);
					}
				}
				// If the other opponent has won
				else
				{
					//Current player loss
					if(player.playerId.Equals(GooglePlayManager.Instance.player.playerId))
					{
						pRes = new GP_ParticipantResult(player.id, 2, 2);
					} 
					//otherplayer wins
					else 
					{
						pRes =  new GP_ParticipantResult(player.id, 1, 1);
					}
				}
				
			}
			result.Add(pRes);
		}

		GooglePlayTBM.Instance.FinishMatch(CurrentTurnBasedMatch.Id, gameData, result.ToArray()); 
	}

	public bool CanPlay()
	{
		GP_TBM_Match match = CurrentTurnBasedMatch;
		bool result = false;
		if(match != null)
		{
			// True only for an active match on this player's turn; with no match it stays false.
			result = (match.Status == GP_TBM_MatchStatus.MATCH_STATUS_ACTIVE)  && (match.TurnStatus == GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_MY_TURN);
		}
		return result;
	}

	private string DecideWhoIsNext2p(GP_TBM_Match match) 
	{
		if(match == null)
		{
			return null;
		}
		// If autmatch still active return null
		if(match.AvailableAutoMatchSlots > 0) 
		{
			return null;
		}
		
		// Returns the participant id, not the player id, of the first other participant who has
		// not left or declined. If all opponents left or declined, it logs an error and returns
		// null.
		foreach(GP_Participant p in match.Participants) 
		{
			if(!p.playerId.Equals(GooglePlayManager.Instance.player.playerId) && p.Status != GP_RTM_ParticipantStatus.STATUS_LEFT && p.Status != GP_RTM_ParticipantStatus.STATUS_DECLINED) 
			{
				return p.id;
			}
		}
		
		Debug.LogError("[GP_MultiplayerPlayer] No other player to play with !");
		return null;
	}

	public void SignOut()
	{
		// This only disconnects from Google Play; CurrentTurnBasedMatch is left unchanged.
		GooglePlayConnection.Instance.Disconnect();
	}

	public void AcknowledgeFinishedMatch(GP_TBM_Match match)
	{
		// Finishes the given match with its own data and no participant results.
		GooglePlayTBM.Instance.FinishMatch(match.Id, match.Data);
	}
	#endregion

	#region CALLBACKS

	private void OnGotMatch(GP_TBM_Match match, bool shouldAutoLaunch)
	{
		if(ConsoleDisplayer.Instance != null)
		{
			ConsoleDisplayer.Instance.ShowText("MATCH RECEIVED");
		}
		// Auto-launch reuses OnMatchStarted's success path; otherwise the match is only stored and
		// the console updated.
		if(shouldAutoLaunch)
		{
			OnMatchStarted (true, match);
		}
		else
		{
			m_IncomingMatch = match;
			if(ConsoleDisplayer.Instance != null)
			{
				ConsoleDisplayer.Instance.ShowText("Match received, yo");
			}
		}
	}

	/// <summary>
	/// Handles the result of the opponent picker opened by the two Start methods, with the same
	/// steps as OnMatchStarted except that the game is marked as not loaded.
	/// </summary>
	void ActionMatchInitiated(GP_TBM_MatchInitiatedResult res) 
	{
		if(res.IsSucceeded) 
		{
			//everything is ok, match started, we can update our UI state here
			if(ConsoleDisplayer.Instance != null)
			{
				ConsoleDisplayer.Instance.ShowText("Starting Match...");
			}
			CurrentTurnBasedMatch = res.Match;
			if(res.Match.Status == GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE)
			{
				GooglePlayTBM.Instance.FinishMatch(res.Match.Id, res.Match.Data);  
			}
			GameConstants.Instance.LOADED_GAME = false;
			GameConstants.Instance.Local_Mode = false;
			UILoading.Instance.LoadLevel("Gameplay");
		} 
		else 
		{
			if(ConsoleDisplayer.Instance != null)
			{
				ConsoleDisplayer.Instance.ShowText("CANT START MATCH");
			}
			//something went wrong, match did not create
		}
	}

	#endregion

	#region INVITATIONS

	public void AcceptInvitation(GP_Invite invite)
	{
		GoogleAnalytics.Client.SendEventHit("Menu", "Invitation Received", "Accept Invitation", 1, false);
		// Reached from lobby code or straight from ActionInvitationAccepted; analytics are logged
		// before accepting by invite id.
		GooglePlayTBM.Instance.AcceptInvitation(invite.Id);
	}

	public void DismissInvitation(GP_Invite invite)
	{
		GoogleAnalytics.Client.SendEventHit("Menu", "Invitation Received", "Refuse Invitation", 1, false);
		GooglePlayTBM.Instance.DismissInvitation(invite.Id);
	}

	/// <summary>
	/// Accepts nothing itself: it passes the invite to UIControllerLobby when present, and
	/// otherwise only logs and updates the console.
	/// </summary>
	private void OnInvitationReceived(GP_Invite invitation)
	{
		GoogleAnalytics.Client.SendEventHit("Menu", "Invitation Received", "Should Auto Accept", 0, false);
		Debug.LogError("INVITATION RECEIVED !!!");
		if(ConsoleDisplayer.Instance != null)
		{
			ConsoleDisplayer.Instance.ShowText("INVITATION RECEIVED");
		}
		if(UIControllerLobby.Instance != null)
		{
			UIControllerLobby.Instance.ShowInvitationReceived(invitation);
		}
	}
	#endregion
}
