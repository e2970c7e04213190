/*
 * Erases all saved PlayerPrefs as soon as this object starts.
 */
using UnityEngine;

public class DeletePrefs : MonoBehaviour {
	void Start(){
		PlayerPrefs.DeleteAll();
		Debug.Log ("Prefs deleted");
	}
}
