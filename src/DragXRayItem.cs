/*
 * A draggable UI image that starts with an X-ray sprite and can be dropped into free target slots.
 * Init must run before any drag, because it sets the image, the TL/BR movement rectangle and the
 * home position. While a drag is active, Update follows the pointer and TestTarget polls every 0.2
 * s. When TestTarget finds a free slot within range, SnapToTarget moves the item into it and
 * notifies the main camera. Releasing the item, leaving the rectangle with a non-suspicious item,
 * or regaining app focus mid-drag all start MoveBack. The static bEnableDrag gates dragging for
 * every instance at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragXRayItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static int ToClean = 0;
    /// <summary>
    /// Shared by all instances: while false, OnBeginDrag, the drag step in Update and TestTarget do
    /// nothing.
    /// </summary>
    public static bool bEnableDrag = true;

    Vector3 StartPosition;
    bool bDrag;
    float x, y;
    bool bMovingBack = false;
    Transform TestPoint;
    /// <summary>
    /// A slot counts as free only while it has no children, and SnapToTarget parents the item to
    /// it, so each slot ends up holding one item.
    /// </summary>
    public Transform[] TargetPoints;
    int targetPointIndex = -1;
    Transform ParentOld;
    Transform DragItemParent;
    public Sprite XRayImg, NormalImg;
    /// <summary>
    /// Init sets bSuspicious when a normal sprite is supplied. bDisposed turns true once snapping
    /// starts and then blocks further drags and target tests.
    /// </summary>
    public bool bSuspicious, bDisposed;
    Image img;

    Vector3 diffPos = new Vector3(0, 0, 0);
    /// <summary>
    /// Snap radius in world units, compared against a 2D distance.
    /// </summary>
    float testDistance = 2f;

    Vector3 TopLeftLimit;
    /// <summary>
    /// Zero doubles as the marker for limits not yet read, so Init looks up TL/BR only on its first
    /// call.
    /// </summary>
    Vector3 BottomRIghtLimit = Vector3.zero;
    Transform TestTopMovementLimit;
    Transform TopMovementLimit;
    bool bXRayImg = true;
    public void Awake()
    {
        // Keeps the original parent and the drag layer found under the grandparent, so the item
        // can be moved between them later.
        ParentOld = transform.parent;
		DragItemParent = transform.parent.parent.Find("DragItemParent2");
        TestPoint = transform;
    }
    public void Init(Sprite xRayImg, Sprite noramlImg)
    {
        if (BottomRIghtLimit == Vector3.zero)
        {
            TopLeftLimit = transform.parent.Find("TL").position;
            BottomRIghtLimit = transform.parent.Find("BR").position;
        }
        bDisposed = false;
        bMovingBack = false;
        img = transform.GetComponent<Image>();
        // A null normal sprite means an ordinary item. Both branches show the X-ray sprite and
        // size the RectTransform to it, e.g. a 120x80 sprite gives sizeDelta (120,80).
        if (noramlImg == null)
        {
            NormalImg = null;
            bSuspicious = false;
            img.sprite = xRayImg;
            img.GetComponent<RectTransform>().sizeDelta = new Vector2(xRayImg.rect.width, xRayImg.rect.height);
        }
        else
        { 
            NormalImg = noramlImg;
            bSuspicious = true;
            img.sprite = xRayImg;
            img.GetComponent<RectTransform>().sizeDelta = new Vector2(xRayImg.rect.width, xRayImg.rect.height);
        }
        XRayImg = xRayImg;
        // Returns the item to its original parent after an earlier snap, then records its current
        // world position as the home that MoveBack returns to.
        transform.SetParent(ParentOld);
        StartPosition = transform.position;
        bXRayImg = true;
    }
    IEnumerator SnapToTarget(Transform target)
    {
        // Stops dragging and polling first, so Update no longer moves the item and no second snap
        // can start.
        bDrag = false;
        CancelInvoke("TestTarget"); // for sure
        yield return new WaitForEndOfFrame();
        bDisposed = true;

        float pom = 0f;
        Vector3 sPos = transform.position;
        while (pom < 1f)
        {
			// Progress advances only while the game is unpaused; with a 0.02 s fixed step it takes
			// 25 steps (0.5 s) to reach 1. Rotation eases toward identity at the same time.
			if (!GlobalVariables.bPauseGame) pom += Time.fixedDeltaTime * 2f;

            transform.position = Vector3.Lerp(sPos, target.position, pom);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.identity, pom);
            
            yield return new WaitForFixedUpdate();
        }
        // Parenting fills the slot, so later TestTarget calls on other items skip it.
        transform.SetParent(target);
        Camera.main.SendMessage("RemovedSuspiciousItem", SendMessageOptions.DontRequireReceiver);
        if (SoundManager.Instance != null)  SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.DragToBasket);
    }
    void TestTarget()
    {
        // Chooses the nearest free slot closer than testDistance; 1000 only serves as the starting
        // "best" value. For example, free slots at 1.5 and 0.8 pick the 0.8 one, while a slot at
        // 2.5 is never chosen.
        if (bDisposed || !bEnableDrag || TargetPoints == null) return;
        int winnerPoint = -1;
        float distance = 1000f;
        float testDist = 0f;
        for (int i = 0; i < TargetPoints.Length; i++)
        {
            if (TargetPoints[i].childCount == 0)
            {
                // Vector2.Distance ignores z.
                testDist = Vector2.Distance(TestPoint.position, TargetPoints[i].position);
                if (testDist < testDistance && testDist < distance)
                {
                    winnerPoint = i; distance = testDist;
                }
            }
        }
        targetPointIndex = winnerPoint;
        if (targetPointIndex > -1)
        {
            StartCoroutine("SnapToTarget", TargetPoints[targetPointIndex]);
        }
    }
    #region DragHandlers
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (bEnableDrag == false) return;

        // A new drag starts only when the item is idle: not dragging, not snapped and not
        // returning.
        if (!bDrag && !bDisposed && !bMovingBack)
        {
            if (TopMovementLimit == null) TopMovementLimit = GameObject.Find("TopMovementLimit").transform;
            if (TestTopMovementLimit == null && transform.Find("TestTopMovementLimit") != null)
            {
                TestTopMovementLimit = transform.Find("TestTopMovementLimit");
                // Places the child marker at (0, height) in local space, e.g. sizeDelta (120,80)
                // gives (0,80), so it marks the item's top edge relative to its pivot.
                TestTopMovementLimit.localPosition = transform.GetComponent<RectTransform>().sizeDelta;
                TestTopMovementLimit.localPosition = new Vector2(0, TestTopMovementLimit.localPosition.y);
            }
            if (TestTopMovementLimit == null)
            {
                // Falling back to the item itself makes the top offset in Update zero.
                TestTopMovementLimit = transform;
            }
            bDrag = true;
            diffPos = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            diffPos = new Vector3(diffPos.x, diffPos.y, 0f);
            // Polls for targets immediately and then every 0.2 s until cancelled.
            InvokeRepeating("TestTarget", 0f, 0.2f);
			transform.SetParent(DragItemParent);
            if (SoundManager.Instance != null) SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.ScanNotification1);
        }
    }
    void Update()
    {
        if (bDrag && bEnableDrag)
        {
            x = Input.mousePosition.x;
            y = Input.mousePosition.y;

            // z = 100 is the distance from the camera used to convert the pointer to world space.
            Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 100));
            if (TestTopMovementLimit != null && TopMovementLimit != null)
            {
                // Clamps so the top marker never rises above TopMovementLimit. Example: limit 5,
                // dif 1, pointer y 4.5 gives 5.5 > 5, so target y becomes 4.
                float dif = TestTopMovementLimit.position.y - transform.position.y;
                if (target.y + dif > TopMovementLimit.position.y)
                {
                    target = new Vector3(target.x, TopMovementLimit.position.y - dif, target.z);
                }
            }
            // Moves a 10·deltaTime fraction of the remaining distance each frame, so the item
            // trails the pointer smoothly.
            transform.position = Vector3.Lerp(transform.position, target, 10f * Time.deltaTime);
            if (transform.position.y > TopLeftLimit.y || transform.position.y < BottomRIghtLimit.y || transform.position.x < TopLeftLimit.x || transform.position.x > BottomRIghtLimit.x)
            {
                // Outside the rectangle, an ordinary item is sent home. A suspicious item instead
                // shows its normal sprite, then switches back to X-ray when it re-enters.
                if (!bSuspicious)
                {
                    bDrag = false;
                    CancelInvoke("TestTarget"); // for sure
                    StartCoroutine("MoveBack");
                    if (SoundManager.Instance != null) SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.ScanNotification2);
                }
                else
                {
                    img.sprite = NormalImg;
                }
            }
            else
            {
                if (bSuspicious) img.sprite = XRayImg;
            }
        }
    }
    /// <summary>
    /// Ignored once snapping has begun, because bDisposed is then true.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (bDrag && !bDisposed)
        {
            bDrag = false;
            CancelInvoke("TestTarget"); // for sure
            StartCoroutine("MoveBack");
        }
    }
    /// <summary>
    /// Left empty because the interface requires it; Update does the movement.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {

    }
    IEnumerator MoveBack()
    {
        // The flag makes overlapping calls do nothing, and OnBeginDrag also refuses to start while
        // it is set. Progress uses 4·deltaTime, so the return takes about 0.25 s.
        if (!bMovingBack)
        {
            bMovingBack = true;
            yield return new WaitForEndOfFrame();
            float pom = 0f;
            Vector3 positionS = transform.position;
            while (pom < 1f)
            {
                pom += Time.deltaTime * 4f;
                transform.position = Vector3.Lerp(positionS, StartPosition, pom);
                yield return new WaitForEndOfFrame();
            }
            // Restores the X-ray sprite, the original parent and the exact start position, since
            // the lerp can stop just short of 1.
            img.sprite = XRayImg;
            transform.SetParent(ParentOld);
            transform.position = StartPosition;
            bMovingBack = false;
        }
    }

   

    #endregion DragHandlers

    private bool appFoucs = true;
    void OnApplicationFocus(bool hasFocus)
    {
        // A drag still flagged when focus comes back is cancelled and the item is sent home.
        if (appFoucs == false && hasFocus == true)
        {
            if (bDrag == true)
            {
                bDrag = false;
                CancelInvoke("TestTarget"); // for sure
                StartCoroutine("MoveBack");
            }
        }
        appFoucs = hasFocus;
    }
}
