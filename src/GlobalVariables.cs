/*
 * Holds game-wide state in static fields and a pause switch that other code follows through static
 * events. Awake keeps the host object alive across scene loads, picks a random level and calls
 * GameData.Init. Pausing from the UI sets both flags. Unpausing clears them and raises the FL
 * continue event before the UI one.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
    public static int gameMod = 0;
    public static int currentLvl = 0;
    public static bool categoriesBought = false;

    public static int numberOfStart = 0;
    public static string mgDrawShaper_SavedProgres = "";
    public static bool miniGameIsOver = false;

    public static string applicationID;
    public static bool removeAdsOwned = false;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        applicationID = "com.Test.Package.Name";
        // The int overload of Random.Range excludes the upper bound, so the level is 0 to 18.
        currentLvl = Random.Range(0, 19);
        GameData.Init();
    }

    public static bool bPauseGame = false;//Пауза скриптов, сейчас так же стоит пауза UI
    public static bool bPauseUI = false;

    public enum PauseSource
    {
        UI
    };

    public delegate void PauseGameAction();
    public static event PauseGameAction OnPauseGame;

    public delegate void UIContinueGameAction();
    public static event UIContinueGameAction OnUIContinueGame;

    public delegate void FLContinueGameAction();
    public static event FLContinueGameAction OnFLContinueGame;

    public static void PauseGame(PauseSource pauseSource)
    {
        if(pauseSource == PauseSource.UI)
        {
            bPauseUI = true;
        }

        // Repeated pause calls raise OnPauseGame only on the first call until an unpause.
        if (!bPauseGame)
        {
            bPauseGame = true;
            if (OnPauseGame != null)
            { 
                OnPauseGame();
            }
        }
    }

    public static void UnpauseGame(PauseSource pauseSource)
    {
        if (pauseSource == PauseSource.UI)
        {
            bPauseUI = false;
        }

        // Once no pause source is left, the game goes on.
        if (bPauseGame && !bPauseUI)
        {
            bPauseGame = false;
            if (OnFLContinueGame != null)
            {
                OnFLContinueGame();
            }
        }

        // Fires on every UI unpause that leaves the game unpaused, even if the game was not paused
        // before the call.
        if (!bPauseGame && pauseSource == PauseSource.UI)
        {
            if (OnUIContinueGame != null)
            {
                OnUIContinueGame();
            }
        }
    }

    public static bool IsGamePaused()
    {
        return bPauseGame;
    }

    public static void ClearAllPauseEvents()
    {
        // Subscribers must register again after this, since every handler on all three events is
        // dropped.
        OnPauseGame = null;
        OnFLContinueGame = null;
        OnUIContinueGame = null;

        bPauseUI = false;
        bPauseGame = false;
    }

    public void DisableLog(string msg)
    {
        // msg is ignored, and the call turns off all output through Unity's default logger.
        Debug.unityLogger.logEnabled = false;
    }

}
