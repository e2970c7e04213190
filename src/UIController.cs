/*
 * Holds scene references to selector panels and grids, assigned in the inspector.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	public GameObject scrollableSelector;
	public GameObject fondantSelector;
	public GameObject decorationSelector;
    public GameObject gridCake, gridCakeFrosting, gridCupCake, gridCupCakeFrosting, gridCupCakeDip,  gridFlavors;
}
