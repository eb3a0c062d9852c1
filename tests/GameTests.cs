/*
 * Drives the example game through Game.Run command strings and checks what the player would see:
 * the active scene, timeScale, shown panels, label texts, saved prefs and the calls recorded for
 * the Android activity. Every helper looks only at active objects, so a hidden panel or a label
 * from a destroyed scene is invisible to it. Each test starts from an empty engine, no prefs file
 * and freshly registered scenes. A test that needs a relaunch resets the engine alone, so saved
 * prefs survive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Plays the example's scenes. Engine state is static, so the tests share one class and run in turn.
public class GameTests
{
    /// <summary>
    /// Deleting the prefs file here keeps a value saved by an earlier test or run from changing the
    /// next one.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Game.Register();
    }

    /// <summary>
    /// A command unknown to Game.Run fails the test, with the command text as the message.
    /// </summary>
    static void Run(params string[] commands) => Assert.All(commands, c => Assert.True(Game.Run(c), c));
    static string Shown() => string.Join(" ", GameObject.FindGameObjectsWithTag("Panel").Select(g => g.name));
    static string Seen() => $"{SceneManager.GetActiveScene().name} {Time.timeScale} {Shown()}";
    /// <summary>
    /// First throws when no active Text has that name.
    /// </summary>
    static string Label(string name) => Object.FindObjectsOfType<Text>().First(t => t.gameObject.name == name).text;
    static T Find<T>() => Object.FindObjectOfType<T>();

    [Fact]
    public void AdControllerKeepsOneInstanceAcrossScenes()
    {
        Run("load Garage");
        AdController first = AdController._AdController;
        Run("load Race");
        Assert.Same(first, Find<AdController>());
        Assert.Single(Object.FindObjectsOfType<AdController>());
    }

    [Fact]
    public void AdCallsReachTheActivityOnlyWithoutPingce()
    {
        string[] calls = { "ShowAD", "ShowADChangeScene", "WatchVideo", "MoreGame" };
        string[] clicks = calls.Select(c => "click AdController." + c).ToArray();
        // The four clicks before pingce is set reach the activity and the four after it add
        // nothing, so each name is recorded exactly once.
        Run(clicks.Prepend("load Garage").Append("set AdController.pingce true").Concat(clicks).ToArray());
        Assert.Equal(calls, Engine.androidCalls);
    }

    [Fact]
    public void ExitCallsTheActivityOrQuitsWithPingce()
    {
        Run("load Garage", "click AdController.exit");
        Assert.False(Engine.quit);
        // With pingce set, exit quits instead of calling the activity, so only the first exit is
        // recorded.
        Run("set AdController.pingce true", "click AdController.exit");
        Assert.True(Engine.quit);
        Assert.Equal(new[] { "exit" }, Engine.androidCalls);
    }

    [Fact]
    public void EscapeInTheGarageExits()
    {
        Run("load Garage", "esc");
        Assert.Equal(new[] { "exit" }, Engine.androidCalls);
    }

    [Fact]
    public void RaceStartAppliesTheSavedSteer()
    {
        Run("load Race");
        // With no saved MaxSteer the label reads 10, the slider's lowest value. A saved 27.8
        // reaches the slider and the racer whole, while the label shows only the whole part, 27.
        Assert.Equal("10", Label("SteerText"));
        Run("pref MaxSteer 27.8", "load Race");
        Assert.Equal("27.8 27.8 27", $"{Find<PauseMenu>().steerSlider.value} {Find<RacerController>().maxSteer} {Label("SteerText")}");
    }

    [Fact]
    public void PauseFreezesAndShowsTheMenuUnlessFinished()
    {
        Run("load Race", "set PauseMenu.isFinished true", "esc");
        // The trailing space means no panel is shown, and timeScale stays 1 because a finished
        // race ignores the pause.
        Assert.Equal("Race 1 ", Seen());
        Run("set PauseMenu.isFinished false", "esc");
        Assert.Equal("Race 0 PausePanel", Seen());
        Assert.Equal(new[] { "ShowADChangeScene" }, Engine.androidCalls);
    }

    [Fact]
    public void ResumeHidesTheMenuAndRestoresTheSavedSpeed()
    {
        Run("load Race", "esc", "click PauseMenu.Resume");
        // With no saved TimeScale the resumed speed is 2.
        Assert.Equal("Race 2 ", Seen());
        Assert.Equal("ShowAD", Engine.androidCalls.Last());
        Run("pref TimeScale 1.5", "esc", "click PauseMenu.Resume");
        Assert.Equal(1.5f, Time.timeScale);
    }

    [Fact]
    public void RetryReloadsTheRace()
    {
        Run("load Race", "esc", "click PauseMenu.Retry");
        Assert.Equal("Race 2 ", Seen());
        Assert.Equal("ShowAD", Engine.androidCalls.Last());
    }

    [Fact]
    public void ExitGoesBackToTheGarage()
    {
        Run("pref TimeScale 1.5", "load Race", "esc");
        // The label is captured first because Exit loads the Garage and destroys the PauseMenu, so
        // Find could no longer reach it.
        Text loading = Find<PauseMenu>().exitLoadingText;
        Run("click PauseMenu.Exit");
        Assert.Equal("Garage 1.5 PrivacyPanel", Seen());
        Assert.Equal("稍等...", loading.text);
        Assert.Equal(new[] { "ShowADChangeScene", "ShowADChangeScene" }, Engine.androidCalls);
    }

    [Fact]
    public void SteerSliderSetsAndSavesTheSteer()
    {
        Run("load Race", "steer 33.6");
        Assert.Equal("33.6 33.6 33", $"{Find<RacerController>().maxSteer} {PlayerPrefs.GetFloat("MaxSteer")} {Label("SteerText")}");
    }

    [Fact]
    public void PrivacyNoticeShowsOnTheFirstLaunchOnly()
    {
        Run("load Garage");
        Assert.Equal("Garage 1 PrivacyPanel", Seen());
        Run("click PrivateHelper.Ret");
        Assert.Equal("Garage 1 PrivateButton", Seen());
        // Resetting the engine without deleting prefs acts as a relaunch, so the notice stays
        // dismissed.
        Engine.Reset();
        Run("load Garage");
        Assert.Equal("Garage 1 PrivateButton", Seen());
    }

    [Theory]
    [InlineData(0, "30 Race 1 ")]
    [InlineData(1, "30 Race 1 ")]
    [InlineData(2, "30 Race 1 HealthPanel")]
    [InlineData(3, "29 Race 1 TimeLimitPanel HealthPanel")]
    [InlineData(4, "30 Race 1 TimeLimitPanel HealthPanel")]
    public void DifficultySetsThePanelsAndTheCountdown(int difficulty, string seen)
    {
        // Difficulty 0 is tested by leaving the key unset.
        if (difficulty != 0)
        {
            PlayerPrefs.SetInt("Difficulty", difficulty);
        }
        // One second is eight frames, and only at difficulty 3 has the countdown dropped from 30
        // to 29 by then.
        Run("load Race", "wait 1");
        Assert.Equal(seen, $"{Label("TimeDownText")} {Seen()}");
    }

    [Fact]
    public void HardCountdownEndsTheRace()
    {
        // While paused, timeScale is 0, so the five-second wait adds no scaled time and the
        // countdown stays at 30.
        Run("pref Difficulty 3", "pref TotalCoins 120", "load Race", "esc", "wait 5");
        Assert.Equal("30", Label("TimeDownText"));
        Run("click PauseMenu.Resume", "set ScoreManager.timeSeccond 3", "drive 157.9", "wait 0.5");
        Assert.Equal("2", Label("TimeDownText"));
        Run("wait 1");
        Assert.Equal("0", Label("TimeDownText"));
        Run("esc");
        Assert.Equal("Race 2 TimeLimitPanel HealthPanel", Seen());
        Run("wait 1");
        Assert.Equal("Race 1 TimeLimitPanel HealthPanel", Seen());
        Run("wait 3", "wait 20");
        Assert.Equal("Race 0 LostMenu TimeLimitPanel HealthPanel", Seen());
        Assert.Equal(new[] { "ShowADChangeScene", "ShowAD", "ShowAD" }, Engine.androidCalls);
        // Position 157.9 gives 15.7 for both the current and the best record, and the saved 120
        // coins are shown unchanged.
        Assert.Equal("15.7 15.7 120", $"{Label("CurrentRecordText")} {Label("BestRecordText")} {Label("TotalCoinsText")}");
    }

    [Fact]
    public void DistanceShowsTenthsOfWholeUnits()
    {
        Run("load Race", "drive 157.9");
        // 157.9 is floored to 157 and divided by ten, giving 15.7.
        Assert.Equal("15.7", Label("DistanceText"));
    }

    [Fact]
    public void AddTimeAddsHalfOrAllOfTheAward()
    {
        Run("load Race", "set ScoreManager.awardedTime 7", "click ScoreManager.AddTime true");
        int half = Find<ScoreManager>().timeSeccond;
        Run("click ScoreManager.AddTime false");
        // An award of 7 adds its integer half, 3, giving 33, then the whole 7, giving 40.
        Assert.Equal("33 40", $"{half} {Find<ScoreManager>().timeSeccond}");
    }

    // Runs the race to its end with the player at z, reads the best record, then retries.
    static string Finish(int z)
    {
        // One second left makes the countdown end well inside the ten-second wait of 80 frames.
        Run("set ScoreManager.timeSeccond 1", "drive " + z, "wait 10");
        string best = Label("BestRecordText");
        Run("click PauseMenu.Retry");
        return best;
    }

    [Fact]
    public void BestRecordIsKeptPerLevel()
    {
        Run("pref Difficulty 3", "load Race");
        // Positions 100, 120 and 50 give 10, 12 and 5; the best stays 12 after the third run.
        Assert.Equal("10 12 12", $"{Finish(100)} {Finish(120)} {Finish(50)}");
        Run("pref LevelID 1");
        // Level 1 keeps its own record under BestRecord1, so the same 50 now gives 5.
        Assert.Equal("5", Finish(50));
        Assert.Equal("12 5", $"{PlayerPrefs.GetFloat("BestRecord0")} {PlayerPrefs.GetFloat("BestRecord1")}");
    }
}
