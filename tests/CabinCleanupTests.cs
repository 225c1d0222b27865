/*
 * Plays the cabin cleanup mini game through the host's text commands: the game is started, items
 * are dragged onto targets, time is advanced with waits, and the progress bar, hint hand, sprites
 * and static counters are checked between steps. A second visit from the home scene checks that
 * the static counters on DragToLocation, Clean and CleaningTool start over.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CabinCleanupTests : GameTest
{
    static void StartCleanup()
    {
        Host.Start("MiniGameCabinCleanup");
        Run("wait 8.6");
    }

    static float Bar { get { return Get<Image>("Fill").fillAmount; } }

    [Fact]
    public void CabinIsCleanedThroughItsFourPhases()
    {
        StartCleanup();
        Assert.True(Find("ProgressBar").activeSelf);
        Assert.Equal(0, Bar);
        // Trash0 dropped on LostFound is not counted, so the bar stays at 0.
        Run("drag Trash0 LostFound", "wait 0.5");
        Assert.Equal(0, Bar);
        Run("drag Trash0 TrashCan", "drag Lost0 LostFound", "drag Trash1 TrashCan", "drag Lost1 LostFound", "wait 0.3");
        // Four of the five first-phase items (Trash0 to Trash2, Lost0 and Lost1) are placed, so
        // the bar reads 4 / 5 = 0.8.
        Assert.Equal(0.8f, Bar, 4);
        Run("drag Trash2 TrashCan", "wait 2.5");

        Assert.True(Find("Tool1").activeSelf);
        Assert.Null(Find("TrashCan"));
        Assert.Equal(0, Bar);
        AssertHint(1);
        Assert.Equal(Find("Dirt1").transform.position, Tutorial1.Tutorial.Instance.tutEndPos[1].position);
        Run("drag Tool1 Dirt1", "wait 0.5");
        Assert.False(Tutorial1.Tutorial.Instance.Hand.activeSelf);
        Run("drag Tool1 Dirt0", "wait 2");
        Assert.Equal("Dirt0Clean", Get<Image>("Dirt0").sprite.name);
        Assert.Equal(0.5f, Bar, 4);

        Assert.False(Find("Tool1").activeSelf);
        Run("drag Tool2 Seat0", "wait 0.5", "drag Tool2 Seat1", "wait 3.5");
        Assert.Equal("Seat1Clean", Get<Image>("Seat1").sprite.name);
        Assert.False(Find("ProgressBar").activeSelf);
        Assert.True(Find("ButtonNext").activeSelf);

        Run("click MainCamera ButtonNextClicked", "wait 1.1");
        Assert.Contains("AdsManager: interstitial asked for", Output);
        Assert.NotNull(Find("HomeScene"));

        // A second visit counts its items afresh.
        Run("click HomeScene btnPlayClicked 3", "wait 1.1");
        // These counts match the first phase: three Trash items in ToClean and two Lost items in
        // ToClean_L2, with tool 1 active again.
        Assert.Equal(3, DragToLocation.ToClean);
        Assert.Equal(2, DragToLocation.ToClean_L2);
        Assert.Equal(2, Clean.CleanAndFixItemsCount1);
        Assert.Equal(1, CleaningTool.activeToolNo);
        Run("wait 2", "click MainCamera ButtonHomeClicked", "wait 1.1");
        Assert.NotNull(Find("HomeScene"));
    }

    [Fact]
    public void HintsAlternateBetweenTheGroupsUntilOneIsEmpty()
    {
        StartCleanup();
        // The hint starts at Lost0 and then alternates with the Trash items; once Lost1 is placed
        // no Lost item is left, so the hint stays with Trash2.
        AssertHintFrom("Lost0");
        Run("drag Lost0 LostFound", "wait 0.3");
        AssertHintFrom("Trash0");
        Run("drag Trash0 TrashCan", "wait 0.3");
        AssertHintFrom("Lost1");
        Run("drag Lost1 LostFound", "wait 0.3");
        AssertHintFrom("Trash1");
        Run("drag Trash1 TrashCan", "wait 0.3");
        AssertHintFrom("Trash2");
    }

    static void AssertHintFrom(string item)
    {
        Assert.Equal(Find(item).transform.position, Tutorial1.Tutorial.Instance.tutStartPos[0].position);
        AssertHint(0);
    }

    [Fact]
    public void CleaningFinishedMovesOnOnlyAfterEachTool()
    {
        StartCleanup();
        MiniGameCabinCleanup game = MiniGameCabinCleanup.Instance;
        // With activeToolNo still 1, GamePhase stays 1; once activeToolNo is 2, the call moves the
        // tool to 3 and the phase to 2, and the next call reaches phase 3 and hides the bar.
        game.CleaningFinished();
        Assert.Equal(1, game.GamePhase);

        CleaningTool.activeToolNo = 2;
        game.CleaningFinished();
        Assert.Equal(3, CleaningTool.activeToolNo);
        Assert.Equal(2, game.GamePhase);
        game.CleaningFinished();
        Assert.Equal(3, game.GamePhase);
        Assert.False(Find("ProgressBar").activeSelf);
    }
}
