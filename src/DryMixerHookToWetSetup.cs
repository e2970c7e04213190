using UnityEngine;

public class DryMixerHookToWetSetup : MonoBehaviour 
{
	void Awake () 
	{
		//hook the mixer to the wet setup so it can make contact
		InputHandler ih = GetComponent<InputHandler>();
		// Find matches an active scene object named exactly WetSetup.
		GameObject wetGO = GameObject.Find ("WetSetup");
		SetupReferenceObjects wetSetup = wetGO.GetComponent<SetupReferenceObjects>();
		ih.setupParent = wetSetup;	
		
	}
}
