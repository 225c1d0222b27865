/*
 * Plays the basket-drag sound while this object is being dragged, starting it when a drag begins
 * and stopping that same clip when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollingSoundHandler : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("Play swiping sound");
        SoundManager.Instance.Play_Sound(SoundManager.Instance.basketDrag);
    }

    public void OnEndDrag(PointerEventData eventData)
    {   SoundManager.Instance.Stop_Sound(SoundManager.Instance.basketDrag);
        Debug.Log("Stop swiping sound");
    }
}
