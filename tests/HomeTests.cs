/*
 * Checks the home scene: how saved sound and rating settings shape it at start, the sound toggle
 * and its short click block, the rate popup, and starting a game by number through the level
 * transition. btnPlayClicked 1 leads to MiniGameCheckIn, while 2 names a scene that has no
 * registered setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void HomeOpensFromTheSavedSettingsAndShowsTheSceneWhenBackFromAGame()
    {
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetInt("alreadyRated", 1);
        Host.Start("HomeScene");

        // Expected x scale traced: 1920 / 1080 = 1.7778, minus 1.3333334 gives 0.4444, times 0.38
        // gives 0.1689, plus 1 gives about 1.1689, compared to four places.
        Assert.Equal(1 + (1920f / 1080 - 1.3333334f) * 0.38f, Find("BGMap").transform.localScale.x, 4);
        Assert.True(Get<Image>("SoundOff").enabled);
        Assert.False(Get<Image>("SoundOn").enabled);
        Assert.False(Find("ButtonRate").activeSelf);
        // An empty state means no transition clip ran on a direct start; coming back from a game
        // sets ShowScene.
        Assert.Equal("", Get<Animator>("LevelTransition").state);

        Run("click HomeScene btnPlayClicked 3", "wait 3", "click MainCamera ButtonHomeClicked", "wait 1.1");
        Assert.NotNull(Find("HomeScene"));
        Assert.Equal("ShowScene", Get<Animator>("LevelTransition").state);
    }

    [Fact]
    public void SoundToggleFlipsSoundAndMusicSavesBothAndBlocksClicksBriefly()
    {
        Host.Start("HomeScene");

        Run("click HomeScene btnSoundClicked");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
        Assert.True(Get<AudioSource>("itemDone").mute);
        Assert.False(Get<AudioSource>("Music").isPlaying);
        Assert.True(Get<Image>("SoundOff").enabled);
        // A second click right after the first is answered with blocked.
        Assert.Equal("blocked", Host.Run("click HomeScene btnSoundClicked"));

        // The next start keeps the sound off.
        Host.Start("HomeScene");
        Assert.Equal(0, SoundManager.soundOn);
        Assert.True(Get<AudioSource>("ButtonClick").mute);
        Run("click HomeScene btnRateUsClicked");
        // With sound off the click sound is not printed; once sound is turned back on, it is.
        Assert.DoesNotContain("Sound: ButtonClick", Output);

        Assert.Equal("clicked HomeScene btnSoundClicked", Host.Run("click HomeScene btnSoundClicked"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Assert.False(Get<AudioSource>("itemDone").mute);
        Assert.True(Get<AudioSource>("Music").isPlaying);
        Assert.Contains("Sound: ButtonClick", Output);
    }

    [Fact]
    public void RatingStoresTheKeyOpensTheStoreAndClosesThePopupForGood()
    {
        Host.Start("HomeScene");
        Run("click HomeScene btnRateUsClicked");
        Assert.True(Find("PopUpRate").activeSelf);
        // The open popup pauses the game, and rating unpauses it.
        Assert.True(GlobalVariables.IsGamePaused());

        Run("click PopUpRate btnRateClicked");
        Assert.Contains("OpenURL: market://details?id=com.Test.Package.Name", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("alreadyRated"));
        Assert.False(Find("PopUpRate").activeSelf);
        Assert.False(GlobalVariables.IsGamePaused());

        // Once rated, the popup no longer opens and the next start hides ButtonRate.
        Run("click HomeScene btnRateUsClicked");
        Assert.False(Find("PopUpRate").activeSelf);
        Host.Start("HomeScene");
        Assert.False(Find("ButtonRate").activeSelf);
    }

    [Fact]
    public void PlayHidesTheSceneAndLoadsTheGameWithClicksBlockedUntilItFreesThem()
    {
        Host.Start("HomeScene");
        Run("click HomeScene btnPlayClicked 1");
        Assert.Equal("HideScene", Get<Animator>("LevelTransition").state);
        Assert.Equal("MiniGameCheckIn", LevelTransition.nextLevelName);
        // While HideScene plays, other clicks are blocked.
        Assert.Equal("blocked", Host.Run("click HomeScene btnRateUsClicked"));

        Run("wait 1.1");
        Assert.Null(Find("HomeScene"));
        Assert.NotNull(Camera.main.GetComponent<MiniGameCheckIn>());
        // After the game loads, clicks stay blocked for a further 0.5 s.
        Assert.EndsWith("clicks blocked", Host.Run("list"));
        Run("wait 0.5");
        Assert.EndsWith("clicks free", Host.Run("list"));
    }

    [Fact]
    public void AGameOutsideThisProjectIsNotLoaded()
    {
        Host.Start("HomeScene");
        Run("click HomeScene btnPlayClicked 2", "wait 1.1");
        // SceneManager.LoadScene logs this when no setup is registered under the name and returns
        // without setting a pending scene, so the home scene stays.
        Assert.Contains("Error: Scene 'MiniGameShopping' couldn't be loaded because it has not been added to the build settings", Output);
        Assert.NotNull(Find("HomeScene"));
    }

    [Fact]
    public void MapDragPlaysTheSwipeSoundUntilItEndsAndExitEndsTheProgram()
    {
        Host.Start("HomeScene");
        Run("drag Map ButtonRate");
        // The drag start plays basketDrag, and only later does the drag end print the stop
        // message.
        Assert.True(Output.IndexOf("Sound: basketDrag") < Output.IndexOf("Stop swiping sound"));
        Assert.False(Get<AudioSource>("basketDrag").isPlaying);

        Run("click HomeScene ExitGame");
        Assert.True(EngineLoop.quit);
    }
}
