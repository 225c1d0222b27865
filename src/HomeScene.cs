/*
 * Runs the home map: it scales the background to the screen's aspect ratio, shows the sound state,
 * and hides the rate button once rating is stored. A play button passes a mini-game number that
 * picks the scene LevelTransition loads. The map's scroll position is kept in a static field, so
 * the next visit restores it. BlockClicks stops input during scene changes and briefly after a
 * sound toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour
{
    public Image SoundOn;
    public Image SoundOff;

    public MenuManager menuManager;

    public GameObject PopUpRate;

    public GameObject ButtonRate;
    public Transform BGMap;
    public ScrollRect scrollRectMap;

    /// <summary>
    /// Static, so it survives scene loads; -1 means no game has been launched yet. Once it is set,
    /// returning to the map scrolls it back there and plays the scene-show transition.
    /// </summary>
    static float mapVertcalPosition = -1;
    private void Awake()
    {
        Input.multiTouchEnabled = false;

        // Scale grows with width over height: a 1920x1080 screen gives 1.778, so 1 + (1.778 -
        // 1.333) * 0.38 ≈ 1.17. A ratio equal to the constant gives 1, and a narrower screen
        // shrinks the map.
        BGMap.localScale = (1 + ((float)Screen.width / Screen.height - 1.3333334f) * 0.38f) * Vector3.one;
    }


    private IEnumerator Start()
    {
        SetRateButton();

        if (SoundManager.soundOn == 1)
        {
            SoundOff.enabled = false;
            SoundOn.enabled = true;
        }
        else
        {
            SoundOff.enabled = true;
            SoundOn.enabled = false;
        }

        // Only after a game was launched: the scroll is restored before the scene is shown, then
        // it waits 1 s.
        if (mapVertcalPosition > -1)
        {
            scrollRectMap.verticalNormalizedPosition = mapVertcalPosition;
            LevelTransition.Instance.ShowScene();
            yield return new WaitForSeconds(1);
        }

        yield return new WaitForEndOfFrame();
    }

    public void ExitGame()
    {
        Debug.Log("EXIT");
        Application.Quit();
    }
    /// <summary>
    /// Sound and music flags each flip on their own, then both are saved; all clicks are blocked
    /// for 0.3 s afterwards.
    /// </summary>
    public void btnSoundClicked()
    {

        if (SoundManager.soundOn == 1)
        {
            SoundOff.enabled = true;
            SoundOn.enabled = false;
            SoundManager.soundOn = 0;
            SoundManager.Instance.MuteAllSounds();
        }
        else
        {
            SoundOff.enabled = false;
            SoundOn.enabled = true;
            SoundManager.soundOn = 1;
            SoundManager.Instance.UnmuteAllSounds();

            SoundManager.Instance.Play_ButtonClick();
        }

        if (SoundManager.musicOn == 1)
        {
            SoundManager.Instance.Stop_Music();
            SoundManager.musicOn = 0;
        }
        else
        {
            SoundManager.musicOn = 1; SoundManager.Instance.Play_Music();
        }


        PlayerPrefs.SetInt("SoundOn", SoundManager.soundOn);
        PlayerPrefs.SetInt("MusicOn", SoundManager.musicOn);
        PlayerPrefs.Save();

        BlockClicks.Instance.SetBlockAll(true);
        BlockClicks.Instance.SetBlockAllDelay(0.3f, false);
    }

    public void btnRateUsClicked()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.Play_ButtonClick();
        }


        // The popup opens only while Rate.alreadyRated isn't 1; otherwise the click just plays its
        // sound.
        if (Rate.alreadyRated != 1)
        {

            menuManager.ShowPopUpMenu(PopUpRate);

        }
    }


    /// <summary>
    /// Numbers 1 to 7 each load one scene. Any other number loads nothing, but the map position is
    /// still stored and clicks are still blocked.
    /// </summary>
    public void btnPlayClicked(int mgNo)
    {
        if (mgNo == 1)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameCheckIn");
        }
        else if (mgNo == 2)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameShopping");
        }
        else if (mgNo == 3)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameCabinCleanup");
        }
        else if (mgNo == 4)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameWashAirplane");
        }
        else if (mgNo == 5)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameServingFood");
        }
        else if (mgNo == 6)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameDoctor");
        }
        else if (mgNo == 7)
        {
            LevelTransition.Instance.HideSceneAndLoadNext("MiniGameConnectLines");
        }

        mapVertcalPosition = scrollRectMap.verticalNormalizedPosition;
        Debug.Log(LevelTransition.nextLevelName);
        SoundManager.Instance.Play_ButtonClick();

        BlockClicks.Instance.SetBlockAll(true);
    }

    public void SetRateButton()
    {

        // Reads the stored alreadyRated key, defaulting to 0.
        if (PlayerPrefs.GetInt("alreadyRated", 0) == 1)
        {
            ButtonRate.SetActive(false);
        }
        else
            ButtonRate.SetActive(true);
    }

}
