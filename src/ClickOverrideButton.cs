/*
 * Logs a message whenever Unity sends this object a mouse-down event.
 */
using UnityEngine;

public class ClickOverrideButton : MonoBehaviour {

	void OnMouseDown () 
	{
		Debug.Log("clicked");
	}
}
