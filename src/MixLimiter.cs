using UnityEngine;

/// <summary>
/// Keeps an object within radius of where it started by snapping it back to the last in-range
/// position.
/// </summary>
public class MixLimiter : MonoBehaviour {
	
	
	public float radius = 5; 
	private Vector3 lastPos;
	private Vector3 startPos;
	
	// Use this for initialization
	void Start () {
		startPos = gameObject.transform.position;
		lastPos = startPos;
	}
	
	void FixedUpdate() {
		// A radius of zero or less turns the limit off.
		if (radius > 0) {
			if (Vector3.Distance(startPos, gameObject.transform.position) > radius) {
					gameObject.transform.position = lastPos;
				// locked our mixing bowl from traveling
			} else {
				// save position before movement
				lastPos = gameObject.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Checked again after the frame's other updates so movement from non-physics code is also
	/// undone.
	/// </summary>
	void LateUpdate(){
		if (radius > 0) {
			if (Vector3.Distance(startPos, gameObject.transform.position) > radius) {
				gameObject.transform.position = lastPos;
				// locked our mixing bowl from traveling
			} else {
				// save position before movement
				lastPos = gameObject.transform.position;
			}
		}
	}
}
