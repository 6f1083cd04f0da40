/*
 * Drives online flows through the host's sign-in helpers: a failed connect, sign-in and sign-out,
 * a friend invitation, a match played to its end by two accounts, and a match started after an
 * offline game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    [Fact]
    public void SignInShowsTheLobbyWithThePlayersMatchesAndSignOutThePreLobby()
    {
        GameHost host = Play.Start();
        host.Do("click Connect", 1.5f);
        // Connecting with no account signed in fails, the failure code is logged and the pre-lobby
        // stays.
        Assert.Contains("[log] Cnnection failed with code: 4", Engine.Output);
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
        Assert.False(UIControllerLobby.Instance.gameObject.activeSelf);

        host.SignInAfter("alice", "bob");
        // After SignInAfter("alice", "bob") the lobby shows the second name, bob, with his
        // picture.
        Assert.Equal("bob", Play.Text("Lobby Panel/Name"));
        Assert.Equal("bob's picture", GameHost.FindVisible<UnityEngine.UI.Image>("Lobby Panel/Picture").sprite.name);
        Assert.False(Play.Shown("Pre-Lobby/Login Panel"));

        host.Do("click Quick Match", 3);
        host.Do("key escape", 3);
        Assert.Equal("Your turn", Play.Text("Pending Match Widget/My Turn"));
        Assert.Equal("alice", Play.Text("Pending Match Widget/Name"));
        Assert.Equal("alice's picture", GameHost.FindVisible<UnityEngine.UI.Image>("Pending Match Widget/Picture").sprite.name);
        // The pending-matches displayer's second child is the See All Pending Matches button.
        Assert.Equal("See All Pending Matches Button", UIControllerLobby.Instance.m_PendingMatchesDisplayer.transform.GetChild(1).name);

        host.Do("click Sign Out", 1.5f);
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
        Assert.False(UIControllerLobby.Instance.gameObject.activeSelf);

        // Asks for the picture of a player id nothing has loaded and runs 4 s; no Exception line
        // may appear in the output.
        GP_TBM_Util.Instance.TryGetPicture(new GP_Participant { playerId = "not loaded yet" }, picture => { });
        host.Run(4);
        Assert.DoesNotContain(Engine.Output, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void AnInvitedPlayerAcceptsIntoTheInvitersMatch()
    {
        GameHost host = Play.Start();
        host.SignInAfter("bob", "alice");
        host.Do("click Play with Friends", 3);
        host.PlayTurn();
        host.Do("key escape", 3);
        Assert.Equal("Their turn", Play.Text("Pending Match Widget/Their Turn"));
        host.Do("click Sign Out", 1.5f);

        host.SignIn("bob");
        // Signed in as bob, the invitation panel names alice, who made the match.
        Assert.Equal("alice", Play.Text("Invitation Panel/Name"));
        Assert.Equal("alice's picture", GameHost.FindVisible<UnityEngine.UI.Image>("Invitation Panel/Picture").sprite.name);
        host.Do("click Accept", 3);
        Assert.Equal("Gameplay", Application.loadedLevelName);
        // Accepting loads Gameplay with the match's game already loaded and the Ready panel shown.
        Assert.Equal("LOADED GAME!", Play.Text("Console"));
        Assert.True(Play.Shown("Ready Panel/Ready"));
    }

    [Fact]
    public void TwoAccountsPlayAMatchToTheEndAndEachSeesTheirBanner()
    {
        GameHost host = Play.Start();
        host.SignInAfter("bob", "alice");
        host.Do("click Quick Match", 3);
        host.PlayTurn();
        Assert.True(Play.Shown("End Panel/Partial Online"));
        // After the first turn only one total is known, so player two's score reads ?.
        Assert.Equal("?", Play.Text("P2 Score"));
        string aliceTotal = Play.Text("P1 Score");
        host.Do("click Menu", 3);
        host.Do("click Sign Out", 1.5f);

        host.SignIn("bob");
        host.Do("click Open", 3);
        Assert.Equal("LOADED GAME!", Play.Text("Console"));
        // Bob answers every round wrong, so his total is 0 and he sees Defeat.
        host.PlayTurn(0, 1, 2, 3, 4);
        host.Run(10);
        Assert.True(Play.Shown("End Panel/Defeat"));
        Assert.False(Play.Shown("End Panel/Victory"));
        // Names and scores are laid out from bob's side: he is P1 and alice P2.
        Assert.Equal(new[] { "bob", "0", "alice", aliceTotal }, new[] { "P1 Name", "P1 Score", "P2 Name", "P2 Score" }.Select(Play.Text));
        GP_TBM_Match match = GP_MultiplayerManager.Instance.CurrentTurnBasedMatch;
        Assert.Equal(GP_TBM_MatchStatus.MATCH_STATUS_COMPLETE, match.Status);
        // Each result line is participant id, result and placing, as the match stores them.
        Assert.Equal(new[] { "p_1 1 1", "p_2 2 2" }, match.Results.Select(r => r.ParticipantId + " " + r.Result + " " + r.Placing));
        GameState stored = new GameState();
        stored.FromBytes(match.Data);
        // The stored bytes hold both turns and bob's 0 total.
        Assert.Equal(2, stored.AlreadyPlayed);
        Assert.Equal(0, stored.GetTotalScoreForP2());
        host.LeaveAndSignOut();

        host.SignIn("alice");
        Assert.Equal("Finished", Play.Text("Pending Match Widget/Finished"));
        host.Do("click Open", 10);
        Assert.True(Play.Shown("End Panel/Victory"));
        // Opening the finished match as alice shows Victory and logs that the match was
        // acknowledged.
        Assert.Contains("[google play] " + match.Id + ": acknowledged", Engine.Output);
    }

    [Fact]
    public void AMatchAfterAnOfflineGameIsSentAndOpeningAStoredMatchLoadsIt()
    {
        GameHost host = Play.Start();
        host.SignInAfter("alice", "bob");
        host.Do("click Play Offline", 3);
        host.Do("key escape", 3);
        host.Do("click Quick Match", 3);
        // An offline game played first still leaves the next Quick Match reporting FIRST TO PLAY.
        Assert.Equal("FIRST TO PLAY", Play.Text("Console"));
        host.PlayTurn();
        GP_TBM_Match match = GP_MultiplayerManager.Instance.CurrentTurnBasedMatch;
        Assert.Equal(GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_THEIR_TURN, match.TurnStatus);
        host.LeaveAndSignOut();

        host.SignIn("alice");
        host.Do("click Inbox", 3);
        Assert.Equal("LOADED GAME!", Play.Text("Console"));
        // Inbox reopens the very same match object, not a copy.
        Assert.Same(match, GP_MultiplayerManager.Instance.CurrentTurnBasedMatch);

        byte[] data = match.Data;
        host.Do("key escape", 3);
        host.Do("click Play Offline", 3);
        Assert.Equal("FIRST TO PLAY", Play.Text("Console"));
        Assert.Equal("Give the phone to player 1", Play.Text("Give to P1"));
        // Starting an offline game afterwards leaves the match's data array untouched.
        Assert.Same(data, match.Data);
    }
}
