using UnityEngine;

// Holds a manual target anchor for a given UIWidget
// Padding on each side is also stored.
public class RuntimeAnchors : MonoBehaviour {

	/// <summary>
	/// This only holds values. Applying the anchor is up to the code that reads these fields.
	/// </summary>
	public string anchorTargetName;

	public float targetLeft;
	public float targetRight;
	public float targetTop;
	public float targetBottom;

	// Use this for initialization
	void Start () {
	}
}
