using UnityEngine;

/// <summary>
/// The rate popup: its button opens the store page, and the game is never asked about again.
/// </summary>
public class Rate : MonoBehaviour
{
    public static int alreadyRated = 0;

    public MenuManager menuManager;

    void Awake()
    {
        alreadyRated = PlayerPrefs.GetInt("alreadyRated", 0);
    }

    public void btnRateClicked()
    {
        alreadyRated = 1;
        PlayerPrefs.SetInt("alreadyRated", 1);
        PlayerPrefs.Save();

        Application.OpenURL("market://details?id=" + GlobalVariables.applicationID);
        menuManager.ClosePopUpMenu(gameObject);
    }
}
