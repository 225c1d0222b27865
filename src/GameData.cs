/*
 * Keeps static counters and tutorial flags. Init loads five 0/1 tutorial flags from PlayerPrefs,
 * using 0 for keys never saved, and SetTutorialOver marks one done in memory and in PlayerPrefs.
 */
using UnityEngine;

public class GameData : ScriptableObject
{

    public static string sTestiranje = "";

    public static int WatchVideoCounter = 0;
    public static int bTutorialMGCheckIn = 0;
    public static int bTutorialMGCabinCleanUp = 0;
    public static int bTutorialMGConnectLines = 0;
    public static int bTutorialMGAirplaneWash = 0;
    public static int bTutorialMGShopping = 0;


  
    public static void Init()
    {
        bTutorialMGCheckIn = PlayerPrefs.GetInt("TutMGCheckIn", 0);
        bTutorialMGCabinCleanUp = PlayerPrefs.GetInt("TutMGCleanUp", 0);
        bTutorialMGConnectLines = PlayerPrefs.GetInt("TutMGConnectLines", 0);
        bTutorialMGAirplaneWash = PlayerPrefs.GetInt("TutMGAirplaneWash", 0);
        bTutorialMGShopping = PlayerPrefs.GetInt("TutMGShopping", 0);
    }

    /// <summary>
    /// Only mini-game numbers 1, 3 and 7 are handled; any other number changes nothing.
    /// </summary>
    public static void SetTutorialOver(int mg)
    {
        if (mg == 1)
        {
            bTutorialMGCheckIn = 1;
            PlayerPrefs.SetInt("TutMGCheckIn", 1);
        }
        if (mg == 3)
        {
            bTutorialMGCabinCleanUp = 1;
            PlayerPrefs.SetInt("TutMGCleanUp", 1);
        }
        if (mg == 7)
        {
            bTutorialMGConnectLines = 1;
            PlayerPrefs.SetInt("TutMGConnectLines", 1);
        }
    }
}
