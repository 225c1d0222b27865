/*
 * Checks scripts used across scenes: GlobalVariables surviving a scene load and counting pause
 * requests, the tutorial flags in GameData, the AnimationEvents methods that animation clips call,
 * the star sound tally, and FPSDisplay and SparkleScript under a zero time scale. Pause handlers
 * are counted in instance fields. GameTest's constructor clears the pause events between tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SharedTests : GameTest
{
    /// <summary>
    /// Counters for the pause handlers; xUnit makes a new instance for each test, so they start at
    /// 0.
    /// </summary>
    int paused, continued, uiContinued;

    [Fact]
    public void GlobalVariablesOutlivesScenesAndRunsThePauseEvents()
    {
        Host.Start("HomeScene");
        GlobalVariables globals = Find("GlobalVariables").GetComponent<GlobalVariables>();
        Assert.InRange(GlobalVariables.currentLvl, 0, 18);
        Run("click HomeScene btnPlayClicked 3", "wait 1.1");
        // Assert.Same shows that the scene load kept the one GlobalVariables instance.
        Assert.Same(globals, Find("GlobalVariables").GetComponent<GlobalVariables>());

        GlobalVariables.OnPauseGame += () => paused++;
        GlobalVariables.OnFLContinueGame += () => continued++;
        GlobalVariables.OnUIContinueGame += () => uiContinued++;
        GlobalVariables.PauseGame(GlobalVariables.PauseSource.UI);
        // A second pause from the same source does not raise OnPauseGame again, so paused stays 1.
        GlobalVariables.PauseGame(GlobalVariables.PauseSource.UI);
        Assert.Equal(1, paused);
        Assert.True(GlobalVariables.IsGamePaused());

        // One UI unpause ends the pause and raises both continue events once.
        GlobalVariables.UnpauseGame(GlobalVariables.PauseSource.UI);
        Assert.False(GlobalVariables.IsGamePaused());
        Assert.Equal(1, continued);
        Assert.Equal(1, uiContinued);

        // After ClearAllPauseEvents no handler runs, so the counters keep their values.
        GlobalVariables.ClearAllPauseEvents();
        GlobalVariables.PauseGame(GlobalVariables.PauseSource.UI);
        GlobalVariables.UnpauseGame(GlobalVariables.PauseSource.UI);
        Assert.Equal(1, paused);
        Assert.Equal(1, continued);

        globals.DisableLog("");
        Debug.Log("silenced line");
        Assert.DoesNotContain("silenced line", Output);
    }

    [Fact]
    public void TutorialFlagsAreLoadedAtStartAndOnlyGamesOneThreeAndSevenStoreThem()
    {
        // A saved TutMGCleanUp is read at start into bTutorialMGCabinCleanUp.
        PlayerPrefs.SetInt("TutMGCleanUp", 1);
        Host.Start("HomeScene");
        Assert.Equal(1, GameData.bTutorialMGCabinCleanUp);
        Assert.Equal(0, GameData.bTutorialMGCheckIn);

        // Games 2 and 4 set no flag in memory or preferences, while 1 and 7 write TutMGCheckIn and
        // TutMGConnectLines.
        GameData.SetTutorialOver(2);
        GameData.SetTutorialOver(4);
        Assert.Equal(0, GameData.bTutorialMGShopping);
        Assert.Equal(0, GameData.bTutorialMGAirplaneWash);
        Assert.False(PlayerPrefs.HasKey("TutMGShopping"));
        GameData.SetTutorialOver(1);
        GameData.SetTutorialOver(7);
        Assert.Equal(1, PlayerPrefs.GetInt("TutMGCheckIn"));
        Assert.Equal(1, PlayerPrefs.GetInt("TutMGConnectLines"));
    }

    /// <summary>An animated popup of the home scene: its clips call AnimationEvents.</summary>
    static AnimationEvents AnimatedPopUp()
    {
        Host.Start("HomeScene");
        // The popup is nested two levels deep with five Image children, whose enabled flags the
        // unlock check reads by index.
        GameObject top = new GameObject("Top");
        GameObject middle = new GameObject("Middle");
        middle.transform.SetParent(top.transform);
        GameObject o = new GameObject("Animated");
        o.transform.SetParent(middle.transform);
        for (int i = 0; i < 5; i++) new GameObject("Image" + i).AddComponent<Image>().transform.SetParent(o.transform);
        AnimationEvents events = o.AddComponent<AnimationEvents>();
        // The short wait lets the frame loop run after the component is added, before its methods
        // are called.
        Run("wait 0.1");
        return events;
    }

    [Fact]
    public void AnimationEventsShowPopupsAndPlayTheirSounds()
    {
        AnimationEvents events = AnimatedPopUp();
        events.DisplayMessage();
        Assert.True(Find("PopUpMessage").activeSelf);
        Assert.Equal("Game Over", Get<Text>("Title").text);

        events.ActivateWinScreen();
        // The win popup is still hidden after 0.7 s and is shown by 0.9 s.
        Run("wait 0.7");
        Assert.False(Find("PopUpWin").activeSelf);
        Run("wait 0.2");
        Assert.True(Find("PopUpWin").activeSelf);
        Assert.Equal("Congratulations!\nYou got all the items", Find("PopUpWin/Text").GetComponent<Text>().text);

        events.ActivateBiteMode();
        Assert.Contains("ActivateBiteMode", Get<Animator>("Canvas").triggers);

        events.PlaySparkleSoundFromAnim();
        events.PlayCashRegSoundFromAnim();
        events.PlayCoinSoundFromAnim();
        events.PlayWinSoundFromAnim();
        events.PauseFromAnimation();
        events.UnpauseFromAnimation();
        // Output lines are matched in call order; stripping carriage returns makes the check hold
        // with either line ending.
        Assert.Contains("Sound: itemDone\nSound: cashRegister\nSound: coin\nSound: winSound\nPauseFromAnimation\nUnpauseFromAnimation", Output.Replace("\r", ""));

        events.CleaningAnimationFinished();
        Assert.DoesNotContain("Error", Output);
        events.UnlockLevelAnimationFinished();
        Assert.False(events.transform.GetChild(2).GetComponent<Image>().enabled);
        Assert.True(events.transform.GetChild(4).GetComponent<Image>().enabled);
    }

    [Fact]
    public void StarSoundsPlayOnlyTheStarsToPlayAndTheTallyResetsAfterTwo()
    {
        AnimationEvents events = AnimatedPopUp();
        AnimationEvents.starsToPlay = 1;
        events.PlayStarSoundFromAnim();
        Assert.Equal(1, AnimationEvents.starsPlayed);
        events.PlayStarSoundFromAnim();
        // Split gives two parts for one match, so only the first call played itemDone; after the
        // second call both counts are back at 0.
        Assert.Equal(2, Output.Split("Sound: itemDone").Length);
        Assert.Equal(0, AnimationEvents.starsPlayed);
        Assert.Equal(0, AnimationEvents.starsToPlay);
    }

    [Fact]
    public void FpsLabelAndSparklesRunOnUnscaledTimeWhilePaused()
    {
        Host.Start("HomeScene");
        GameObject o = new GameObject("Sparkle");
        ParticleSystem ps = o.AddComponent<ParticleSystem>();
        o.AddComponent<SparkleScript>();
        o.AddComponent<FPSDisplay>();
        Run("wait 2");
        Assert.Equal(0, ps.time);
        // 20 ms per frame gives 1000 / 20 = 50 fps.
        Assert.Equal("20.0 ms (50 fps)", GUI.lastLabel);

        Time.timeScale = 0;
        Run("wait 1");
        // With the time scale at 0, the particle time still advances by the one second waited.
        Assert.Equal(1, ps.time, 3);
    }
}
