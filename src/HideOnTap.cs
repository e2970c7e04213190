/*
 * On any touch, fades each child to transparent over half a second, then deactivates this object.
 */
using UnityEngine;

public class HideOnTap : MonoBehaviour {

	void Update () {
 			if (Input.touchCount > 0) {
				foreach (Transform child in transform) {
		        TweenAlpha.Begin (child.gameObject, .5f, 0);
				}
			Invoke ("Deactivate",.5f);
			}
 }
	
	void Deactivate() {
		gameObject.SetActive (false);
	}
}
