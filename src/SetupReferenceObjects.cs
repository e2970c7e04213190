/*
 * Holds scene references to the mixing bowl, cake and cupcake pans, batter textures, specific
 * flavor objects and an over-mix effect as public fields, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetupReferenceObjects : MonoBehaviour {

	public GameObject mixingBowl;
	public GameObject flavors;
	public GameObject panObject;
	public GameObject panObjectFront;
	public GameObject panBatterTexture;
	public GameObject cupcakePanObject;
	public List<GameObject> cupcakeBatterTextures;
	public GameObject flavorCupCakeRedVelvet; 
	public GameObject flavorCupCakeConfetti;
	public GameObject flavorCakeBluberry;
	public GameObject flavorCakeOrange;
	public GameObject overMixedEffect;
}
