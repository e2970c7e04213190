/*
 * Component that only holds a public anchorPoint vector.
 */
using UnityEngine;

public class SpecialGameObject : MonoBehaviour {

	public Vector3 anchorPoint;
}
