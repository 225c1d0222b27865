using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cabin cleanup, phases 2 and 3: a spot that tool ToolNo cleans once.
/// </summary>
public class Clean : MonoBehaviour
{
    public static int CleanAndFixItemsCount1 = 0;
    public static int CleanAndFixItemsCount2 = 0;

    public int ToolNo = 1;
    public Sprite CleanImg;
    public bool bCleaned;

    void Start()
    {
        if (ToolNo == 1) CleanAndFixItemsCount1++;
        else CleanAndFixItemsCount2++;
    }

    public void CleanSpot()
    {
        if (bCleaned) return;
        bCleaned = true;
        GetComponent<Image>().sprite = CleanImg;

        if (ToolNo == 1) CleanAndFixItemsCount1--;
        else CleanAndFixItemsCount2--;
        MiniGameCabinCleanup.Instance.ChangeProgressBar();

        if (ToolNo == 1 && CleanAndFixItemsCount1 == 0)
        {
            // The first tool is done: the second one may be dragged now.
            CleaningTool.activeToolNo = 2;
            CleaningTool.OneToolEnabledNo = 2;
            MiniGameCabinCleanup.Instance.CleaningFinished();
        }
        else if (ToolNo == 2 && CleanAndFixItemsCount2 == 0)
        {
            MiniGameCabinCleanup.Instance.CleaningFinished();
        }
    }
}
