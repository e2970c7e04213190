using UnityEngine;

// Used to adjust UI root's manualHeight depending on the height/width ratio
// Manual Height is used as a value independent of window size.
public class ResolutionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This only acts when a simulated ratio is on. ThreeByTwo and Default leave manualHeight
		// unchanged.
		if (ResolutionManager.useSimulatedAspectRatio){
			switch(ResolutionManager.SimulatedAspectRatio)
			{
				case ResolutionManager.CSAspectRatio.SixteenNine:

					if(GetComponent<UIRoot>() != null)
					{
						GetComponent<UIRoot>().manualHeight = 640;
					}
				break;

				case ResolutionManager.CSAspectRatio.FourByThree:

					if(GetComponent<UIRoot>() != null)
					{
						GetComponent<UIRoot>().manualHeight = 768;
					}
				break;
			}
		}
	}
}
