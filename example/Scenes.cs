/*
 * Builds every scene in code. Register maps each scene name to a builder in EngineLoop.setups, and
 * Host.Start calls it before Boot and before loading the first scene. Each builder creates
 * GameObjects through Make and Add and sets the scripts' public fields directly, as the editor's
 * inspector would. Positions are world coordinates even for children, so a child given a point
 * sits there whatever its parent's position. Names repeat across objects (Passport, Stamp,
 * TicketDestination, Lagguage, Character), so a Host command may need a path below a uniquely
 * named parent to reach the one it means.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the game: the persistent managers and the three scenes, built in code with
/// only the objects that the scripts find, look up or hold, wired as the editor would. The art is
/// blank placeholder sprites; positions are world units on a camera 10 units high.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keys are the scene names used by Host.Start and LevelTransition.HideSceneAndLoadNext. Each
    /// value is the method that builds that scene's objects.
    /// </summary>
    public static void Register()
    {
        EngineLoop.setups["HomeScene"] = Home;
        EngineLoop.setups["MiniGameCheckIn"] = CheckIn;
        EngineLoop.setups["MiniGameCabinCleanup"] = CabinCleanup;
    }

    /// <summary>The objects kept across scene loads, made once at start.</summary>
    public static void Boot()
    {
        Add<GlobalVariables>("GlobalVariables");

        // Each sound is a child AudioSource stored in its SoundManager field. Host.List skips
        // these objects because it skips any whose first Behaviour is an AudioSource.
        SoundManager sound = Add<SoundManager>("SoundManager");
        Transform t = sound.transform;
        sound.ButtonClick = Add<AudioSource>("ButtonClick", t);
        sound.Music = Add<AudioSource>("Music", t);
        sound.itemDone = Add<AudioSource>("itemDone", t);
        sound.cashRegister = Add<AudioSource>("cashRegister", t);
        sound.coin = Add<AudioSource>("coin", t);
        sound.winSound = Add<AudioSource>("winSound", t);
        sound.basketDrag = Add<AudioSource>("basketDrag", t);
        sound.PopUpShow = Add<AudioSource>("PopUpShow", t);
        sound.PopUpHide = Add<AudioSource>("PopUpHide", t);
        sound.itemPick = Add<AudioSource>("itemPick", t);

        LevelTransition transition = Add<LevelTransition>("LevelTransition");
        // The Animator sits on the transition's own object, so ShowScene and HideSceneAndLoadNext
        // play their states there.
        transition.anim = transition.gameObject.AddComponent<Animator>();

        BlockClicks block = Add<BlockClicks>("BlockClicks");
        // BlockAll starts hidden, and Host.Blocked reads exactly this flag. While it is inactive
        // clicks and drags pass; once SetBlockAll(true) shows it, every Host click and hold
        // answers "blocked".
        block.BlockAll = Add<Image>("BlockAll", block.transform).gameObject;
        block.BlockAll.SetActive(false);

        Add<AdsManager>("AdsManager");
    }

    static void Home()
    {
        // Every scene builds its own camera, because Host.Hold and the drag scripts convert
        // between screen and world through Camera.main.
        MainCamera();
        MenuManager menu = Canvas();

        HomeScene home = Add<HomeScene>("HomeScene");
        home.menuManager = menu;
        // Find("PopUps") relies on Canvas having just made that child. The rate popup gets its
        // Rate script wired to the same MenuManager before it is hidden.
        home.PopUpRate = Make("PopUpRate", menu.transform.Find("PopUps"));
        Rate rate = home.PopUpRate.AddComponent<Rate>();
        rate.menuManager = menu;
        home.PopUpRate.SetActive(false);

        // SoundOn and SoundOff are placed on the same point, (8,4), and ButtonRate sits just below
        // at (8,3).
        home.SoundOn = Add<Image>("SoundOn", home.transform, 8, 4);
        home.SoundOff = Add<Image>("SoundOff", home.transform, 8, 4);
        home.ButtonRate = Add<Image>("ButtonRate", home.transform, 8, 3).gameObject;
        // The map's ScrollRect also carries ScrollingSoundHandler, and BGMap is made as its child.
        home.scrollRectMap = Add<ScrollRect>("Map", home.transform);
        home.scrollRectMap.gameObject.AddComponent<ScrollingSoundHandler>();
        home.BGMap = Make("BGMap", home.scrollRectMap.transform).transform;
    }

    static void CheckIn()
    {
        GameObject cam = MainCamera();
        // Both mini-game scripts live on the camera, so a Host command such as "click MainCamera
        // METHOD" reaches them through SendMessage.
        MiniGameCheckIn game = cam.AddComponent<MiniGameCheckIn>();
        XRayGame xRay = cam.AddComponent<XRayGame>();

        MenuManager menu = Canvas();
        // The help popup goes under the canvas's PopUps child and starts hidden, like the other
        // popups.
        game.PopUpHelpXrayGame = Add<Image>("PopUpHelpXrayGame", menu.transform.Find("PopUps")).gameObject;
        game.PopUpHelpXrayGame.SetActive(false);
        // TopMovementLimit at y 4.5 and DragItemParent keep no reference here; they exist to be
        // found by name.
        Make("TopMovementLimit", null, 0, 4.5f);
        Make("DragItemParent");
        game.animStewardes1 = Stewardess("Stewardess1");
        game.animStewardes2 = Stewardess("Stewardess2");

        // Eight tutorial start and end pairs are made now but positioned only at the end, after
        // every object they copy from has its place.
        Tutorial1.Tutorial tutorial = Tutorial(8);
        SoundManagerCheckIn sounds = Add<SoundManagerCheckIn>("SoundManagerCheckIn");
        // These sound names repeat names used on the desk (Passport, Stamp, TicketDestination), so
        // a bare name in a Host command may pick either.
        sounds.Passport = Add<AudioSource>("Passport", sounds.transform);
        sounds.Stamp = Add<AudioSource>("Stamp", sounds.transform);
        sounds.TicketDestination = Add<AudioSource>("TicketDestination", sounds.transform);
        sounds.ScanNotification1 = Add<AudioSource>("ScanNotification1", sounds.transform);
        sounds.ScanNotification2 = Add<AudioSource>("ScanNotification2", sounds.transform);
        sounds.ShowXRayGame = Add<AudioSource>("ShowXRayGame", sounds.transform);
        sounds.DragToBasket = Add<AudioSource>("DragToBasket", sounds.transform);

        // The desk: passenger, passport, ticket, balloon and the draggable ticket fields.
        game.animBackground = Add<Animator>("Background");
        // The CanvasGroup on Background gives Host.List an alpha to report for the whole desk.
        game.animBackground.gameObject.AddComponent<CanvasGroup>();
        Transform desk = Make("BGDesk", game.animBackground.transform).transform;

        game.animPassengerHolder = Add<Animator>("PassengerHolder", desk, 0, 2);
        game.CharacterChangerObject = game.animPassengerHolder.gameObject.AddComponent<CharacterChanger>();
        // Three characters, Character0 to Character2, go under the passenger holder, found again
        // by name. ChangeCharacter(n) then shows only the n-th one.
        game.CharacterChangerObject.ListOfCharacters = Enumerable.Range(0, 3).Select(i => Add<Image>("Character" + i, desk.Find("PassengerHolder"), 0, 2).gameObject).ToArray();
        game.LagguageImg1 = Add<Image>("Lagguage", desk, -1, 1);
        game.LagguageSprites = Sprites("Lagguage", 3);
        game.LagguageSpritesXRay = Sprites("LagguageXRay", 3);

        game.animPassport = Add<Animator>("Passport", desk, 2, 0);
        game.animPassport2 = Add<Animator>("Passport2", desk, 2, -1);
        // Stamp and StampTarget are children of Passport2 and sit at its point, (2,-1). Hiding
        // Passport2 next hides them too, but their positions still serve as the stamp's drop point
        // and as a tutorial point.
        game.Stamp = Add<Image>("Stamp", game.animPassport2.transform, 2, -1);
        Transform stampTarget = Make("StampTarget", game.animPassport2.transform, 2, -1).transform;
        game.animPassport2.gameObject.SetActive(false);

        game.animTicket = Add<Animator>("Ticket", desk, -2, 0);
        Transform ticket = game.animTicket.transform;
        // The three ticket fields sit at (-2.5,0.5), (-1.5,0) and (-2.5,-0.5), the same points as
        // their drop targets made below.
        game.TicketDestination = Add<Image>("TicketDestination", ticket, -2.5f, 0.5f);
        game.TicketClass = Add<Image>("TicketClass", ticket, -1.5f, 0);
        game.TicketSeatPosition = Add<Image>("TicketSeatPosition", ticket, -2.5f, -0.5f);

        game.DialogBalloon = Add<CanvasGroup>("DialogBalloon", desk, 3, 3);
        game.BalloonDestination = Add<Image>("BalloonDestination", game.DialogBalloon.transform, 2.5f, 3);
        game.BalloonClass = Add<Image>("BalloonClass", game.DialogBalloon.transform, 3, 3);
        game.BalloonSeatPosition = Add<Image>("BalloonSeatPosition", game.DialogBalloon.transform, 3.5f, 3);
        game.TravelDestinations = Sprites("Destination", 6);
        game.TravelClass = Sprites("Class", 3);
        game.TravelSeat = Sprites("Seat", 2);

        // Each group's drop target is an empty object at its ticket field's point, e.g.
        // DestinationTarget at (-2.5,0.5) over TicketDestination. The type becomes each option's
        // name and animationType with its index appended, so the class group gives AddClass0 to
        // AddClass2.
        TicketButtons(desk, "ButtonsTicketDestination", "TicketDestination", 6, -2.5f, Make("DestinationTarget", ticket, -2.5f, 0.5f).transform);
        TicketButtons(desk, "ButtonsTicketClass", "AddClass", 3, -3.5f, Make("ClassTarget", ticket, -1.5f, 0).transform);
        TicketButtons(desk, "ButtonsTicketSeatPosition", "AddSeatPosition", 2, -4.5f, Make("SeatTarget", ticket, -2.5f, -0.5f).transform);

        // The stamp maker is item 1 and is dropped onto StampTarget. Its own child Animator plays
        // AddStamp, with AnimEnd_StampMaker set at 0.5 in that clip.
        DragItem stampMaker = Add<DragItem>("StampMakerHolder", desk, 5, -3);
        stampMaker.ItemNo = 1;
        stampMaker.animationType = "AddStamp";
        stampMaker.TargetPoint = new[] { stampTarget };
        stampMaker.animator = Add<Animator>("StampMaker", stampMaker.transform, 5, -3);
        stampMaker.animator.SetClipEvent("AddStamp", 0.5f, "AnimEnd_StampMaker");
        stampMaker.animator.gameObject.AddComponent<AnimationEvents_CheckIn>();

        // The X-ray machine slides in from XRayPositions[0] to [1] and is dragged to its place.
        game.XRayPositions = new[] { Make("XRayPosition0", desk, 9, -1).transform, Make("XRayPosition1", desk, 7, -1).transform };
        // The machine starts at XRayPosition0, (9,-1), under a holder at the origin. As item 3 it
        // is dropped onto XRayPlace at (4,1).
        DragItem machine = Add<DragItem>("XRayMachine", Make("XRayMachineHolder", desk).transform, 9, -1);
        machine.ItemNo = 3;
        machine.animationType = "XRay";
        machine.TargetPoint = new[] { Make("XRayPlace", desk, 4, 1).transform };
        game.XRayMachine = machine.transform;

        // Top is the only entry in ShowOnStart. It holds the goal text and the next button, which
        // is nested in an animated holder at (7,-4).
        CanvasGroup top = Add<CanvasGroup>("Top");
        game.ShowOnStart = new[] { top };
        game.txtGoal = Add<Text>("Goal", top.transform, -7, 4.5f);
        game.ButtonNext = Add<Image>("ButtonNext", Add<Animator>("ButtonNextHolder", top.transform, 7, -4).transform, 7, -4).gameObject;

        // The X-ray view: a bag with the items between TL and BR, the removal points around it.
        game.XRayGameCanvas = Add<CanvasGroup>("XRayGame");
        Transform view = Make("XRayView", game.XRayGameCanvas.transform).transform;
        Transform bag = Make("Bag", view).transform;
        Make("DragItemParent2", view);
        Make("TL", bag, -4, 3);
        Make("BR", bag, 4, -3);
        // This second Lagguage sits in the bag; the path "Bag/Lagguage" reaches it rather than the
        // desk one.
        game.LagguageImg2 = Add<Image>("Lagguage", bag);
        xRay.positions = new Transform[6];
        xRay.items = new DragXRayItem[6];
        // Slot i sits at x = -3 + 3 × (i mod 3), with y = 2 for the first three slots and -2 for
        // the rest; slot 4, for example, is at (0,-2). The six items start at the origin, each
        // with an Image.
        for (int i = 0; i < 6; i++)
        {
            xRay.positions[i] = Make("Pos" + i, bag, -3 + 3 * (i % 3), i < 3 ? 2 : -2).transform;
            xRay.items[i] = Make("Item" + i, bag).AddComponent<DragXRayItem>();
            xRay.items[i].gameObject.AddComponent<Image>();
        }
        // Three removal points lie left, right and below the bag: (-7,0), (7,0) and (0,-4.5).
        xRay.removedItemsPositions = new[] { Make("Removed0", view, -7, 0).transform, Make("Removed1", view, 7, 0).transform, Make("Removed2", view, 0, -4.5f).transform };
        xRay.SuspiciousItemsSprites = Sprites("Suspicious", 4);
        xRay.SuspiciousItemsSpritesXRay = Sprites("SuspiciousXRay", 4);
        xRay.ItemsSpritesXRay = Sprites("ItemXRay", 5);

        // Place copies positions once, so these calls must come after the objects above are
        // placed; moving an object later leaves its tutorial point behind. Steps 3 to 5 run from
        // each button group to its ticket field.
        Place(tutorial, 0, game.animPassport.transform, game.animPassport.transform);
        Place(tutorial, 1, stampMaker.transform, stampTarget);
        Place(tutorial, 2, ticket, ticket);
        Place(tutorial, 3, desk.Find("ButtonsTicketSeatPosition"), game.TicketSeatPosition.transform);
        Place(tutorial, 4, desk.Find("ButtonsTicketClass"), game.TicketClass.transform);
        Place(tutorial, 5, desk.Find("ButtonsTicketDestination"), game.TicketDestination.transform);
        Place(tutorial, 6, game.XRayPositions[1], machine.TargetPoint[0]);
    }

    /// <summary>One group of ticket options sharing one drag graphic, tested while dragged.</summary>
    static void TicketButtons(Transform desk, string groupName, string type, int count, float y, Transform target)
    {
        // All options of one group share this single graphics object and its Animator. Its clip
        // events at 0.5 in AddStamp and AddTicketClass both send AnimEnd_StampMaker.
        Transform group = Make(groupName, desk, -5, y).transform;
        GameObject graphics = Make("DragItemGraphics", null);
        Animator anim = graphics.AddComponent<Animator>();
        anim.SetClipEvent("AddStamp", 0.5f, "AnimEnd_StampMaker");
        anim.SetClipEvent("AddTicketClass", 0.5f, "AnimEnd_StampMaker");
        graphics.AddComponent<AnimationEvents_CheckIn>();
        Add<Image>("Image", graphics.transform);
        for (int i = 0; i < count; i++)
        {
            // Options line up from x -7.5 in steps of 1.2 at the group's height, so the six
            // destinations sit at -7.5, -6.3, -5.1, -3.9, -2.7 and -1.5.
            DragItem d = Add<DragItem>(type + i, group, -7.5f + 1.2f * i, y);
            d.ItemNo = 2;
            d.animationType = type + i;
            d.bTestOnlyOnEndDrag = false;
            d.TargetPoint = new[] { target };
            d.animator = anim;
            d.DragItemGraphics = graphics;
        }
        // The shared graphics object is made at the root and moved under the group only after
        // every option exists.
        graphics.transform.SetParent(group);
    }

    static void CabinCleanup()
    {
        GameObject cam = MainCamera();
        MiniGameCabinCleanup game = cam.AddComponent<MiniGameCabinCleanup>();
        Canvas();
        game.animStewardes1 = Stewardess("Stewardess1");
        game.animStewardes2 = Stewardess("Stewardess2");
        Tutorial1.Tutorial tutorial = Tutorial(2);

        // The bar starts hidden until ShowProgressBar resets and shows it. Its Fill image sits at
        // the bar's own point, (0,4.5).
        game.gameProgressBar = Add<GameProgressBar>("ProgressBar", null, 0, 4.5f);
        game.gameProgressBar.imgFill = Add<Image>("Fill", game.gameProgressBar.transform, 0, 4.5f);
        game.gameProgressBar.gameObject.SetActive(false);

        game.animTrashCan = Add<Animator>("TrashCan", null, -6, -3);
        game.animLostFound = Add<Animator>("LostFound", null, 6, -3);
        // Three trash items at x -3, 0 and 3 on y 1 each copy the trash can's position, (-6,-3),
        // as their target. Vector3 is a value, so moving the can later does not move the target.
        game.ItemsToClean1 = new DragToLocation[3];
        for (int i = 0; i < 3; i++)
        {
            game.ItemsToClean1[i] = Add<DragToLocation>("Trash" + i, null, -3 + 3 * i, 1);
            game.ItemsToClean1[i].target = game.animTrashCan.transform.position;
        }
        // Two lost items at x -2 and 2 on y 3 are sent to the lost-and-found at (6,-3) and count
        // in the second group.
        game.ItemsToClean2 = new DragToLocation[2];
        for (int i = 0; i < 2; i++)
        {
            game.ItemsToClean2[i] = Add<DragToLocation>("Lost" + i, null, -2 + 4 * i, 3);
            game.ItemsToClean2[i].target = game.animLostFound.transform.position;
            game.ItemsToClean2[i].bSecondGroup = true;
        }

        game.animToolsHolder = Add<Animator>("ToolsHolder", null, 0, -4);
        // Tool1 keeps the default ToolNo 1 and Tool2 is set to 2. Each tool cleans only the spot
        // array matching its number.
        game.Tool1 = Add<CleaningTool>("Tool1", game.animToolsHolder.transform, -1, -4).gameObject;
        CleaningTool tool2 = Add<CleaningTool>("Tool2", game.animToolsHolder.transform, 1, -4);
        tool2.ToolNo = 2;
        game.Tool2 = tool2.gameObject;
        // Dirt spots take tool 1 and seat spots take tool 2. Each Clean counts itself in Start, so
        // these arrays decide when each cleaning phase ends.
        game.ItemsToClean3 = new[] { Spot("Dirt0", 1, -4, -1), Spot("Dirt1", 1, 4, -1) };
        game.ItemsToClean4 = new[] { Spot("Seat0", 2, -4, 2), Spot("Seat1", 2, 4, 2) };

        game.buttonNext = Add<Image>("ButtonNext", Add<Animator>("ButtonNextHolder", null, 7, -4).transform, 7, -4).gameObject;
        // Only tutorial step 1 is placed, pointing at the tools holder.
        Place(tutorial, 1, game.animToolsHolder.transform, game.animToolsHolder.transform);
    }

    static Clean Spot(string name, int toolNo, float x, float y)
    {
        // The spot's Image starts with the dirty sprite. CleanSpot later swaps in CleanImg, so the
        // sprite that List reports changes once the spot is cleaned.
        Clean spot = Add<Clean>(name, null, x, y);
        spot.ToolNo = toolNo;
        spot.gameObject.AddComponent<Image>().sprite = new Sprite(name + "Dirty", 100, 100);
        spot.CleanImg = new Sprite(name + "Clean", 100, 100);
        return spot;
    }

    /// <summary>The camera, 10 units in front of the scene; the mini-games put their script on it.</summary>
    static GameObject MainCamera()
    {
        GameObject cam = Add<Camera>("MainCamera").gameObject;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    /// <summary>The scene's canvas, with its message and win popups hidden.</summary>
    static MenuManager Canvas()
    {
        // The MenuManager sits on the object named Canvas, next to an Animator. Home and CheckIn
        // look up its PopUps child by name after this returns.
        MenuManager menu = Add<MenuManager>("Canvas");
        menu.gameObject.AddComponent<Animator>();
        Transform popUps = Make("PopUps", menu.transform).transform;
        menu.PopUpMessage = Make("PopUpMessage", popUps);
        menu.txtMessageTitle = Add<Text>("Title", menu.PopUpMessage.transform);
        menu.txtMessage = Add<Text>("Message", menu.PopUpMessage.transform);
        menu.PopUpMessage.SetActive(false);
        menu.PopUpWin = Make("PopUpWin", popUps);
        menu.txtWin = Add<Text>("Text", menu.PopUpWin.transform);
        menu.PopUpWin.SetActive(false);
        return menu;
    }

    /// <summary>The intro's stewardess: the holder's animator shows her, the child's poses her.</summary>
    static Animator Stewardess(string name)
    {
        return Add<Animator>("Character", Add<Animator>(name, null, -6, 0).transform, -6, 0);
    }

    static Tutorial1.Tutorial Tutorial(int count)
    {
        // The hand starts hidden. The count sets how many start and end points are made, all at
        // the origin until Place moves them.
        Tutorial1.Tutorial tutorial = Add<Tutorial1.Tutorial>("Tutorial");
        tutorial.Hand = Add<Image>("Hand", tutorial.transform).gameObject;
        tutorial.Hand.SetActive(false);
        tutorial.tutStartPos = Enumerable.Range(0, count).Select(i => Make("TutStart" + i, tutorial.transform).transform).ToArray();
        tutorial.tutEndPos = Enumerable.Range(0, count).Select(i => Make("TutEnd" + i, tutorial.transform).transform).ToArray();
        return tutorial;
    }

    static void Place(Tutorial1.Tutorial tutorial, int n, Transform from, Transform to)
    {
        tutorial.tutStartPos[n].position = from.position;
        tutorial.tutEndPos[n].position = to.position;
    }

    /// <summary>
    /// Makes count sprites from the prefix and an index, e.g. Destination0 to Destination5, each
    /// 100 by 100.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite(prefix + i, 100, 100)).ToArray();
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name);
        // The parent is set first and the position second, so the position is set in world space
        // and x and y stay world coordinates for children too.
        o.transform.SetParent(parent);
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// The new() constraint admits any component with a public parameterless constructor. Each call
    /// makes a fresh GameObject.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }
}
