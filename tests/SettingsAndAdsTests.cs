/*
 * Tests settings persistence and ad scheduling by driving the game through the Play helpers and
 * counting tagged lines in Engine.Output. Settings are persisted by saving PlayerPrefs to a temp
 * file and starting a fresh host from it. The ad tests seed a prefs file with a first-session date
 * and a session count, then call IncrementRetries directly. The rewarded-video test sets
 * Advertisement.Result before clicks and compares the filtered analytics lines in order.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class SettingsAndAdsTests
{
    /// <summary>
    /// Counts every matching line in Engine.Output, including lines written by earlier starts in
    /// the same test.
    /// </summary>
    static int Count(string prefix)
    {
        return Engine.Output.Count(line => line.StartsWith(prefix));
    }

    [Fact]
    public void SoundEffectsOffSilencesTheSoundManagerAndIsReadBackAtTheNextLaunch()
    {
        string prefs = Path.GetTempFileName();
        GameHost host = Play.Start();
        host.Do("click Sound Effects");
        Assert.Equal("OFF", Play.Text("Sound Effects/State"));
        AudioClip clip = new AudioClip { name = "test" };
        SoundManager.Instance.Play(clip);
        SoundManager.Instance.PlayInLoop(clip);
        SoundManager.Instance.PlayAtVolume(clip, 0.5f);
        // Play, PlayInLoop and PlayAtVolume must all stay silent while the effect is off.
        Assert.Equal(0, Count("[sound] test"));
        // The next Start reads the sound setting back from this file.
        PlayerPrefs.Save(prefs);

        // The setting must survive a fresh start, and Vibration must keep its default.
        host = Play.Start(prefs);
        Assert.Equal("OFF", Play.Text("Sound Effects/State"));
        Assert.Equal("ON", Play.Text("Vibration/State"));
        host.Do("click Sound Effects");
        Assert.Equal("ON", Play.Text("Sound Effects/State"));
        // Turning sound back on plays the confirmation clip exactly once.
        Assert.Equal(1, Count("[sound] confirmation"));
        SoundManager.Instance.Play(clip);
        Assert.Equal(1, Count("[sound] test"));
        File.Delete(prefs);
    }

    static void Retries(int count)
    {
        for (int i = 0; i < count; i++)
            PromoManager.Instance.IncrementRetries();
    }

    /// <summary>
    /// Writes prefs as tab-separated name, type and value lines, with the date in round-trip "O"
    /// format. The file is deleted right after Start returns, so the values must already have been
    /// read by then.
    /// </summary>
    static GameHost StartUser(int daysSinceFirstSession, int sessionsBefore)
    {
        string prefs = Path.GetTempFileName();
        File.WriteAllLines(prefs, new[]
        {
            "FirstSessionDateTime\tstring\t" + DateTime.Now.AddDays(-daysSinceFirstSession).ToString("O"),
            "NumberOfSessions\tint\t" + sessionsBefore
        });
        GameHost host = Play.Start(prefs);
        File.Delete(prefs);
        return host;
    }

    [Fact]
    public void TheInterstitialShowsOnEveryFifthGameOnlyPastTheDayAndSessionThresholds()
    {
        // One day since the first session stays below the day threshold, so ten retries show no
        // ad.
        StartUser(1, 5);
        Retries(10);
        Assert.Equal(0, Count("[ad]"));

        // Three days with only one earlier session stays below the session threshold.
        StartUser(3, 1);
        Retries(10);
        Assert.Equal(0, Count("[ad]"));

        StartUser(3, 2);
        // Two earlier sessions plus this launch give a session count of 3.
        Assert.Equal(3, UserIntel.Instance.SessionCount);
        Retries(4);
        Assert.Equal(0, Count("[ad]"));
        // The ad fires on the fifth retry and again on the tenth.
        Retries(1);
        Assert.Equal(1, Count("[ad] default placement"));
        Retries(5);
        Assert.Equal(2, Count("[ad] default placement"));

        StartUser(3, 2);
        // The flag is set after start, and 15 retries still yield a single ad.
        GameConstants.Instance.UnityAdsOnlyOnce = true;
        Retries(15);
        Assert.Equal(1, Count("[ad] default placement"));
    }

    [Fact]
    public void EachRewardedVideoResultGoesToAnalytics()
    {
        GameHost host = Play.Start();
        host.Do("click Free Money");
        Advertisement.Result = ShowResult.Skipped;
        host.Do("click Continue Ad");
        Advertisement.Result = ShowResult.Failed;
        host.Do("click Free Money");
        host.Do("click Restore Purchases");
        // The filter drops Virtual Money and Continue lines, leaving only these three in this
        // order.
        Assert.Equal(new[]
        {
            "[analytics] Ad / UnityAds / Validated by Server / 0",
            "[analytics] Ad / UnityAds / Cancelled / 0",
            "[analytics] Ad / Unity / Denied by Server / 0"
        }, Engine.Output.Where(line => line.StartsWith("[analytics] Ad / Unity") && !line.Contains("Virtual Money") && !line.Contains("Continue")));
    }
}
