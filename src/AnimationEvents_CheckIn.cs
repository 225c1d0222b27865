/*
 * Forwards an animation event to the parent object as an AnimationFinished message.
 */
using UnityEngine;
 
public class AnimationEvents_CheckIn : MonoBehaviour {
 
	public void AnimEnd_StampMaker()
    {
        transform.parent.SendMessage("AnimationFinished");
    }
}
