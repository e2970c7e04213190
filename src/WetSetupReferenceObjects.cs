/*
 * Holds scene references to the wet mixing bowl and its vanilla and milk scoopers.
 */
using UnityEngine;

public class WetSetupReferenceObjects : SetupReferenceObjects {
	
	public BakingWetMixBowl wetMixBowl;
	public BakingWetScooper vanilla;
	public BakingWetScooper milk;
	
}
