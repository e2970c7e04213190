/*
 * Shows a Chartboost interstitial for the inspector-set location name when clicked.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostButton : MonoBehaviour {

	public string locationName;

	void OnClick() {
		Chartboost.showInterstitial(CBLocation.locationFromName(locationName));
	}


}
