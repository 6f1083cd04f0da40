/*
 * Plays a whole offline game through the host: player one answers, the phone is passed, player two
 * answers, then the totals, the result rows, a rematch and a return to the menu are checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LocalGameTests
{
    [Fact]
    public void BothPlayersPlayTheSameRoundsAndReadTheirTotalsAndResults()
    {
        GameHost host = Play.Start();
        host.Do("click Play Offline", 3);
        Assert.Equal("Give the phone to player 1", Play.Text("Give to P1"));
        host.Do("swipe right", 1);

        // The round index passed here comes out as the wrong one: its row reads 0 and its card is
        // red.
        host.PlayTurn(2);
        Assert.True(Play.Shown("Partial Local"));
        string p1Total = Play.Text("P1 Score");
        // Player two's total shows ? until player two has played.
        Assert.Equal("?", Play.Text("P2 Score"));

        host.Do("click Continue", 1);
        Assert.Equal("Give the phone to player 2", Play.Text("Give to P2"));
        host.PlayTurn(0, 1, 2, 3, 4);
        host.Run(10);
        Assert.Equal(p1Total, Play.Text("P1 Score"));
        Assert.Equal("0", Play.Text("P2 Score"));

        host.Do("click Results", 1);
        int[] rows = Enumerable.Range(1, 5).Select(r => int.Parse(Play.Text("Round " + r + "/Player 1/Time"))).ToArray();
        // The per-round time rows for player one add up to the total shown.
        Assert.Equal(int.Parse(p1Total), rows.Sum());
        Assert.Equal(0, rows[2]);
        Assert.Equal(Color.red, GameHost.FindVisible<UnityEngine.UI.Image>("Round 3/Player 1/Front/Face of card").color);
        Assert.Equal(Color.green, GameHost.FindVisible<UnityEngine.UI.Image>("Round 1/Player 1/Front/Face of card").color);

        host.Do("click Close", 1);
        Assert.False(Play.Shown("Result Panel"));
        host.Do("click Rematch", 3);
        Assert.Equal("Give the phone to player 1", Play.Text("Give to P1"));
        host.Do("click Ready", 1.5f);
        Transform choice = SymbolManager.Instance.CurrentChoice.transform;
        // The new choice card starts at y -300; after four frames of 1/30 s of a right swipe it
        // stands at x 360.
        Assert.Equal(-300, choice.localPosition.y);
        host.Execute("swipe right");
        for (int frame = 0; frame < 4; frame++)
            host.Frame(1f / 30);
        Assert.Equal(360, choice.localPosition.x);
        host.Run(1);
        host.Do("key escape", 3);
        host.Do("click Play Offline", 3);
        host.PlayTurn();
        host.Do("click Continue", 1);
        host.PlayTurn();
        host.Do("click Menu", 3);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
    }
}
