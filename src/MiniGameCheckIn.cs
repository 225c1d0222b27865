/*
 * Runs a three-passenger airport check-in mini-game as a chain of coroutines. Start plays the
 * intro, CNextPassenger brings in a passenger, and each UI callback starts the coroutine for the
 * next step: passport and stamp, then ticket, then the X-ray game. Each step sets the static
 * DragItem.OneItemEnabledNo (0 to 3) and shows the next Tutorial step (0 to 7). The static travel
 * fields hold the requested ticket values and become -1 as each one is filled. Most waits add
 * Time.deltaTime only while GlobalVariables.bPauseGame is false, so pausing stretches them, and
 * CHideXRayGame loops back to CNextPassenger until PassangersServed reaches 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MiniGameCheckIn : MonoBehaviour
{
    public Animator animBackground;
    public Animator animPassengerHolder;
    public Animator animPassport;
    public Animator animPassport2;
    public CharacterChanger CharacterChangerObject;
    private int currentCharacter;
    public Animator animStewardes1;
    public Animator animStewardes2;
    /// <summary>
    /// Whichever of animStewardes1 or animStewardes2 Start picks; the parent of the other one is
    /// deactivated.
    /// </summary>
    private Animator animStewardes;
    public Animator animTicket;
    public Image Stamp;
    public CanvasGroup DialogBalloon;
    public Image BalloonDestination;
    public Image BalloonClass;
    public Image BalloonSeatPosition;
    public Image TicketDestination;
    public Image TicketClass;
    public Image TicketSeatPosition;
    public Sprite[] TravelDestinations;
    public Sprite[] TravelClass;
    public Sprite[] TravelSeat;
    /// <summary>
    /// Requested destination index for the current passenger, set to -1 once the destination is
    /// placed on the ticket; travelClass and travelSeat work the same way, so -1 means that field
    /// is done.
    /// </summary>
    public static int travelDestination;
    public static int travelClass;
    public static int travelSeat;
    /// <summary>
    /// Index 0 is the X-ray machine's resting position and index 1 the position it slides to; both
    /// entries are required.
    /// </summary>
    public Transform[] XRayPositions; 
    public Transform XRayMachine;
    public GameObject PopUpHelpXrayGame;

    /// <summary>
    /// Passengers fully processed, 0 to 3; while it is 0, GenerateTicketRequest also records each
    /// drag item's start position.
    /// </summary>
    private int PassangersServed;
    public CanvasGroup XRayGameCanvas;

    private CanvasGroup mainGameCanvas;
    /// <summary>
    /// Set by ShowEmptyTicket so the blank ticket opens only once per passenger;
    /// GenerateTicketRequest clears it.
    /// </summary>
    private bool bTicketActive;
    private XRayGame xRayGame;
    /// <summary>
    /// Suspicious items removed in the current X-ray round; the round ends when it reaches 3.
    /// </summary>
    private int removedItems;

    public Image LagguageImg1, LagguageImg2;
    /// <summary>
    /// Parallel arrays: one random index picks both a normal sprite and its X-ray sprite, so they
    /// must be in the same order and LagguageSpritesXRay must be at least as long.
    /// </summary>
    public Sprite[] LagguageSprites, LagguageSpritesXRay;

    public Text txtGoal;
    private int pomChecked;
    /// <summary>
    /// Groups that start hidden and are faded from 0 to 1 at the end of Start.
    /// </summary>
    public CanvasGroup[] ShowOnStart;

    public GameObject ButtonNext;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // These handlers freeze and resume the main animators when the game is paused or
        // continued.
        GlobalVariables.OnPauseGame += FLPauseGame;
        GlobalVariables.OnFLContinueGame += FL_ContinueGame;
        
        ButtonNext.SetActive(false);
        txtGoal.text = "0/3";

        // Integer Random.Range excludes its upper bound, so this yields 0 to 3 and only 3 passes;
        // the first stewardess appears one time in four.
        if (Random.Range(0, 4) > 2)
        {
            animStewardes = animStewardes1;
            animStewardes1.transform.parent.gameObject.SetActive(true);
            animStewardes2.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            animStewardes = animStewardes2;
            animStewardes2.transform.parent.gameObject.SetActive(true);
            animStewardes1.transform.parent.gameObject.SetActive(false);
        }
        
        animStewardes.Play("CharacterIdle_Pointing");
        xRayGame = transform.GetComponent<XRayGame>();
        XRayGameCanvas.gameObject.SetActive(false);
        mainGameCanvas = animBackground.GetComponent<CanvasGroup>();
        animTicket.gameObject.SetActive(false);
        DialogBalloon.gameObject.SetActive(false);
        DialogBalloon.alpha = 0;
        // The static survives scene loads, so it is reset here before the first passenger.
        DragItem.OneItemEnabledNo = 0;
        Stamp.gameObject.SetActive(false);
        
        foreach(CanvasGroup g in ShowOnStart)
        {
            g.alpha = 0;
        }

        LevelTransition.Instance.ShowScene();

        Debug.Log("SHOW SCENE");
        // Pause-aware wait: time accrues only while the game is not paused, and each pass yields
        // to the end of the frame; the same pattern recurs below with other durations.
        float timeW = 0;
        while (timeW < 0.5f)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        
        // Clicks are unblocked only after the 0.5 s scene-show wait.
        BlockClicks.Instance.SetBlockAll(false);
        //Show stewardess
        animStewardes.transform.parent.GetComponent<Animator>().Play("ShowStewardess");
        timeW = 0;
        while (timeW < 5)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animStewardes.transform.parent.GetComponent<Animator>().Play("HideStewardess");
        timeW = 0;
        while (timeW < 1)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animStewardes.transform.parent.gameObject.SetActive(false);

        animBackground.Play("showDesk");
        animPassport.gameObject.SetActive(false);
        animPassengerHolder.Play("defaultHidden");

        float pom = 0;

        // Fades ShowOnStart in over about a third of a second, without pausing; pom is clamped so
        // alpha ends exactly at 1.
        while (pom < 1)
        {
            pom += Time.deltaTime * 3;
            if (pom > 1)
                pom = 1;
            foreach(CanvasGroup g in ShowOnStart)
            {
                g.alpha = pom;
            }
            yield return new WaitForEndOfFrame();
        }

        // Started by name; the first passenger arrives after CNextPassenger's 0.1 s wait. The
        // machine's parent stays hidden until CShowXRayMachine reactivates it.
        StartCoroutine("CNextPassenger");
        XRayMachine.parent.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Plays the arrival, picks a new character and luggage, then after 3 s shows the passport,
    /// builds a fresh ticket request and shows tutorial step 0.
    /// </summary>
    private IEnumerator CNextPassenger()
    {
        float timeW = 0;

        while (timeW < 0.1f)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        animPassengerHolder.Play("arrival");

        // One frame passes after the arrival animation starts and before the character is swapped.
        yield return new WaitForEndOfFrame();
        int cachL = CharacterChangerObject.ListOfCharacters.Length;
        
        // Rerolls until the index differs from the previous passenger; currentCharacter starts at
        // 0, so the first passenger is never character 0.
        int pom = Random.Range(0, cachL);
        while(pom == currentCharacter)
        {
            pom = Random.Range(0, cachL);
        }
        currentCharacter = pom;

        CharacterChangerObject.ChangeCharacter(currentCharacter);

        // One index for both arrays keeps the desk luggage and its X-ray image the same bag.
        int g = Random.Range(0, LagguageSprites.Length);
        LagguageImg1.sprite = LagguageSprites[g];
        LagguageImg2.sprite = LagguageSpritesXRay[g];

        timeW = 0;

        while (timeW < 3)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        animPassport.gameObject.SetActive(true);
        animPassport.Play("showPass");
        Stamp.gameObject.SetActive(false);

        GenerateTicketRequest();

        if (SoundManager.Instance != null)
            SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.PopUpShow);

        timeW = 0;

        while (timeW < 1)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        Tutorial1.Tutorial.Instance.ShowTutorial(0);
    }

    /// <summary>
    /// Swaps the idle passport for the take-passport animator; CPassportClicked then sets
    /// OneItemEnabledNo to 1 after 1 s and shows tutorial step 1.
    /// </summary>
    public void PassportClicked()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();

        animPassport.gameObject.SetActive(false);
        animPassport2.gameObject.SetActive(true);
        animPassport2.Play("takePass");

        StartCoroutine("CPassportClicked");

        if (SoundManager.Instance != null)
            SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.Passport);
    }

    IEnumerator CPassportClicked()
    {
        float timeW = 0;
        while (timeW < 1)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        DragItem.OneItemEnabledNo = 1;
        // WaitForSeconds runs on scaled time and ignores GlobalVariables.bPauseGame, unlike the
        // loop above.
        yield return new WaitForSeconds(1);
        Tutorial1.Tutorial.Instance.ShowTutorial(1);
    }

    /// <summary>
    /// Keeps OneItemEnabledNo at 0 while the stamp shows and the passport goes back.
    /// </summary>
    public void AddStamp()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();

        DragItem.OneItemEnabledNo = 0;
        Stamp.gameObject.SetActive(true);
        StartCoroutine("CReturnPassportAndShowDialogBalloon");
    }

    /// <summary>
    /// After 2 s returns the passport, and after 1 more second hides it and the stamp. It then
    /// fades in the dialog balloon with the request and shows the ticket for tutorial step 2.
    /// </summary>
    IEnumerator CReturnPassportAndShowDialogBalloon()
    {
        float timeW = 0;
        while (timeW < 2)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animPassport2.Play("returnPass");
        timeW = 0;
        while (timeW < 1)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Stamp.gameObject.SetActive(false);
        animPassport2.gameObject.SetActive(false);
        DialogBalloon.gameObject.SetActive(true);

        float pom = 0;
        while (pom < 1)
        {
            // Steps by fixedDeltaTime per frame rather than by frame time, so the fade takes a
            // fixed number of frames: with a 0.02 timestep alpha rises 0.2 per frame and finishes
            // in five.
            pom += Time.fixedDeltaTime * 10;
            DialogBalloon.alpha = pom;
            yield return new WaitForEndOfFrame();
        }
        // The loop can overshoot 1, so alpha is set exactly.
        DialogBalloon.alpha = 1;

        animTicket.gameObject.SetActive(true);
        animTicket.Play("default");
        yield return new WaitForSeconds(1);
        Tutorial1.Tutorial.Instance.ShowTutorial(2);
    }

    /// <summary>
    /// Rolls a new destination, class and seat, and shows them in the balloon. It also loads the
    /// same sprites into the hidden ticket images, which the AddTicket methods reveal one by one.
    /// </summary>
    public void GenerateTicketRequest()
    {
        //DESTINATION
        travelDestination = Random.Range(0, TravelDestinations.Length);
        BalloonDestination.sprite = TravelDestinations[travelDestination];
        BalloonDestination.gameObject.SetActive(true);
        TicketDestination.sprite = TravelDestinations[travelDestination];
        TicketDestination.gameObject.SetActive(false);

        //CLASS
        travelClass = Random.Range(0, 3);
        // Class was drawn from 0 to 2, so TravelClass needs at least three sprites; the seat below
        // is 0 or 1, so TravelSeat needs two.
        BalloonClass.sprite = TravelClass[travelClass];
        BalloonClass.gameObject.SetActive(true);
        TicketClass.sprite = TravelClass[travelClass];
        TicketClass.gameObject.SetActive(false);

        //SEAT POSITION
        travelSeat = Random.Range(0, 2);
        BalloonSeatPosition.sprite = TravelSeat[travelSeat];
        BalloonSeatPosition.gameObject.SetActive(true);
        TicketSeatPosition.sprite = TravelSeat[travelSeat];
        TicketSeatPosition.gameObject.SetActive(false);

        //Reset positions of buttons in the ticket
        Transform pom = animBackground.transform.Find("BGDesk/ButtonsTicketDestination");
        // Each path must exist under animBackground. On the first passenger every DragItem records
        // its start position before being reset, so later passengers reset to the same spots.
        for(int i = 0; i < pom.childCount; i++)
        {
            DragItem d = pom.GetChild(i).GetComponent<DragItem>();
            if (d != null)
            {
                if (PassangersServed == 0)
                    d.SetStartPosition();
                d.Reset();
            }
        }
        pom = animBackground.transform.Find("BGDesk/ButtonsTicketClass");
        for (int i = 0; i < pom.childCount; i++)
        {
            DragItem d = pom.GetChild(i).GetComponent<DragItem>();
            if (d != null)
            {
                if (PassangersServed == 0)
                    d.SetStartPosition();
                d.Reset();
            }
        }
        pom = animBackground.transform.Find("BGDesk/ButtonsTicketSeatPosition");
        for (int i = 0; i < pom.childCount; i++)
        {
            DragItem d = pom.GetChild(i).GetComponent<DragItem>();
            if (d != null)
            {
                if (PassangersServed == 0)
                    d.SetStartPosition();
                d.Reset();
            }
        }

        if (PassangersServed == 0)
        {
            animBackground.transform.Find("BGDesk/StampMakerHolder").GetComponent<DragItem>().SetStartPosition();
        }
        animBackground.transform.Find("BGDesk/StampMakerHolder").GetComponent<DragItem>().Reset();


        // Lets ShowEmptyTicket run once for this passenger.
        bTicketActive = false;

        XRayMachine.GetComponent<DragItem>().Reset();
        // Parks the X-ray machine at its resting position until CShowXRayMachine slides it in.
        XRayMachine.position = XRayPositions[0].position;
    }

    /// <summary>
    /// Opens the blank ticket and sets OneItemEnabledNo to 2; bTicketActive makes repeat calls do
    /// nothing until the next request.
    /// </summary>
    public void ShowEmptyTicket()
    {
        if (!bTicketActive)
        {
            Tutorial1.Tutorial.Instance.StopTutorial();

            bTicketActive = true;
            animTicket.Play("Ticket");
            DragItem.OneItemEnabledNo = 2;

            Tutorial1.Tutorial.Instance.StopTutorial();

            // Stopping by name first leaves a single pending tutorial coroutine when it is
            // restarted.
            StopCoroutine("CShowTicketTutuorial");
            StartCoroutine("CShowTicketTutuorial");

            if (SoundManager.Instance != null)
                SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.PopUpHide);
        }
    }

    /// <summary>
    /// After 1 s, points the tutorial at the first unfilled field, checked in this order: seat (3),
    /// class (4), destination (5). If all three are -1, no step is shown.
    /// </summary>
    IEnumerator CShowTicketTutuorial()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();

        yield return new WaitForSeconds(1); 

        if (travelSeat > -1)
        {
            Tutorial1.Tutorial.Instance.ShowTutorial(3);
        }
        else if (travelClass > -1)
        {
            Tutorial1.Tutorial.Instance.ShowTutorial(4);
        }
        else if (travelDestination > -1)
        {
            Tutorial1.Tutorial.Instance.ShowTutorial(5);
        }
    }

    /// <summary>
    /// Reveals the destination on the ticket and marks it filled with -1. If another field is still
    /// pending, it stays at step 2 and retargets the tutorial; with the seat done and the class
    /// pending, that is step 4. When this is the last field it sets 0 and starts CShowXRayMachine,
    /// so the three fields can be filled in any order.
    /// </summary>
    public void AddTicketDestination()
    {
        TicketDestination.gameObject.SetActive(true);
        travelDestination = -1;
        
        Tutorial1.Tutorial.Instance.StopTutorial();

        if (travelSeat > -1 || travelClass > -1)
        {
            DragItem.OneItemEnabledNo = 2;
            StopCoroutine("CShowTicketTutuorial");
            StartCoroutine("CShowTicketTutuorial");
        }
        else
        {
            DragItem.OneItemEnabledNo = 0;
            StartCoroutine("CShowXRayMachine");
        }
        
    }
    /// <summary>
    /// Same pattern as AddTicketDestination, for the class field.
    /// </summary>
    public void AddTicketClass()
    {
        TicketClass.gameObject.SetActive(true);
        travelClass = -1;
        
        Tutorial1.Tutorial.Instance.StopTutorial();

        if (travelSeat > -1 || travelDestination > -1)
        {
            DragItem.OneItemEnabledNo = 2;
            StopCoroutine("CShowTicketTutuorial");
            StartCoroutine("CShowTicketTutuorial");
        }
        else
        {
            DragItem.OneItemEnabledNo = 0;
            StartCoroutine("CShowXRayMachine");
        }
    }
    /// <summary>
    /// Same pattern as AddTicketDestination, for the seat field.
    /// </summary>
    public void AddTicketSeatPosition()
    {
        TicketSeatPosition.gameObject.SetActive(true);
        travelSeat = -1;

        Tutorial1.Tutorial.Instance.StopTutorial();

        if (travelClass > -1 || travelDestination > -1)
        {
            DragItem.OneItemEnabledNo = 2;
            StopCoroutine("CShowTicketTutuorial");
            StartCoroutine("CShowTicketTutuorial");
        }
        else
        {
            DragItem.OneItemEnabledNo = 0;
            StartCoroutine("CShowXRayMachine");
        }
    }

    /// <summary>
    /// After 1 s hands over the ticket and fades the balloon out, then waits 2 s. It then slides
    /// the X-ray machine from XRayPositions[0] to [1] and sets OneItemEnabledNo to 3 with tutorial
    /// step 6.
    /// </summary>
    IEnumerator CShowXRayMachine()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.PopUpHide);

        Tutorial1.Tutorial.Instance.StopTutorial();

        float timeW = 0;
        while (timeW < 1)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        animTicket.Play("giveTicket");
        float pom = 1;
        while (pom > 0)
        {
            pom -= Time.fixedDeltaTime * 10;
            DialogBalloon.alpha = pom;
            yield return new WaitForEndOfFrame();
        }
        DialogBalloon.alpha = 0;
        DialogBalloon.gameObject.SetActive(false);

        timeW = 0;
        while (timeW < 2)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        animTicket.gameObject.SetActive(false);
        XRayMachine.parent.gameObject.SetActive(true);

        pom = 0;
        // The slide takes 0.5 s of unpaused time; Vector3.Lerp clamps its factor to 0..1, and the
        // position is snapped to the end afterwards.
        while(pom < 1)
        {
            if (!GlobalVariables.bPauseGame)
                pom += Time.deltaTime * 2;
            XRayMachine.position = Vector3.Lerp(XRayPositions[0].position, XRayPositions[1].position, pom); 
            yield return new WaitForEndOfFrame();
        }
        XRayMachine.position = XRayPositions[1].position;

        DragItem.OneItemEnabledNo = 3;

        yield return new WaitForSeconds(1);
        Tutorial1.Tutorial.Instance.ShowTutorial(6);
    }

    

    /// <summary>
    /// animBackground is inactive only between CShowXRayGame and CHideXRayGame, so the help pop-up
    /// opens only during the X-ray game.
    /// </summary>
    public void ButtonShowHelp_XrayGame()
    {
        if (!animBackground.gameObject.activeSelf)
        {
            BlockClicks.Instance.SetBlockAll(true);
            BlockClicks.Instance.SetBlockAllDelay(1, false);
            SoundManager.Instance.Play_ButtonClick();
            // The MenuManager sits two levels above the pop-up in the hierarchy.
            PopUpHelpXrayGame.transform.parent.parent.GetComponent<MenuManager>().ShowPopUpMenu(PopUpHelpXrayGame);
        }
    }

    public void ShowXRayGame()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();
        StartCoroutine("CShowXRayGame");
    }

    /// <summary>
    /// Activates the X-ray canvas and lays out the items one frame later, resetting the removal
    /// count. After 0.5 s it fades the main canvas out over 0.5 s and deactivates it, then shows
    /// tutorial step 7 after 2 s.
    /// </summary>
    private IEnumerator CShowXRayGame()
    {
        xRayGame = transform.GetComponent<XRayGame>();

        XRayGameCanvas.alpha = 1;
        XRayGameCanvas.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();

        // GenerateItems also moves tutorial step 7's markers onto the first suspicious item.
        xRayGame.GenerateItems();
        removedItems = 0;

        float timeW = 0;
        while (timeW < 0.5f)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        mainGameCanvas.alpha = 1;
        //Play SOUND of belt
        if (SoundManager.Instance != null)
            SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.ShowXRayGame);

        float pom = 1;
        while (pom > 0)
        {
            pom -= Time.deltaTime * 2;
            mainGameCanvas.alpha = pom;
            yield return new WaitForEndOfFrame();
        }
        mainGameCanvas.alpha = 0;
        animBackground.gameObject.SetActive(false);

        yield return new WaitForSeconds(2);
        Tutorial1.Tutorial.Instance.ShowTutorial(7);
    }

    /// <summary>
    /// Called for each suspicious item removed; the first removal also marks this tutorial as done
    /// while GameData.bTutorialMGCheckIn is 0.
    /// </summary>
    public void RemovedSuspiciousItem()
    {
        Tutorial1.Tutorial.Instance.StopTutorial();

        if(GameData.bTutorialMGCheckIn == 0)
            GameData.SetTutorialOver(1);

        removedItems++;
        // Three matches the three suspicious items that XRayGame.GenerateItems places; the
        // equality test starts CHideXRayGame only once.
        if (removedItems == 3)
        {
            Debug.Log("KRAJ");
            StartCoroutine("CHideXRayGame");
        }
    }

    /// <summary>
    /// Closes the help pop-up if it is open, returns the machine to rest, and fades the desk back
    /// in while the passenger leaves, then counts the passenger. After 3 more seconds it shows the
    /// Next button once three are served, or else starts CNextPassenger.
    /// </summary>
    private IEnumerator CHideXRayGame()
    {
        if (PopUpHelpXrayGame.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
            PopUpHelpXrayGame.transform.parent.parent.GetComponent<MenuManager>().ClosePopUpMenu(PopUpHelpXrayGame);
        }

        XRayMachine.position = XRayPositions[0].position;

        DragItem.OneItemEnabledNo = 0;
        animBackground.gameObject.SetActive(true);
        animBackground.Play("defaultVisible");
        xRayGame = transform.GetComponent<XRayGame>();

        yield return new WaitForSeconds(1);

        // Alpha starts at 0 so the reactivated desk fades in over 0.5 s instead of appearing at
        // once.
        mainGameCanvas.alpha = 0;
        animPassengerHolder.Play("leaving");

        float pom = 0;
        while (pom < 1)
        {
            pom += Time.deltaTime * 2;
            mainGameCanvas.alpha = pom;
            yield return new WaitForEndOfFrame();
        }
        mainGameCanvas.alpha = 1;
        XRayGameCanvas.gameObject.SetActive(false);

        PassangersServed++;
        txtGoal.text = PassangersServed.ToString() + "/3";

        float timeW = 0;
        while (timeW < 3)
        {
            if (!GlobalVariables.bPauseGame)
                timeW += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        if(PassangersServed == 3)
        {
            Debug.Log("SVI USLUZENI");
            ButtonNext.SetActive(true);
            ButtonNext.transform.parent.GetComponent<Animator>().Play("Change");
        }
        else
        { 
            StartCoroutine("CNextPassenger");
        }
    }
    

    /// <summary>
    /// StopAllCoroutines runs first so no pending step or tutorial fires during the scene
    /// transition.
    /// </summary>
    public void ButtonHomeClicked()
    {
        StopAllCoroutines();
        LevelTransition.Instance.HideSceneAndLoadNext("HomeScene");
        BlockClicks.Instance.SetBlockAll(true);
        BlockClicks.Instance.SetBlockAllDelay(1, false);
        SoundManager.Instance.Play_ButtonClick();
    }

    /// <summary>
    /// Same as ButtonHomeClicked, plus an interstitial request through AdsManager.
    /// </summary>
    public void ButtonNextClicked()
    {
        StopAllCoroutines();
        LevelTransition.Instance.HideSceneAndLoadNext("HomeScene");
        BlockClicks.Instance.SetBlockAll(true);
        BlockClicks.Instance.SetBlockAllDelay(1, false);
        SoundManager.Instance.Play_ButtonClick();

        Debug.Log("MAP_INTERSTITIAL");
        AdsManager.Instance.ShowInterstitial();
    }
    

    
    /// <summary>
    /// Freezes these four animators by setting speed to 0, and FL_ContinueGame restores speed 1;
    /// the pause-aware waits stall separately through GlobalVariables.bPauseGame.
    /// </summary>
    private void FLPauseGame()
    {
        animBackground.speed = 0;
        animPassengerHolder.speed = 0;
        animPassport2.speed = 0;
        animTicket.speed = 0;
    }

    private void FL_ContinueGame()
    {
        animBackground.speed = 1;
        animPassengerHolder.speed = 1;
        animPassport2.speed = 1;
        animTicket.speed = 1;
    }
}
