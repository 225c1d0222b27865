/*
 * A cleaning tool that follows the pointer while dragged. On each frame of the drag it cleans any
 * uncleaned spot of its own tool number whose centre lies within testDistance in the plane, and
 * when released it slides back to where it started. Only the tool whose number equals the shared
 * OneToolEnabledNo can start a drag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Cabin cleanup tool: while dragged it cleans every spot of its number that it passes over;
/// released, it slides back.
/// </summary>
public class CleaningTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Starts at 0, which matches neither tool. Clean sets it to 2 once every tool-1 spot is
    /// cleaned.
    /// </summary>
    public static int OneToolEnabledNo = 0;
    public static int activeToolNo = 1;

    public int ToolNo = 1;
    public float testDistance = 1f;

    Vector3 StartPosition;
    Vector3 diffPos;
    bool bDrag;
    bool bMovingBack;

    void Start()
    {
        StartPosition = transform.position;
    }

    void Update()
    {
        if (bDrag)
        {
            Vector3 nPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + diffPos;
            // Eases toward the pointer plus the grab offset at a rate of 10 × deltaTime per frame,
            // keeping the tool's own z.
            transform.position = Vector3.Lerp(transform.position, new Vector3(nPos.x, nPos.y, transform.position.z), 10 * Time.deltaTime);

            Clean[] spots = ToolNo == 1 ? MiniGameCabinCleanup.Instance.ItemsToClean3 : MiniGameCabinCleanup.Instance.ItemsToClean4;
            foreach (Clean spot in spots)
            {
                if (!spot.bCleaned && Vector2.Distance(transform.position, spot.transform.position) < testDistance)
                    spot.CleanSpot();
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ToolNo != OneToolEnabledNo || bMovingBack) return;

        bDrag = true;
        diffPos = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        diffPos = new Vector3(diffPos.x, diffPos.y, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!bDrag) return;
        bDrag = false;
        StartCoroutine("MoveBack");
    }

    IEnumerator MoveBack()
    {
        bMovingBack = true;
        float pom = 0;
        Vector3 positionS = transform.position;
        while (pom < 1)
        {
            // pom grows by 3 × deltaTime, so the return takes about a third of a second, and no
            // drag can start meanwhile.
            pom += Time.deltaTime * 3;
            transform.position = Vector3.Lerp(positionS, StartPosition, pom);
            yield return new WaitForEndOfFrame();
        }
        bMovingBack = false;
    }
}
