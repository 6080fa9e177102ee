/*
 * Drives the scene through clicks and frames to check the rewarded-ad boost and the sound toggle.
 * Each test starts from a fresh save with Play.New. WatchAd opens the ads panel, presses See and
 * runs one frame so the result is handled. The boost is read back through the Globals fields
 * timeAdd, addTimeON and ganancia and through the on-screen countdown. The sound test quits and
 * reloads to show that the mute choice outlasts a restart.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsSoundTests
{
    /// <summary>
    /// Opens the ads panel and presses See; the one frame that follows is enough for the Video
    /// panel and the boost fields asserted below to appear.
    /// </summary>
    static void WatchAd()
    {
        Play.Click("Canvas/AdsButton");
        Play.Click("Canvas/Add/See");
        Play.Wait(1);
    }

    [Fact]
    public void WatchedAdGivesTheBoost()
    {
        Play.New();
        Play.Click("Canvas/AdsButton");
        Play.Click("Canvas/Add/Close");
        Assert.Null(Play.Find("Canvas/Add"));
        WatchAd();
        Assert.Null(Play.Find("Canvas/Add"));
        Assert.NotNull(Play.Find("Canvas/Video/Correct"));
        Assert.Null(Play.Find("Canvas/Video/Lost"));
        Assert.Equal(14400, Globals.timeAdd);
        Assert.True(Globals.addTimeON);
        Assert.Equal(2f, Globals.ganancia);
        Play.Click("Canvas/Video/Close");
        Assert.Null(Play.Find("Canvas/Video"));

        // A second finished ad while the boost runs leaves ganancia at 2, so boosts do not stack.
        WatchAd();
        Assert.Equal(2f, Globals.ganancia);

        // Advertisement.result is static and shared with later tests, so it is set back to
        // Finished straight after the skipped view; the skipped ad changes nothing.
        Advertisement.result = ShowResult.Skipped;
        WatchAd();
        Advertisement.result = ShowResult.Finished;
        Assert.Equal(2f, Globals.ganancia);
    }

    [Fact]
    public void AdsPanelWaitsForTheStatsScreenToClose()
    {
        Play.New();
        Play.Click("Canvas/StatsButton");
        // While the Stats screen is open the ads button opens nothing; the same click works once
        // Stats is closed.
        Play.Click("Canvas/AdsButton");
        Assert.Null(Play.Find("Canvas/Add"));
        Play.Click("Canvas/Stats/Close");
        Play.Click("Canvas/AdsButton");
        Assert.NotNull(Play.Find("Canvas/Add"));
    }

    [Fact]
    public void BoostCountsDownAndRunsOut()
    {
        Play.New();
        Assert.NotNull(Play.Find("Canvas/AdsButton/Tele"));
        WatchAd();
        // Fifty-one frames tick the countdown once: 14400 seconds, four hours, shows as 3:59:59,
        // and the Tele icon hides while boost time remains.
        Play.Wait(51);
        Assert.Equal("3:59:59", Play.Text("Canvas/AdsButton/Time"));
        Assert.Null(Play.Find("Canvas/AdsButton/Tele"));

        // Shortening timeAdd to 2 tests the end: one tick gives 0:00:01 and the next gives
        // 0:00:00, which drops ganancia back to 1, clears addTimeON and shows Tele again.
        Globals.timeAdd = 2;
        Play.Wait(51);
        Assert.Equal("0:00:01", Play.Text("Canvas/AdsButton/Time"));
        Play.Wait(51);
        Assert.Equal("0:00:00", Play.Text("Canvas/AdsButton/Time"));
        Assert.Equal(1f, Globals.ganancia);
        Assert.False(Globals.addTimeON);
        Assert.NotNull(Play.Find("Canvas/AdsButton/Tele"));
        // More frames after the end keep timeAdd at 0 and ganancia at 1.
        Play.Wait(102);
        Assert.Equal(1f, Globals.ganancia);
        Assert.Equal(0, Globals.timeAdd);
    }

    [Fact]
    public void SoundToggleMutesAndIsKept()
    {
        Play.New();
        Assert.Equal("on", Play.Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        Play.Click("Canvas/Sound");
        Assert.Equal("off", Play.Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        // Globals.audio 1 means muted, and both the Script and FondoAudio sources follow it.
        Assert.Equal(1, Globals.audio);
        Assert.True(Play.Find("Script").GetComponent<AudioSource>().mute);
        Assert.True(Play.Find("FondoAudio").GetComponent<AudioSource>().mute);
        // Engine.Quit saves, and Play.Load rebuilds the scene without deleting the save file, so
        // the muted state seen next can only come from that file.
        Engine.Quit();

        Play.Load();
        Assert.Equal("off", Play.Find("Canvas/Sound").GetComponent<Image>().sprite.name);
        Assert.True(Play.Find("FondoAudio").GetComponent<AudioSource>().mute);
        Play.Click("Canvas/Sound");
        Assert.Equal(0, Globals.audio);
        Assert.False(Play.Find("Script").GetComponent<AudioSource>().mute);
    }
}
