// Stand-in for the Chartboost Unity SDK (namespace ChartboostSDK): named locations and interstitials. Ads are not
// rebuilt: showInterstitial records the location and, at the next frame, raises didDismissInterstitial and then
// didCloseInterstitial, as when the player closes an ad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }

		public static readonly CBLocation Default = new CBLocation("Default");
		public static CBLocation locationFromName(string name) { return new CBLocation(name); }
		public override string ToString() { return name; }
		public override bool Equals(object obj) { return obj is CBLocation l && l.name == name; }
		public override int GetHashCode() { return name == null ? 0 : name.GetHashCode(); }
	}

	public class Chartboost : MonoBehaviour
	{
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		/// <summary>Every location an interstitial was shown at, in order.</summary>
		public static readonly List<CBLocation> ShownInterstitials = new List<CBLocation>();

		public static void showInterstitial(CBLocation location)
		{
			ShownInterstitials.Add(location);
			PluginCallbacks.NextFrame(() =>
			{
				didDismissInterstitial?.Invoke(location);
				didCloseInterstitial?.Invoke(location);
			});
		}
	}
}
