using UnityEngine;
using Xunit;

public class ExtrasTests
{
    [Fact]
    public void TheExampleCounterMovesOnlyOnThePlayersTurnAndTravelsWithTheTurn()
    {
        GameHost host = Play.Start();
        host.SignInAfter("bob", "alice");
        host.Do("load Example");
        // Before any match exists the counter label reads -1.
        Assert.Contains("label \"-1\"", Engine.LastFrameGui);
        host.Do("gui PLAY");
        Assert.Equal("TURN ENDED", Play.Text("Console"));
        host.Do("gui End Turn");
        // Ending the turn with no match behind it must not throw; the host output is scanned for
        // any line that starts with Exception.
        Assert.DoesNotContain(Engine.Output, line => line.StartsWith("Exception"));

        host.Do("load Menu", 1.5f);
        // A Quick Match gives the Example scene a current turn-based match, so after PLAY the
        // counter shows 0 instead of -1.
        host.Do("click Quick Match", 3);
        host.Do("load Example");
        host.Do("gui PLAY");
        Assert.Contains("label \"0\"", Engine.LastFrameGui);
        host.Do("gui End Turn");
        // End Turn passes the match on, so its turn status becomes their turn.
        Assert.Equal(GP_TBM_MatchTurnStatus.MATCH_TURN_STATUS_THEIR_TURN, GP_MultiplayerManager.Instance.CurrentTurnBasedMatch.TurnStatus);
        // Off turn, PLAY still reports TURN ENDED but the counter stays at 0, so it only moves on
        // the player's own turn.
        host.Do("gui PLAY");
        Assert.Equal("TURN ENDED", Play.Text("Console"));
        Assert.Contains("label \"0\"", Engine.LastFrameGui);

        // Reloading the scene goes through decoding the game state and shows the same 0, so the
        // value travels with the turn.
        host.Do("load Example");
        Assert.Equal("Decoding gamestate...", Play.Text("Console"));
        Assert.Contains("label \"0\"", Engine.LastFrameGui);
    }

    [Fact]
    public void ASidePanelSnapsOpenOrClosedByWhereItIsLetGo()
    {
        GameHost host = Play.Start();
        PanelSnapperVertical settings = GameHost.FindVisible<PanelSnapperVertical>("Settings");
        // Each release position is paired by index with the open state expected after it; the
        // expected state does not follow the position alone.
        float[] releases = { 0.7f, 0.1f, 0.3f, 0.85f, 0.5f };
        bool[] open = { true, true, false, false, true };
        for (int i = 0; i < releases.Length; i++)
        {
            host.Do("scroll Settings " + releases[i], 1);
            Assert.Equal(open[i], settings.open);
            // An open panel rests at y 400 and a closed one at -400.
            Assert.Equal(open[i] ? 400 : -400, settings.transform.localPosition.y);
        }
        Transform switcher = UISidePanelSwitcher.Instance.transform;
        // Settings Holder is last among the switcher's children before the side panel is scrolled,
        // and Side Holder is last after.
        Assert.Equal("Settings Holder", switcher.GetChild(switcher.childCount - 1).name);
        host.Do("scroll Side Panel 0.5", 1);
        Assert.Equal("Side Holder", switcher.GetChild(switcher.childCount - 1).name);
        Transform side = GameHost.FindVisible<PanelSnapperHorizontal>("Side Panel").transform;
        // The side panel rests at x 300 after a release at 0.5 and at -300 after one at 0.9.
        Assert.Equal(300, side.localPosition.x);
        host.Do("scroll Side Panel 0.9", 1);
        Assert.Equal(-300, side.localPosition.x);

        // The scroll is started but the mouse is held down for the whole second, so there is no
        // release before the checks.
        host.Execute("scroll Settings 0.5");
        Input.SetMouse(true, Vector3.zero);
        host.Run(1);
        Input.SetMouse(false, Vector3.zero);
        Assert.False(settings.open);
        // Held down, the panel reads as closed yet keeps the y of 400 it had after the last open
        // release.
        Assert.Equal(400, settings.transform.localPosition.y);
    }

    [Fact]
    public void TheBackButtonShowsOutsideTheFirstSceneAndReturnsToIt()
    {
        GameHost host = Play.Start();
        Assert.DoesNotContain("button \"Back\" (green)", Engine.LastFrameGui);
        host.Do("load Example");
        // The Back button, drawn green, is recorded only once a scene other than the first is
        // loaded.
        Assert.Contains("button \"Back\" (green)", Engine.LastFrameGui);
        host.Do("gui Back", 1);
        Assert.Equal("Menu", Application.loadedLevelName);
        // Pressing Back loads Menu and shows the pre-lobby Connect button again.
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
    }
}
