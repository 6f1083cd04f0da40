using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game from the start as a player would: typed commands, then frames.
/// </summary>
static class Play
{
    public static GameHost Start(string prefsFile = null)
    {
        GameHost host = GameHost.Start(prefsFile);
        host.Run(0.5f);
        return host;
    }

    public static void SignIn(this GameHost host, string account)
    {
        host.Do("account " + account);
        host.Do("click Connect", 1.5f);
    }

    /// <summary>
    /// Signs the opponent in and out first, so that the server knows them.
    /// </summary>
    public static void SignInAfter(this GameHost host, string opponent, string account)
    {
        host.SignIn(opponent);
        host.Do("click Sign Out", 1.5f);
        host.SignIn(account);
    }

    /// <summary>
    /// Leaves the game for the lobby, then signs out.
    /// </summary>
    public static void LeaveAndSignOut(this GameHost host)
    {
        host.Do("key escape", 3);
        host.Do("click Sign Out", 1.5f);
    }

    public static void Do(this GameHost host, string command, float seconds = 0.5f)
    {
        int before = Engine.Output.Count;
        host.Execute(command);
        Assert.DoesNotContain(Engine.Output.Skip(before), line => line.StartsWith("> no "));
        host.Run(seconds);
    }

    public static string Text(string path)
    {
        Text text = GameHost.FindVisible<Text>(path);
        return text == null ? null : text.text;
    }

    public static bool Shown(string path)
    {
        return GameHost.FindVisible<Transform>(path) != null;
    }

    public static int Answers()
    {
        return Engine.Output.Count(line => line.StartsWith("[analytics] Gameplay / Validate Choice / Answer"));
    }

    /// <summary>
    /// Plays the five rounds of a turn from the ready panel: refuses every card in the rounds that refuse says, else swipes
    /// left until the matching card shows and accepts it.
    /// </summary>
    public static void PlayTurn(this GameHost host, params int[] refuse)
    {
        host.Do("click Ready", 1.5f);
        for (int round = 0; round < 5; round++)
        {
            int answers = Answers();
            while (Answers() == answers)
            {
                bool match = SymbolManager.Instance.Model.DisplayedId == SymbolManager.Instance.CurrentChoice.DisplayedId;
                host.Do(match && !refuse.Contains(round) ? "swipe right" : "swipe left", 0.8f);
            }
        }
    }
}
