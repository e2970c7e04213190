/*
 * Each frame, sends touches and left mouse button events to onTouchBegin, onTouchHold and
 * onTouchFinish, along with the GameObject hit by a ray from the main camera. The three handlers
 * have empty bodies. The private flags record the phase that was handled last.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {


	private bool onTouchStart;
	private bool onTouch;
	private bool onTouchEnd;
	private Ray ray;
	private RaycastHit hit;
	private GameObject objectHit;


	// Update is called once per frame
	void Update () {
		
		// The phases of one touch exclude each other, so each touch reaches exactly one handler
		// per frame.
		foreach (Touch touch in Input.touches) {
			
			if(touch.phase == TouchPhase.Ended){
				onTouchStart = false;
				onTouch = false;
				onTouchEnd = true;
				onTouchFinish(getCollidingObject(touch.position));
			}
			if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
				onTouchStart = false;
				onTouch = true;
				onTouchEnd = false;
				onTouchHold(getCollidingObject(touch.position));
			}
			if(touch.phase == TouchPhase.Began){
				onTouchStart = true;
				onTouch = false;
				onTouchEnd = false;
				onTouchBegin(getCollidingObject(touch.position));
			}
		}

		//For testing in the Unity editor
		if(Input.GetMouseButtonUp(0)){
			onTouchStart = false;
			onTouch = false;
			onTouchEnd = true;
			onTouchFinish(getCollidingObject(Input.mousePosition));
		}
		//For testing in the Unity editor
		if(Input.GetMouseButton(0)){
			onTouchStart = false;
			onTouch = true;
			onTouchEnd = false;
			onTouchHold(getCollidingObject(Input.mousePosition));
		}
		//For testing in the Unity editor
		if(Input.GetMouseButtonDown(0)){
			onTouchStart = true;
			onTouch = false;
			onTouchEnd = false;
			onTouchBegin(getCollidingObject(Input.mousePosition));
		}
		
	}//End of Update
	

	/// <summary>
	/// Needs a camera tagged MainCamera. Only 3D colliders are hit, and a miss returns null.
	/// </summary>
	GameObject getCollidingObject(Vector2 pos){
		
		ray = Camera.main.ScreenPointToRay(pos);
		if(Physics.Raycast(ray, out hit)){
			return hit.collider.gameObject;
		}

		return null;
	}
	
	public  void onTouchBegin(GameObject obj){
	}
	
	public void onTouchHold(GameObject obj){
	}

	public void onTouchFinish(GameObject obj){
	}
}
