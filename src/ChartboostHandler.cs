using UnityEngine;
using System.Collections;
using ChartboostSDK;

/// <summary>
/// Shows Chartboost interstitials by location name, now or after a delay. It is kept across scene
/// loads so a delayed ad still shows after the menu that asked for it is gone.
/// </summary>
public class ChartboostHandler : Singleton<ChartboostHandler>
{
	void Awake()
	{
		SetUniqueAndIndestructible();
	}

	public void ShowAd(string location, float delay = 0f)
	{
		if (delay > 0f)
			StartCoroutine(ShowAfter(location, delay));
		else
			Chartboost.showInterstitial(CBLocation.locationFromName(location));
	}

	IEnumerator ShowAfter(string location, float delay)
	{
		yield return new WaitForSeconds(delay);
		Chartboost.showInterstitial(CBLocation.locationFromName(location));
	}
}
