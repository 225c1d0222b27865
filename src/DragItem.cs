/*
 * Lets a UI item be dragged with the pointer and dropped onto the nearest free target point,
 * tested on release or, in live mode, every 0.1 s while dragging. When a drag starts, the item
 * moves under a shared DragItemParent and follows the pointer in Update. On a hit, SnapToTarget
 * slides it in and plays a stamp or ticket animation chosen by animationType; without one,
 * MoveBack slides it home to ParentOld. The static OneItemEnabledNo, shared by every instance,
 * decides which ItemNo may start a drag, and AnimationFinished closes a stamp or ticket action by
 * messaging the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler{

	/// <summary>
	/// Where MoveBack returns the item; set in Start, at each drag start, or by SetStartPosition.
	/// </summary>
	private Vector3 StartPosition;
	private Vector3 StartScale;
	public float EndScaleFactor;
	public bool snapToTarget;
	public bool bIskoriscen;
	[HideInInspector]
	public bool bDrag;

	/// <summary>
	/// Offset from the pointer's world point to the item, with z dropped, so the item keeps the
	/// spot where it was grabbed.
	/// </summary>
	private Vector3 diffPos = new Vector3(0,0,0);

	/// <summary>
	/// Shared by all instances: -1 lets every item drag, and any other value lets only the item
	/// whose ItemNo matches.
	/// </summary>
	public static int OneItemEnabledNo;
	public int ItemNo;

	public float testDistance = 1.5f;

	private float x;
	private float y;

	public string animationType = "";

	private ParticleSystem psFinishAction;
	private PointerEventData pointerEventData;

	public Animator animator;
	private bool bAnimationActive;

	/// <summary>
	/// Parent the item came from; MoveBack and Reset put it back here, and correct ticket answers
	/// lock siblings found under it.
	/// </summary>
	private Transform ParentOld;

	private Transform DragItemParent;

	public Transform TestPoint;
	/// <summary>
	/// A target holding any child counts as taken, so parenting a snapped item to it blocks further
	/// drops there.
	/// </summary>
	public Transform[] TargetPoint;
	private int targetPointIndex = -1;

	public Image Shadow;
	private bool bShowShadow;

	public GameObject DragItemGraphics;

	private Transform TestTopMovementLimit;
	private Transform TopMovementLimit;

	public bool bTestOnlyOnEndDrag = true;

	private bool bMovingBack;
	private IEnumerator Start()
	{
		// Position, scale and parent are read after this 0.1 s wait, so they reflect where the
		// item sits then; DragItemParent is looked up by name.
		yield return new WaitForSeconds(0.1f);
		DragItemParent = GameObject.Find("DragItemParent").transform;

		StartPosition = transform.position;
		StartScale = transform.localScale;
		ParentOld = transform.parent;

		bIskoriscen = false;

		// Falls back to a child named TestPoint, then to the item itself, so the distance tests
		// always have a point.
		if (TestPoint == null)
		{
			TestPoint = transform.Find("TestPoint");
		}
		if (TestPoint == null)
		{
			TestPoint = transform;
		}

		if (DragItemGraphics != null)
        {
			// The shared graphics stays hidden until a drag begins.
			DragItemGraphics.SetActive(false);
        }
	}

	private void Update()
	{
		if (bDrag)
		{
			x = Input.mousePosition.x;
			y = Input.mousePosition.y;
			
			// A depth of 10 puts the pointer's world point 10 units in front of the camera.
			Vector3 nPos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 10)) + diffPos;


			// Keeps the item's limit marker below TopMovementLimit: with the limit at y 4 and the
			// marker 1 above the item, a wanted y of 3.5 becomes 3.
			if (TestTopMovementLimit != null && TopMovementLimit != null)
			{
				float DistY = TestTopMovementLimit.position.y - transform.position.y;
				if ((nPos.y + DistY) > TopMovementLimit.position.y)
				{
					nPos = new Vector3(nPos.x, TopMovementLimit.position.y - DistY, nPos.z);
				}
			}

			// Eases instead of jumping: at 60 fps each frame covers about a sixth of the remaining
			// gap.
			transform.position = Vector3.Lerp(transform.position, nPos, 10 * Time.deltaTime);
		}

	}

	/// <summary>
	/// Picks the closest TargetPoint within testDistance that has no children, measuring only x and
	/// y. With targets at 1.2 and 0.8 and testDistance 1.5, the one at 0.8 wins; with none in
	/// range, the index stays -1. Used or animating items are skipped.
	/// </summary>
	void TestTarget()
	{

		if (bAnimationActive || bIskoriscen)
		{
			return;
		}

		int answer = -1;
		float distmin = 1000;
		float dist = 0;

		for (int i = 0; i < TargetPoint.Length; i++)
		{
			if (TargetPoint[i] != null)
			{
				dist = Vector2.Distance(TestPoint.position, TargetPoint[i].position);

				if (dist < testDistance && dist < distmin && TargetPoint[i].childCount == 0)
				{
					answer = i;
					distmin = dist;
				}

			}
		}
		targetPointIndex = answer;
		if (targetPointIndex > -1)
		{
			StartCoroutine("SnapToTarget", TargetPoint[targetPointIndex]);
			return;
		}
		// Without a hit, end-drag mode sends the item home; in live mode the next poll tries
		// again.
		if (bTestOnlyOnEndDrag)
		{
			StartCoroutine("MoveBack");
		}
	}


	IEnumerator SnapToTarget(Transform target)
	{ 
		// Afterwards only an item with ItemNo 0 can start a drag (see the gate in OnBeginDrag); -1
		// would allow any item. A wrong answer reopens its group at the end.
		OneItemEnabledNo = 0;

		// Dragging stops and polling is cancelled first, so Update and TestTarget don't move or
		// snap the item while it slides in.
		bDrag = false;

		CancelInvoke("TestTarget");

		yield return new WaitForEndOfFrame();

		// Each successful branch sets bIskoriscen and slides to the target, with pom rising 5 per
		// second (about 0.2 s). AddStamp and TicketDestination then parent the item to the target,
		// so it counts as taken. AddClass and AddSeatPosition leave it under DragItemParent.
		if (animationType=="AddStamp")
		{
			float pom;
			Vector3 sPos;

			bIskoriscen = true;
			pom = 0;
			sPos = transform.position;

			while (pom < 1)
			{
				pom = pom + Time.deltaTime * 5;
				transform.position = Vector3.Lerp(sPos, target.position, pom);
				yield return new WaitForEndOfFrame();
			}
			transform.SetParent( target);


			animator.Play("AddStamp", -1, 0f);

			yield return new WaitForSeconds(0.5f);
			if(SoundManager.Instance!=null)
				SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.Stamp);
		}
		else if(animationType.StartsWith("TicketDestination"))
		{

			// The text after the prefix is the option number, so TicketDestination3 gives 3; a
			// suffix that isn't an integer makes int.Parse throw.
			int TravelNo = int.Parse(animationType.Replace("TicketDestination", ""));
			if (MiniGameCheckIn.travelDestination == TravelNo)
			{
				// Locks the five other destination options under the original parent; one still
				// sliding back is away from it and skipped.
				for(int i=0;i<5;i++)
				{
					if(i < ParentOld.childCount)
						ParentOld.GetChild(i).GetComponent<DragItem>().bIskoriscen = true;
				}

				float pom;
				Vector3 sPos;

				bIskoriscen = true;
				pom = 0;
				sPos = transform.position;

				while (pom < 1)
				{
					pom = pom + Time.deltaTime * 5;
					transform.position = Vector3.Lerp(sPos, target.position, pom);
					yield return new WaitForEndOfFrame();
				}
				transform.SetParent(target);


				animator.Play("AddStamp", -1, 0f);

				yield return new WaitForSeconds(0.5f);
				if (SoundManager.Instance != null)
					SoundManager.Instance.StopAndPlay_Sound(SoundManagerCheckIn.Instance.Stamp);

			}
		}
		else if (animationType.StartsWith("AddClass"))
		{

			int TravelNo = int.Parse(animationType.Replace("AddClass", ""));
			if (MiniGameCheckIn.travelClass == TravelNo)
			{
				// Locks both other class options that are under the original parent.
				for (int i = 0; i < 2; i++)
				{
					if (i < ParentOld.childCount)
						ParentOld.GetChild(i).GetComponent<DragItem>().bIskoriscen = true;
				}

				float pom;
				Vector3 sPos;

				bIskoriscen = true;
				pom = 0;
				sPos = transform.position;

				while (pom < 1)
				{
					pom = pom + Time.deltaTime * 5;
					transform.position = Vector3.Lerp(sPos, target.position, pom);
					yield return new WaitForEndOfFrame();
				}

				animator.Play("AddTicketClass", -1, 0f);
				if (SoundManager.Instance != null)
					SoundManager.Instance.Play_Sound(SoundManagerCheckIn.Instance.TicketDestination);

				yield return new WaitForSeconds(0.3f);

			}
		}

		else if(animationType.StartsWith("AddSeatPosition"))
		{

			int TravelNo = int.Parse(animationType.Replace("AddSeatPosition", ""));
			if (MiniGameCheckIn.travelSeat == TravelNo)
			{
				// Locks only the first sibling, if it is under the original parent.
				if (ParentOld.childCount > 0)
				ParentOld.GetChild(0).GetComponent<DragItem>().bIskoriscen = true;

				float pom;
				Vector3 sPos;

				bIskoriscen = true;
				pom = 0;
				sPos = transform.position;

				while (pom < 1)
				{
					pom = pom + Time.deltaTime * 5;
					transform.position = Vector3.Lerp(sPos, target.position, pom);
					yield return new WaitForEndOfFrame();
				}

				animator.Play("AddTicketClass", -1, 0f);
				if (SoundManager.Instance != null)
					SoundManager.Instance.Play_Sound(SoundManagerCheckIn.Instance.TicketDestination);

				yield return new WaitForSeconds(0.3f);

			}

		

		}


		// Slides in like a stamp, then sends ShowXRayGame to the main camera without requiring a
		// receiver.
		if (animationType == "XRay")
		{
			float pom;
			Vector3 sPos;

			bIskoriscen = true;
			pom = 0;
			sPos = transform.position;

			while (pom < 1)
			{
				pom = pom + Time.deltaTime * 5;
				transform.position = Vector3.Lerp(sPos, target.position, pom);
				yield return new WaitForEndOfFrame();
			}
			transform.SetParent(target);

			Camera.main.SendMessage("ShowXRayGame", SendMessageOptions.DontRequireReceiver);
		}

		// A wrong ticket answer snaps nowhere: it slides back and dragging reopens for its group.
		if (!bIskoriscen)
		{
			OneItemEnabledNo = ItemNo;
			StartCoroutine("MoveBack");
		}

	}
	/// <summary>
	/// For stamp and ticket types, stops every coroutine and sends the item home unless bMovingBack
	/// is set. It then reopens dragging for ItemNo 0 and sends the matching message to the main
	/// camera; other types do nothing.
	/// </summary>
	public void AnimationFinished()
	{
		if (animationType == "AddStamp")
		{
			StopAllCoroutines();

			if (bMovingBack == false)
			{
				StartMoveBack();
			}
			OneItemEnabledNo=0;
			Camera.main.SendMessage("AddStamp");
		}
		else if (animationType.StartsWith("TicketDestination"))
		{
			StopAllCoroutines();

			if (bMovingBack == false)
			{
				StartMoveBack();
			}
			OneItemEnabledNo = 0;
			Camera.main.SendMessage("AddTicketDestination");

		}
		else if (animationType.StartsWith("AddClass"))
		{
			StopAllCoroutines();

			if (bMovingBack == false)
			{
				StartMoveBack();
			}
			OneItemEnabledNo = 0;
			Camera.main.SendMessage("AddTicketClass");

		}
		else if (animationType.StartsWith("AddSeatPosition"))
		{
			StopAllCoroutines();

			if (bMovingBack == false)
			{
				StartMoveBack();
			}
			OneItemEnabledNo = 0;
			Camera.main.SendMessage("AddTicketSeatPosition");

		}
	}
		
	public void OnBeginDrag(PointerEventData eventData)
	{
		// Used items and items sliding home refuse to drag. The limits are found by name before
		// the ItemNo gate, and without a TestTopMovementLimit child the item itself is the marker.
		if (bIskoriscen) { return; }
		if (bMovingBack) { return; }
		if (TopMovementLimit == null) { TopMovementLimit = GameObject.Find("TopMovementLimit").transform; }
		if (TestTopMovementLimit == null && transform.Find("TestTopMovementLimit") != null) { TestTopMovementLimit = transform.Find("TestTopMovementLimit"); }
		if (TestTopMovementLimit == null) { TestTopMovementLimit = transform; }

		StopAllCoroutines();

		pointerEventData = eventData;
		bAnimationActive = false;

		// With OneItemEnabledNo at 0, an item whose ItemNo is 2 gets no drag.
		if (OneItemEnabledNo>-1 && ItemNo!= OneItemEnabledNo)
		{
			bDrag = false;
			return;
		}

		
		// The group's shared graphics takes the picture at this item's option number from
		// MiniGameCheckIn and becomes a centred child of the dragged item.
		if (DragItemGraphics != null)
		{
			DragItemGraphics.SetActive(true);
			if (animationType.StartsWith("TicketDestination"))
			{
				int TravelNo = int.Parse(animationType.Replace("TicketDestination", ""));
				DragItemGraphics.transform.GetChild(0).GetComponent<Image>().sprite = Camera.main.GetComponent<MiniGameCheckIn>().TravelDestinations[TravelNo];
				DragItemGraphics.transform.SetParent(transform);
				DragItemGraphics.transform.localPosition = Vector3.zero;
			}
			else if (animationType.StartsWith("AddClass"))
			{
				int TravelNo = int.Parse(animationType.Replace("AddClass", ""));
				DragItemGraphics.transform.GetChild(0).GetComponent<Image>().sprite = Camera.main.GetComponent<MiniGameCheckIn>().TravelClass[TravelNo];
				DragItemGraphics.transform.SetParent(transform);
				DragItemGraphics.transform.localPosition = Vector3.zero;
			}
			else if (animationType.StartsWith("AddSeatPosition"))
			{
				int TravelNo = int.Parse(animationType.Replace("AddSeatPosition", ""));
				DragItemGraphics.transform.GetChild(0).GetComponent<Image>().sprite = Camera.main.GetComponent<MiniGameCheckIn>().TravelSeat[TravelNo];
				DragItemGraphics.transform.SetParent(transform);
				DragItemGraphics.transform.localPosition = Vector3.zero;
			}
		}


		if (!bIskoriscen)
		{
			if (bDrag == false)
			{
				if (SoundManager.Instance != null)
					SoundManager.Instance.StopAndPlay_Sound(SoundManager.Instance.itemPick);

				bDrag = true;

				StartPosition = transform.position;

				diffPos = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
				diffPos = new Vector3(diffPos.x, diffPos.y, 0);

				if (DragItemParent == null)
				{
					DragItemParent = GameObject.Find("DragItemParent").transform;
				}

				// DragItemParent is moved onto the old parent first; SetParent keeps the world
				// position, so the item doesn't jump.
				DragItemParent.position = transform.parent.position;
				transform.SetParent(DragItemParent);

				// Live mode runs TestTarget now and every 0.1 s. A ticket option polls only if its
				// number matches the MiniGameCheckIn answer, so a wrong option can't snap mid-drag
				// and goes home on release.
				if (bTestOnlyOnEndDrag == false)
				{
					if (animationType.StartsWith("TicketDestination"))
					{
						int TravelNo = int.Parse(animationType.Replace("TicketDestination", ""));
						if (MiniGameCheckIn.travelDestination == TravelNo)
						{
							InvokeRepeating("TestTarget", 0, 0.1f);
						}
					}
					else if (animationType.StartsWith("AddClass"))
					{
						int TravelNo = int.Parse(animationType.Replace("AddClass", ""));
						if (MiniGameCheckIn.travelClass == TravelNo)
						{
							InvokeRepeating("TestTarget", 0, 0.1f);
						}
					}
					else if (animationType.StartsWith("AddSeatPosition"))
					{
						int TravelNo = int.Parse(animationType.Replace("AddSeatPosition", ""));
						if (MiniGameCheckIn.travelSeat == TravelNo)
						{
							InvokeRepeating("TestTarget", 0, 0.1f);
						}
					}
					else
					{
						InvokeRepeating("TestTarget", 0, 0.1f);
					}
				}
				
				if (Shadow != null)
				{
					// The shadow turns transparent while dragging; MoveBack fades it back in.
					Shadow.color = new Color(1, 1, 1, 0);
				}
			}
		}
	}

	private bool appFoucs = true;

	public void OnDrag(PointerEventData eventData)
	{

	}
	/// <summary>
	/// In live mode, a snap has already cleared bDrag, so only a drag that found no target goes
	/// home here.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (bDrag)
		{
			bDrag = false;

			if (bTestOnlyOnEndDrag && bIskoriscen == false)
			{
				TestTarget();
			}
			else
			{
				CancelInvoke("TestTarget");
				StartCoroutine("MoveBack");
			}

		}
	}

	/// <summary>
	/// bMovingBack blocks a second run and any drag start. The item slides home at 3 per second
	/// (about 0.33 s), returns to ParentOld exactly at StartPosition, and the shadow fades in over
	/// about 0.1 s.
	/// </summary>
	IEnumerator MoveBack()
	{

		if (bMovingBack == false)
		{
			bMovingBack = true;
			if (Shadow != null)
			{
				bShowShadow = true;
			}

			yield return new WaitForEndOfFrame();

			float pom = 0;
			Vector3 positionS = transform.position;

			while (pom < 1)
			{
				pom = pom + Time.deltaTime * 3;
				transform.position = Vector3.Lerp(positionS, StartPosition, pom);
				yield return new WaitForEndOfFrame();
			}

			transform.SetParent(ParentOld);

			transform.position = StartPosition;

			pom = 0;

			if (bShowShadow)
			{
				while (pom < 1)
				{
					pom = pom + Time.deltaTime * 10;
					yield return new WaitForEndOfFrame();
					Shadow.color = new Color(1, 1, 1, pom);
				}
			}
			bShowShadow = false;


			yield return new WaitForEndOfFrame();
			bMovingBack = false;

			// The group's shared graphics is hidden only if no other item has taken it meanwhile.
			if (DragItemGraphics != null && DragItemGraphics.transform.parent == transform)
			{
				DragItemGraphics.SetActive(false);
			}
		}

	}
	/// <summary>
	/// Also stops live polling before the slide.
	/// </summary>
	public void StartMoveBack()
	{
		CancelInvoke("TestTarget");
		StartCoroutine("MoveBack");
	}
	/// <summary>
	/// Fades the shadow alpha from 1 down at 10 per second, about 0.1 s; ShowShadow fades it in at
	/// 3 per second.
	/// </summary>
	IEnumerator HideShadow()
	{
		if (Shadow != null)
		{
			float pom = 1;

			while (pom > 0)
			{
				pom = pom - Time.deltaTime * 10;
				yield return new WaitForEndOfFrame();
				Shadow.color = new Color(1, 1, 1, pom);
			}
		}
		yield return new WaitForEndOfFrame();
	}
	IEnumerator ShowShadow()
	{
		if (Shadow != null)
		{
			float pom = 0;

			while (pom < 1)
			{
				pom = pom + Time.deltaTime * 3;
				yield return new WaitForEndOfFrame();
				Shadow.color = new Color(1, 1, 1, pom);
			}
		}
		yield return new WaitForEndOfFrame();
	}
	public void SetStartPosition()
	{
		StartPosition = transform.position;
	}

	/// <summary>
	/// Puts the item home and clears the drag and use flags; the parent is restored first, so the
	/// shared graphics then moves under ParentOld.
	/// </summary>
	public void Reset()
    {
		transform.parent = ParentOld;
		transform.position = StartPosition;

		bIskoriscen = false;
		bDrag = false;
		bMovingBack = false;
		bAnimationActive = false;
		if (DragItemGraphics != null)
		{
			animator.Play("stampDef");
		}

		if (DragItemGraphics != null)
		{
			DragItemGraphics.transform.SetParent(transform.parent);
			animator.Play("stampDef");
		}
	}

	/// <summary>
	/// Regaining focus after losing it mid-drag counts as a release: polling stops and the item
	/// goes home.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if ((appFoucs == false) && hasFocus && bIskoriscen == false && bDrag)
		{
			bDrag = false;

			CancelInvoke("TestTarget");
			StartCoroutine("MoveBack");
		}
		appFoucs = hasFocus;
	}
}
