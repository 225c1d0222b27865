/*
 * Declares a component that has no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsCollect : MonoBehaviour {
}
