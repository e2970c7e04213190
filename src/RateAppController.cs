using UnityEngine;
using System;

// Class to request the user rate the app

public class RateAppController : MonoBehaviour
{
	bool shouldAsk = false;

	public int numLaunchesBeforeCheck = 2;

	public string numLaunchKeyName = "NumberOfTimesLaunched";

	public string sceneToCheck = "TownScene";

	void Start()
	{
        // Destroy takes effect at the end of the frame, so the rest of Start still runs.
        if (PlayerPrefs.HasKey("DeclinedToRate"))
		{
			// Don't ask anymore.
			Destroy (gameObject);
		}

		shouldAsk = false;

		//Check if we have this key
		if (PlayerPrefs.HasKey(numLaunchKeyName))
		{
			//If so, get it.
			int curVal = PlayerPrefs.GetInt(numLaunchKeyName);
			//Increment it
			curVal++;

			// At the threshold the count is not saved, so later launches also reach it. With 2,
			// the first launch stores 1 and each later launch counts 2.
			if (curVal >= numLaunchesBeforeCheck)
			{                    
				shouldAsk = true;

				// An empty sceneToCheck asks right away instead of waiting for a scene.
				if (String.IsNullOrEmpty(sceneToCheck))
				{
					RequestRate();
				}
			}else{
				Debug.LogError("Launched: " + curVal);
				PlayerPrefs.SetInt(numLaunchKeyName, curVal);
			}					
		} 
		else
		{
			PlayerPrefs.SetInt(numLaunchKeyName, 1);
		}
	}

	//Requests the rating once the scene to check has been loaded.
	void Update()
	{
		if (shouldAsk == false)
		{
			return;
		}				

		if (Application.loadedLevelName.Equals(sceneToCheck))
		{
			RequestRate();
		}
	}

	void RequestRate()
	{
		shouldAsk = false;
	}
}
