/*
 * Drives the check-in mini game through host commands: a passport is opened and stamped, the
 * ticket is filled by dragging seat, class and destination options onto their targets, and
 * suspicious items are taken out of the bag at the X-ray machine. The helpers chain these steps so
 * that one ServePassenger call checks in one passenger. Option names are built from the static
 * travelSeat, travelClass and travelDestination values that the game picks. Further tests cover
 * the hints, pausing by the help popup, the sound setting and cancelling a held drag when focus
 * returns.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CheckInTests : GameTest
{
    GameObject HelpPopUp { get { return Find("Canvas/PopUps/PopUpHelpXrayGame"); } }

    /// <summary>From the intro to the first passenger's passport.</summary>
    static void StartCheckIn()
    {
        Host.Start("MiniGameCheckIn");
        Run("wait 13.2");
    }

    /// <summary>Passport, stamp and the ticket opened.</summary>
    static void StampAndOpenTicket()
    {
        Run("click MainCamera PassportClicked", "wait 2.5", "drag StampMakerHolder StampTarget", "wait 5", "click MainCamera ShowEmptyTicket", "wait 1.5");
    }

    static void FillTicket()
    {
        // Each name is built just before its own drag, which matters because a correct drop can
        // clear the value: a placed destination leaves travelDestination at -1.
        Run("drag AddSeatPosition" + MiniGameCheckIn.travelSeat + " SeatTarget", "wait 1");
        Run("drag AddClass" + MiniGameCheckIn.travelClass + " ClassTarget", "wait 1");
        Run("drag TicketDestination" + MiniGameCheckIn.travelDestination + " DestinationTarget", "wait 6");
    }

    static void ServePassenger()
    {
        StampAndOpenTicket();
        FillTicket();
        // Once the machine is in place, Item0 to Item2 are dropped into Removed0 to Removed2, one
        // slot each.
        Run("drag XRayMachine XRayPlace", "wait 4", "drag Item0 Removed0", "drag Item1 Removed1", "drag Item2 Removed2", "wait 9");
    }

    [Fact]
    public void OnePassengerIsCheckedIn()
    {
        StartCheckIn();
        // Remembers which character is active so that its hiding after check-in can be checked.
        GameObject passenger = System.Array.Find(Get<CharacterChanger>("PassengerHolder").ListOfCharacters, c => c.activeSelf);
        Assert.True(Find("Passport").activeSelf);

        Run("click MainCamera PassportClicked", "wait 2.5", "drag StampMakerHolder StampTarget", "wait 1");
        Assert.True(Find("Stamp").activeSelf);
        Run("wait 4");
        Assert.False(Find("Passport2").activeSelf);
        Assert.Equal(1, Get<CanvasGroup>("DialogBalloon").alpha);
        Assert.Equal("Seat" + MiniGameCheckIn.travelSeat, Get<Image>("BalloonSeatPosition").sprite.name);

        // A wrong seat slides back to its place and fills nothing, also when tested on release.
        Run("click MainCamera ShowEmptyTicket", "wait 1.5");
        // Seats are 0 and 1, so 1 - travelSeat is the other seat: travelSeat 0 gives 1.
        int wrong = 1 - MiniGameCheckIn.travelSeat;
        Vector3 home = Find("AddSeatPosition" + wrong).transform.position;
        // Both seat options are set to test only on release, so the wrong drop is judged when it
        // ends.
        for (int i = 0; i < 2; i++) Get<DragItem>("AddSeatPosition" + i).bTestOnlyOnEndDrag = true;
        Run("drag AddSeatPosition" + wrong + " SeatTarget", "wait 1");
        Assert.Equal(home, Find("AddSeatPosition" + wrong).transform.position);
        Assert.False(Find("TicketSeatPosition").activeSelf);

        // The asked destination dropped while a wrong one still slides back is taken.
        int destination = MiniGameCheckIn.travelDestination;
        // Destinations run 0 to 5, and 5 - d never equals a whole d; for example, d = 2 gives 3.
        // Both drops run before any wait, so the right one lands while the wrong one is still
        // moving back.
        Run("drag TicketDestination" + (5 - destination) + " DestinationTarget", "drag TicketDestination" + destination + " DestinationTarget", "wait 1");
        Assert.True(Find("Ticket/TicketDestination").activeSelf);

        Run("drag AddSeatPosition" + MiniGameCheckIn.travelSeat + " SeatTarget", "wait 1", "drag AddClass" + MiniGameCheckIn.travelClass + " ClassTarget", "wait 6");
        // The X-ray machine's start point is checked before it is dragged into place.
        Assert.Equal(new Vector3(7, -1, 0), Find("XRayMachine").transform.position);
        Run("drag XRayMachine XRayPlace", "wait 4");
        // Background is hidden during the X-ray step and shown again once the step ends.
        Assert.False(Find("Background").activeSelf);

        // A harmless item dragged out of the bag is sent back.
        Vector3 harmless = Find("Item3").transform.position;
        Run("drag Item3 Removed0", "wait 1");
        Assert.Equal(harmless, Find("Item3").transform.position);

        Run("drag Item0 Removed0", "drag Item1 Removed1", "drag Item2 Removed2", "wait 9");
        Assert.True(Find("Background").activeSelf);
        // Goal counts passengers against three, so one check-in reads 1/3.
        Assert.Equal("1/3", Get<Text>("Goal").text);
        Assert.False(passenger.activeSelf);
    }

    [Fact]
    public void ThreePassengersThenNextGoesHomeWithAnInterstitial()
    {
        StartCheckIn();
        ServePassenger();
        ServePassenger();
        // ButtonNext stays hidden until the third passenger is done.
        Assert.False(Find("ButtonNext").activeSelf);
        ServePassenger();
        Assert.Equal("3/3", Get<Text>("Goal").text);
        Assert.True(Find("ButtonNext").activeSelf);
        Assert.Equal("Change", Get<Animator>("ButtonNextHolder").state);

        Run("click MainCamera ButtonNextClicked", "wait 1.1");
        Assert.Contains("AdsManager: interstitial asked for", Output);
        Assert.NotNull(Find("HomeScene"));
    }

    [Fact]
    public void HomeLeavesTheGameMidwayWithoutAnAd()
    {
        StartCheckIn();
        Run("click MainCamera ButtonHomeClicked", "wait 1.1");
        Assert.NotNull(Find("HomeScene"));
        // Leaving by the home button prints nothing containing interstitial, unlike the Next
        // button path.
        Assert.DoesNotContain("interstitial", Output);
    }

    [Fact]
    public void XRayHelpPausesTheGameUntilClosedAndTheRoundEndClosesIt()
    {
        StartCheckIn();
        Run("click MainCamera ButtonShowHelp_XrayGame");
        // Before the X-ray step, the help button opens nothing.
        Assert.False(HelpPopUp.activeSelf);

        StampAndOpenTicket();
        FillTicket();
        Run("drag XRayMachine XRayPlace", "wait 4", "click MainCamera ButtonShowHelp_XrayGame");
        Assert.True(HelpPopUp.activeSelf);
        // Animator speed 0 shows the game paused while the popup is open.
        Assert.Equal(0, Get<Animator>("PassengerHolder").speed);

        // The item's snap is a pause-aware wait: it holds until the popup is closed.
        Run("wait 1", "drag Item0 Removed0", "wait 2");
        Assert.Equal(0, Find("Removed0").transform.childCount);
        Run("click Canvas ClosePopUpMenu Canvas/PopUps/PopUpHelpXrayGame", "wait 1");
        Assert.Equal(1, Get<Animator>("PassengerHolder").speed);
        Assert.Equal(1, Find("Removed0").transform.childCount);

        // Item0 is already out, so two RemovedSuspiciousItem events complete the three items; the
        // round end hides the popup just opened and leaves the game unpaused.
        Run("click MainCamera ButtonShowHelp_XrayGame", "event MainCamera RemovedSuspiciousItem", "event MainCamera RemovedSuspiciousItem", "wait 0.6");
        Assert.False(HelpPopUp.activeSelf);
        Assert.False(GlobalVariables.IsGamePaused());
    }

    [Fact]
    public void EachStepShowsItsHintAndTheTutorialIsSavedAsDone()
    {
        StartCheckIn();
        // Hints follow the steps: 0 the passport, 1 the stamp, 2 the ticket, from 3 the ticket
        // fields, 6 the X-ray machine and 7 the first item.
        AssertHint(0);
        Run("click MainCamera PassportClicked");
        Assert.False(Tutorial1.Tutorial.Instance.Hand.activeSelf);
        Run("wait 2.5");
        AssertHint(1);
        Run("drag StampMakerHolder StampTarget", "wait 5");
        AssertHint(2);
        Run("click MainCamera ShowEmptyTicket", "wait 1.5");
        AssertHint(3);
        FillTicket();
        AssertHint(6);
        Run("drag XRayMachine XRayPlace", "wait 4");
        AssertHint(7);
        // The last hint starts at Item0 itself.
        Assert.Equal(Find("Item0").transform.position, Tutorial1.Tutorial.Instance.tutStartPos[7].position);

        Run("drag Item0 Removed0", "wait 1");
        Assert.False(Tutorial1.Tutorial.Instance.Hand.activeSelf);
        // Removing the first item ends the tutorial and stores it both in GameData and under
        // TutMGCheckIn.
        Assert.Equal(1, GameData.bTutorialMGCheckIn);
        Assert.Equal(1, PlayerPrefs.GetInt("TutMGCheckIn"));
    }

    [Fact]
    public void TicketHintsGoSeatClassDestinationAndTheLastFieldBringsTheXRayMachine()
    {
        StartCheckIn();
        StampAndOpenTicket();
        Run("drag TicketDestination" + MiniGameCheckIn.travelDestination + " DestinationTarget", "wait 1.5");
        // A correct destination drop clears travelDestination to -1.
        Assert.Equal(-1, MiniGameCheckIn.travelDestination);
        Assert.True(Find("Ticket/TicketDestination").activeSelf);
        // Hint 3 stays because the seat, first in hint order, is still empty.
        AssertHint(3);
        Run("drag AddSeatPosition" + MiniGameCheckIn.travelSeat + " SeatTarget", "wait 1.5");
        AssertHint(4);
        // OneItemEnabledNo goes to 2 after the seat and to 3 after the class.
        Assert.Equal(2, DragItem.OneItemEnabledNo);
        Run("drag AddClass" + MiniGameCheckIn.travelClass + " ClassTarget", "wait 5");
        Assert.Equal(3, DragItem.OneItemEnabledNo);
        Assert.True(Find("XRayMachineHolder").activeSelf);
    }

    [Fact]
    public void TheRightOptionLocksTheOthersOfItsGroup()
    {
        StartCheckIn();
        StampAndOpenTicket();
        int destination = MiniGameCheckIn.travelDestination;
        Run("drag TicketDestination" + destination + " DestinationTarget");
        // The right drop sets bIskoriscen on all six destinations at once, before any wait.
        for (int i = 0; i < 6; i++) Assert.True(Get<DragItem>("TicketDestination" + i).bIskoriscen);

        Run("wait 1.5");
        // (d + 1) % 6 picks another destination, wrapping 5 to 0; the drop slides back because the
        // group is locked.
        int other = (destination + 1) % 6;
        Vector3 home = Find("TicketDestination" + other).transform.position;
        Run("drag TicketDestination" + other + " DestinationTarget");
        Assert.Equal(home, Find("TicketDestination" + other).transform.position);
    }

    [Fact]
    public void SuspiciousItemsShowTheirLookOutsideTheBagAndTakeOnlyAFreeSlotInReach()
    {
        StartCheckIn();
        StampAndOpenTicket();
        FillTicket();
        Run("drag XRayMachine XRayPlace", "wait 4", "drag Item0 Removed0", "wait 1");
        Assert.Equal(Find("Removed0").transform, Find("Item0").transform.parent);
        // Outside the bag, the sprite name starts with Suspicious and has no XRay; items still in
        // the bag keep the SuspiciousXRay sprite.
        Assert.StartsWith("Suspicious", Get<Image>("Item0").sprite.name);
        Assert.DoesNotContain("XRay", Get<Image>("Item0").sprite.name);

        // Removed0 is taken and the other slots are out of reach: the item goes back to the bag.
        Vector3 start = Find("Item1").transform.position;
        Run("drag Item1 Removed0", "wait 1");
        Assert.Equal(start, Find("Item1").transform.position);
        Assert.Equal("Bag", Find("Item1").transform.parent.name);
        Assert.StartsWith("SuspiciousXRay", Get<Image>("Item1").sprite.name);
    }

    [Fact]
    public void CheckInSoundsFollowTheSavedSetting()
    {
        // A saved SoundOn of 0 mutes the game's sounds; with no saved value, sound is on and 1 is
        // written back.
        PlayerPrefs.SetInt("SoundOn", 0);
        Host.Start("MiniGameCheckIn");
        Assert.True(Get<AudioSource>("DragToBasket").mute);

        PlayerPrefs.DeleteAll();
        Host.Start("MiniGameCheckIn");
        Assert.False(Get<AudioSource>("DragToBasket").mute);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
    }

    [Fact]
    public void ADragStillHeldWhenFocusComesBackIsCancelled()
    {
        StartCheckIn();
        StampAndOpenTicket();
        FillTicket();
        HoldThenRefocus("XRayMachine", "Goal");
        // bDrag is cleared, so the later release has no effect.
        Assert.False(Get<DragItem>("XRayMachine").bDrag);

        Run("drag XRayMachine XRayPlace", "wait 4");
        // Item0 held over Item5 is back in the Bag after refocus.
        HoldThenRefocus("Item0", "Item5");
        Assert.Equal("Bag", Find("Item0").transform.parent.name);
    }

    /// <summary>Holds the item over another, loses and regains focus: the item must be back, and the release changes nothing.</summary>
    static void HoldThenRefocus(string item, string over)
    {
        Transform t = Find(item).transform;
        Vector3 start = t.position;
        // hold moves the item without releasing it; the release comes later as its own command.
        Run("hold " + item + " " + over);
        Assert.NotEqual(start, t.position);
        Run("focus lost", "focus back", "wait 1");
        Assert.Equal(start, t.position);
        Run("release");
        Assert.Equal(start, t.position);
    }
}
