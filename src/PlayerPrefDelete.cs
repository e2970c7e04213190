using UnityEngine;

/// 
/// Used to delete the player prefs in the device.
/// 
public class PlayerPrefDelete : MonoBehaviour {
	/// <summary>
	/// Deletes every stored preference each time this loads, so it must stay out of release scenes.
	/// </summary>
	void Awake()
	{
		PlayerPrefs.DeleteAll();
	}
}
