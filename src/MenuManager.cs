/*
 * Opening a popup through ShowPopUpMenu pauses the game under the UI source, and ClosePopUpMenu
 * lifts that pause. The message and win popups both go through this pair, so their texts must be
 * set before they are shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the scene's popups; an open popup pauses the game.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public GameObject PopUpMessage;
    public Text txtMessageTitle;
    public Text txtMessage;
    public GameObject PopUpWin;
    public Text txtWin;

    public void ShowPopUpMenu(GameObject menu)
    {
        menu.SetActive(true);
        GlobalVariables.PauseGame(GlobalVariables.PauseSource.UI);
    }

    public void ClosePopUpMenu(GameObject menu)
    {
        menu.SetActive(false);
        GlobalVariables.UnpauseGame(GlobalVariables.PauseSource.UI);
    }

    public void ShowPopUpMessage(string title, string message)
    {
        txtMessageTitle.text = title;
        txtMessage.text = message;
        ShowPopUpMenu(PopUpMessage);
    }

    public void DisplayWinScreen(string text, float delay)
    {
        txtWin.text = text;
        // The coroutine is started by name with one argument, so the win popup, and its pause,
        // come only after the delay.
        StartCoroutine("CDisplayWinScreen", delay);
    }

    IEnumerator CDisplayWinScreen(float delay)
    {
        yield return new WaitForSeconds(delay);
        ShowPopUpMenu(PopUpWin);
    }
}
