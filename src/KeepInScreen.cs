/*
 * When a drag is released, springs the object back into a fixed local-position box if it was
 * dropped outside, unless its collider is disabled.
 */
using UnityEngine;

[RequireComponent( typeof( UIDragObject ) )]
public class KeepInScreen : MonoBehaviour {
	Collider myCollider;
	float xMin = -140f;
	float xMax = 810f;
	
	float yMin = -250f;
	float yMax = 480f;
	
	void Awake(){
		myCollider = GetComponent<Collider>();
	}
	
	void OnPress( bool val ){
		
		if( val == false ){
			
			if( myCollider != null && myCollider.enabled == false ){
				return;
			}
			
			Vector3 end = Vector3.zero;
			// Example: released at (900, 100) gives a target of (810, 100). z becomes 0 because
			// end starts at zero.
			if( transform.localPosition.x < xMin || transform.localPosition.x > xMax || transform.localPosition.y < yMin || transform.localPosition.y > yMax ){
				end.x = Mathf.Clamp( transform.localPosition.x, xMin, xMax );
				end.y = Mathf.Clamp( transform.localPosition.y, yMin, yMax );
				SpringPosition.Begin( gameObject, end, 5f );
				return;
			}
		}
	}
}
