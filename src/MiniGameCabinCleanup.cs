/*
 * Runs a cabin-cleanup minigame through GamePhase: an intro with a randomly chosen stewardess,
 * phase 1 dragging DragToLocation items, phases 2 and 3 cleaning Clean items with Tool1 then
 * Tool2, and phase 4 showing the Next button. CNextPhase advances exactly one phase per call.
 * Start calls it once, and CollectingItemsFinished and CleaningFinished call it from outside.
 * Static counters on DragToLocation, Clean and CleaningTool are zeroed in Awake, then read to size
 * the progress bar and choose hint targets. CTestHelp moves the tutorial hand to the next
 * unfinished item. Instance exposes the single active controller.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameCabinCleanup : MonoBehaviour
{
    public static MiniGameCabinCleanup Instance;

    void Awake()
    {
        // Static fields outlive a scene load, so they are zeroed here; otherwise a replay would
        // start from the previous play's values.
        DragToLocation.ToClean = 0;
        DragToLocation.ToClean_L2 = 0;
        Clean.CleanAndFixItemsCount1 = 0;
        Clean.CleanAndFixItemsCount2 = 0;
        CleaningTool.OneToolEnabledNo = 0;
        CleaningTool.activeToolNo = 1;

        Instance = this;
        // Dragging stays off until phase 1 has finished its setup.
        DragToLocation.bEnableDrag = false;
    }

    /// <summary>
    /// 0 intro, 1 collecting, 2 first tool, 3 second tool, 4 done.
    /// </summary>
    public int GamePhase = 0;
    public int GamePhase1Items = 0;
    public int GamePhase2Items = 0;
    public GameProgressBar gameProgressBar;
    public Animator animTrashCan, animLostFound;
    public GameObject Tool1, Tool2;
    public Animator animToolsHolder;
    public DragToLocation[] ItemsToClean1;
    public DragToLocation[] ItemsToClean2;
    public Clean[] ItemsToClean3;
    public Clean[] ItemsToClean4;
    public Animator animStewardes1, animStewardes2;
    private Animator animStewardes;
    public GameObject buttonNext;
    IEnumerator Start()
    {
        buttonNext.SetActive(false);

        BlockClicks.Instance.SetBlockAll(true);

        yield return new WaitForSeconds(0.5f);

        GamePhase = 0;

        Tool1.SetActive(false); Tool2.SetActive(false);
        // Random.Range on ints excludes the upper bound (0..3), so only 3 passes and stewardess 1
        // appears about one time in four.
        if (Random.Range(0, 4) > 2) { animStewardes = animStewardes1; animStewardes1.transform.parent.gameObject.SetActive(true); animStewardes2.transform.parent.gameObject.SetActive(false); }
        else { animStewardes = animStewardes2; animStewardes2.transform.parent.gameObject.SetActive(true); animStewardes1.transform.parent.gameObject.SetActive(false); }

        animStewardes.Play("CharacterIdle_Pointing");

        LevelTransition.Instance.ShowScene();
        // Pause-aware wait: only unpaused frame time counts toward the 1 s.
        float timeW = 0f;
        while (timeW < 1f)
        {
            if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        BlockClicks.Instance.SetBlockAll(false);
        // The stewardess is shown for 5 unpaused seconds, hidden, deactivated one second later,
        // and then phase 1 begins.
        animStewardes.transform.parent.GetComponent<Animator>().Play("ShowStewardess");

        timeW = 0f;
        while (timeW < 5f)
        {
            if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animStewardes.transform.parent.GetComponent<Animator>().Play("HideStewardess");

        timeW = 0f;
        while (timeW < 1f)
        {
            if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animStewardes.transform.parent.gameObject.SetActive(false);

        StartCoroutine("CNextPhase");
    }

    void Update()
    {

    }
    IEnumerator CNextPhase()
    {
        GamePhase++;
        if (GamePhase == 1)
        {
            // Totals are read here, after the intro, and become the progress bar's step count.
            GamePhase1Items = DragToLocation.ToClean + DragToLocation.ToClean_L2;
            gameProgressBar.TotalSteps = GamePhase1Items;
            gameProgressBar.ShowProgressBar();
            animTrashCan.SetBool("Show", true);
            animLostFound.Play("Show");

            // Shows the first hint while dragging is still disabled; dragging is enabled after
            // another unpaused second.
            CTestHelp();

            float timeW = 0f;
            while (timeW < 1f)
            {
                if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            DragToLocation.bEnableDrag = true;
        }
        else if (GamePhase == 2)
        {
            gameProgressBar.HideProgressBar();
            yield return new WaitForSeconds(1f);
            // The containers are destroyed once phase 1 is over, which CollectingItemsFinished's
            // hide calls rely on having already happened.
            Destroy(animTrashCan.gameObject); Destroy(animLostFound.gameObject);

            float timeW = 0f;
            while (timeW < 0.1f)
            {
                if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            GamePhase2Items = Clean.CleanAndFixItemsCount1 + Clean.CleanAndFixItemsCount2;
            gameProgressBar.TotalSteps = GamePhase2Items;
            gameProgressBar.ShowProgressBar();

            // Tool1 becomes the enabled tool and the tool holder slides in.
            CleaningTool.OneToolEnabledNo = 1;
            Tool1.SetActive(true);
            animToolsHolder.Play("Show");

            CTestHelp();
        }
        else if (GamePhase == 3)
        {
            float timeW = 0f;
            while (timeW < 1f)
            {
                if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            Tool1.SetActive(false); Tool2.SetActive(true);
            animToolsHolder.Play("Show");

            CTestHelp();
        }
        else if (GamePhase == 4)
        {
            Tutorial1.Tutorial.Instance.StopTutorial();

            float timeW = 0f;
            while (timeW < 1f)
            {
                if (!GlobalVariables.bPauseGame) timeW += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            Tool2.SetActive(false);
            animToolsHolder.Play("hide");
            yield return new WaitForSeconds(1f);
            // Also stops this coroutine, so the trailing wait below never finishes in phase 4, and
            // stops any other coroutine on this behaviour.
            StopAllCoroutines();
            buttonNext.SetActive(true);
            buttonNext.transform.parent.GetComponent<Animator>().Play("Change");
        }
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Plays the done sound on every call. Only when both floor counters are zero does it advance
    /// to phase 2 and hide the containers.
    /// </summary>
    public void CollectingItemsFinished()
    {
        if (SoundManager.Instance != null) SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.itemDone);
        if (DragToLocation.ToClean == 0 && DragToLocation.ToClean_L2 == 0)
        {
            StartCoroutine("CNextPhase");
            animLostFound.Play("hide");
            animTrashCan.SetBool("Show", false);
        }
    }
    public void CleaningFinished()
    {
        // activeToolNo 2 moves to 3 and starts phase 3; 3 hides the bar and starts phase 4; any
        // other value, including 1 set in Awake, does nothing here.
        if (CleaningTool.activeToolNo == 2)
        {
            CleaningTool.activeToolNo++;
            animToolsHolder.Play("hide");
            StartCoroutine("CNextPhase");
        }
        else if (CleaningTool.activeToolNo == 3)
        {
            gameProgressBar.HideProgressBar();
            StartCoroutine("CNextPhase");
        }
    }
    /// <summary>
    /// Alternates hints between floors: true makes the next phase-1 hint come from ItemsToClean1.
    /// </summary>
    bool bTest1 = false;
    void CTestHelp()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();
        if (GamePhase == 1)
        {
            // 1st movement 
            if (DragToLocation.ToClean > 0)
            {
                // Example: ToClean 2, ToClean_L2 1, bTest1 false skips this block. The second
                // block then sets bTest1 true and hints an ItemsToClean2 item, so the next call
                // hints ItemsToClean1.
                if (bTest1 || DragToLocation.ToClean_L2 == 0)
                {
                    bTest1 = false;
                    DragToLocation dragItem = null;
                    for (int i = 0; i < ItemsToClean1.Length; i++)
                    {
                        if (!ItemsToClean1[i].bDisposed) { dragItem = ItemsToClean1[i]; Debug.Log(dragItem.name); break; }
                    }
                    if (dragItem != null)
                    {
                        Tutorial1.Tutorial.Instance.tutStartPos[0].position = dragItem.transform.position;
                        Tutorial1.Tutorial.Instance.tutEndPos[0].position = dragItem.target;
                        Tutorial1.Tutorial.Instance.ShowTutorial(0);
                        return;
                    }
                    // If every item in the list is disposed, no hint is shown and the second-floor
                    // block is not tried.
                    return;
                }

            }
            if (DragToLocation.ToClean_L2 > 0)
            {
                // second floor
                if (!bTest1 || DragToLocation.ToClean == 0)
                {
                    bTest1 = true;
                    DragToLocation dragItem = null;
                    for (int i = 0; i < ItemsToClean2.Length; i++)
                    {
                        if (!ItemsToClean2[i].bDisposed) { dragItem = ItemsToClean2[i]; Debug.Log(dragItem.name); break; }
                    }
                    if (dragItem != null)
                    {
                        Tutorial1.Tutorial.Instance.tutStartPos[0].position = dragItem.transform.position;
                        Tutorial1.Tutorial.Instance.tutEndPos[0].position = dragItem.target;
                        Tutorial1.Tutorial.Instance.ShowTutorial(0);
                        return;
                    }
                }
            }
        }
        else if (GamePhase == 2)
        {
            if (Clean.CleanAndFixItemsCount1 > 0)
            {
                // Picks by count minus one, e.g. a count of 3 points at ItemsToClean3[2]; as the
                // count drops, the hint moves toward index 0.
                Clean dragItem = ItemsToClean3[Clean.CleanAndFixItemsCount1 - 1];
                Tutorial1.Tutorial.Instance.tutEndPos[1].position = dragItem.transform.position;
                Tutorial1.Tutorial.Instance.ShowTutorial(1);
            }
        }
        else if (GamePhase == 3)
        {
            if (Clean.CleanAndFixItemsCount2 > 0)
            {
                Clean dragItem = ItemsToClean4[Clean.CleanAndFixItemsCount2 - 1];
                Tutorial1.Tutorial.Instance.tutEndPos[1].position = dragItem.transform.position;
                Tutorial1.Tutorial.Instance.ShowTutorial(1);
            }
        }
    }
    /// <summary>
    /// Stops the current hint on each step and only re-hints in phase 1; in later phases the bar
    /// grows with no new hint here.
    /// </summary>
    public void ChangeProgressBar()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();
        if (GamePhase < 2) CTestHelp();
        gameProgressBar.IncreaseBar();
    }

    /// <summary>
    /// Fades to HomeScene and blocks clicks, which unblock after 1 s.
    /// </summary>
    public void ButtonHomeClicked()
    {
        StopAllCoroutines();
        LevelTransition.Instance.HideSceneAndLoadNext("HomeScene");
        BlockClicks.Instance.SetBlockAll(true);
        BlockClicks.Instance.SetBlockAllDelay(1f, false);

        SoundManager.Instance.Play_ButtonClick();
    }
    /// <summary>
    /// Also loads HomeScene, and additionally shows an interstitial ad.
    /// </summary>
    public void ButtonNextClicked()
    {
        StopAllCoroutines();
        LevelTransition.Instance.HideSceneAndLoadNext("HomeScene");
        BlockClicks.Instance.SetBlockAll(true);
        BlockClicks.Instance.SetBlockAllDelay(1f, false);

        SoundManager.Instance.Play_ButtonClick();
        Debug.Log("MAP_INTERSTITIAL");
        AdsManager.Instance.ShowInterstitial();
    }
}
