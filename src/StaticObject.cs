/*
 * Component that only holds a public currentlyStatic flag, true by default.
 */
using UnityEngine;

public class StaticObject : MonoBehaviour {

	public bool currentlyStatic = true;
}
