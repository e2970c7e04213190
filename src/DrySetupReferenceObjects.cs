/*
 * Holds scene references to the dry mixing bowl and four scooping tools.
 */
using UnityEngine;

public class DrySetupReferenceObjects : SetupReferenceObjects {
	
	public BakingDryMixBowl dryMixBowl;
	public BakingScooper sugarMeasureCup;
	public BakingScooper bakingSodaSpoon;
	public BakingScooper saltShaker;
	public BakingScooper flourMeasureCup;
	
}
