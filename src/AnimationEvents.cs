/*
 * Provides parameterless public methods that trigger UI, sound and hierarchy effects: a pop-up and
 * the win screen through the MenuManager on the object named "Canvas", a trigger on that object's
 * Animator, clips from the SoundManager singleton, and a message sent to the grandparent. Star
 * sounds are counted in static fields, so every instance shares one count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEvents : MonoBehaviour
{
    private MenuManager canvas;
    private Animator cashReg;

    /// <summary>
    /// These are reset whenever any instance runs Awake, and again after every second star call.
    /// </summary>
    public static int starsPlayed;
    public static int starsToPlay;

    private void Awake()
    {
        starsPlayed = 0;
        starsToPlay = 0;
    }
    // Start is called before the first frame update
    void Start()
    {
        // DisplayMessage uses this cached reference, so Start must have run before it is called.
        canvas = GameObject.Find("Canvas").GetComponent<MenuManager>();
    }

    public void DisplayMessage()
    {
        canvas.ShowPopUpMessage("Game Over", "You got it right, go back to main menu");
    }

    public void SelfDestroy()
    {
        Destroy(this.gameObject);
    }

    public void ActivateWinScreen()
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().DisplayWinScreen("Congratulations!\nYou got all the items", 0.8f);
    }

    public void ActivateBiteMode()
    {
        GameObject.Find("Canvas").GetComponent<Animator>().SetTrigger("ActivateBiteMode");
    }

    public void PauseFromAnimation()
    {
        Debug.Log("PauseFromAnimation");
    }

    public void UnpauseFromAnimation()
    {
        Debug.Log("UnpauseFromAnimation");
    }

    public void PlaySparkleSoundFromAnim()
    {
        SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.itemDone);

    }

    public void PlayCashRegSoundFromAnim()
    {
        SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.cashRegister);

    }

    public void PlayCoinSoundFromAnim()
    {
        SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.coin);

    }

    public void PlayStarSoundFromAnim()
    {
        Debug.Log("Stars to play: " + starsToPlay);
        Debug.Log("Stars Played: " + starsPlayed);
        // With starsToPlay 1, the first call plays the sound and sets starsPlayed to 1. The second
        // call is silent and brings it to 2, which resets both counters.
        if(starsPlayed < starsToPlay)
        {
            SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.itemDone);
            starsPlayed++;
        }
        else
        {
            starsPlayed++;
        }

        if(starsPlayed == 2)
        {
            starsPlayed = 0;
            starsToPlay = 0;
        }
    }

    public void PlayWinSoundFromAnim()
    {
        SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.winSound);

    }

    public void CleaningAnimationFinished()
    {
        // The object must have a grandparent. DontRequireReceiver stops an error when no method
        // there matches.
        transform.parent.parent.SendMessage("CleaningAnimationFinished", SendMessageOptions.DontRequireReceiver);
    }

    public void UnlockLevelAnimationFinished()
    {
        // This relies on child order: it hides the Image on the third child and shows the one on
        // the fifth.
        transform.GetChild(2).GetComponent<Image>().enabled = false;
        transform.GetChild(4).GetComponent<Image>().enabled = true;
    }

    
}
