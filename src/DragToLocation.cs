/*
 * An item that eases toward the pointer while dragged and on release either slides onto its
 * target, counting itself done, or slides back to its start. Each item adds itself in Start to one
 * of two shared totals, chosen by bSecondGroup. SnapToTarget takes it off that total before
 * updating MiniGameCabinCleanup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Cabin cleanup, phase 1: an item dragged to its target (trash can or lost-and-found). Dropped
/// near the target it is disposed of; dropped elsewhere it slides back.
/// </summary>
public class DragToLocation : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static int ToClean = 0;
    public static int ToClean_L2 = 0;
    /// <summary>
    /// Shared by every item: while it is false, no item can start a drag.
    /// </summary>
    public static bool bEnableDrag = true;

    public bool bSecondGroup;
    public Vector3 target;
    public bool bDisposed;
    public float testDistance = 1.5f;

    Vector3 StartPosition;
    Vector3 diffPos;
    bool bDrag;
    bool bMovingBack;

    void Start()
    {
        StartPosition = transform.position;
        if (bSecondGroup) ToClean_L2++;
        else ToClean++;
    }

    void Update()
    {
        if (bDrag)
        {
            Vector3 nPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + diffPos;
            // diffPos keeps the grab offset, so the item does not jump to sit centred under the
            // pointer.
            transform.position = Vector3.Lerp(transform.position, new Vector3(nPos.x, nPos.y, transform.position.z), 10 * Time.deltaTime);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!bEnableDrag || bDisposed || bMovingBack) return;

        bDrag = true;
        diffPos = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        diffPos = new Vector3(diffPos.x, diffPos.y, 0);
        if (SoundManager.Instance != null) SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.itemPick);
    }

    public void OnDrag(PointerEventData eventData)
    {

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!bDrag) return;
        bDrag = false;

        // Only x and y count. Dropped 1.2 units from its target the item snaps; dropped 1.5 units
        // or more away it returns.
        if (Vector2.Distance(transform.position, target) < testDistance)
            StartCoroutine("SnapToTarget");
        else
            StartCoroutine("MoveBack");
    }

    IEnumerator SnapToTarget()
    {
        bDisposed = true;
        // The count drops as the snap starts, before the slide, so the finish check after the
        // slide already sees this item as done.
        if (bSecondGroup) ToClean_L2--;
        else ToClean--;

        float pom = 0;
        Vector3 sPos = transform.position;
        while (pom < 1)
        {
            // At 5 × deltaTime per frame the slide takes about 0.2 s.
            pom += Time.deltaTime * 5;
            transform.position = Vector3.Lerp(sPos, target, pom);
            yield return new WaitForEndOfFrame();
        }

        MiniGameCabinCleanup.Instance.ChangeProgressBar();
        MiniGameCabinCleanup.Instance.CollectingItemsFinished();
        // In the bin: hiding it also ends this coroutine.
        gameObject.SetActive(false);
    }

    IEnumerator MoveBack()
    {
        bMovingBack = true;
        float pom = 0;
        Vector3 positionS = transform.position;
        while (pom < 1)
        {
            pom += Time.deltaTime * 3;
            transform.position = Vector3.Lerp(positionS, StartPosition, pom);
            yield return new WaitForEndOfFrame();
        }
        bMovingBack = false;
    }
}
