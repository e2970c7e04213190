// Stand-in for the Chartboost Unity SDK (namespace ChartboostSDK): named locations and interstitials. Ads are not
// rebuilt and no caller listens for the SDK's ad events, so showInterstitial shows nothing and logs that no ad is there.
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }

		public static CBLocation locationFromName(string name) { return new CBLocation(name); }
		public override string ToString() { return name; }
	}

	public class Chartboost : MonoBehaviour
	{
		public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost: no interstitial available at " + location); }
	}
}
