// Stand-in for the Fyber Unity SDK (namespace FyberPlugin): start-up, the request/ad/result types and FyberCallback's
// events. Ads are not rebuilt: every request answers "no fill" (AdNotAvailable) at the next frame.
using System;

namespace FyberPlugin
{
	public enum AdFormat { OFFER_WALL, REWARDED_VIDEO, INTERSTITIAL, BANNER }

	public class Settings { }

	public class Fyber
	{
		public static Fyber With(string appId) { return new Fyber(); }
		public Fyber WithSecurityToken(string securityToken) { return this; }
		public Settings Start() { return new Settings(); }
	}

	public static class FyberLogger
	{
		public static bool Enabled { get; private set; }
		public static void EnableLogging(bool shouldLog) { Enabled = shouldLog; }
	}

	public class RequestError
	{
		public string Description { get; internal set; }
		public override string ToString() { return Description; }
	}

	public class Ad
	{
		public AdFormat AdFormat { get; internal set; }

		/// <summary>Shows the ad; no ad content exists here, so it ends at once as closed early.</summary>
		public void Start()
		{
			FyberCallback.Raise(() => FyberCallback.AdStarted?.Invoke(this));
			FyberCallback.Raise(() => FyberCallback.AdFinished?.Invoke(new AdResult { AdFormat = AdFormat, Message = "CLOSE_ABORTED" }));
		}
	}

	public class AdResult
	{
		public AdFormat AdFormat { get; internal set; }
		public string Message { get; internal set; }
	}

	public class InterstitialRequester
	{
		public static InterstitialRequester Create() { return new InterstitialRequester(); }
		public void Request() { FyberCallback.Raise(() => FyberCallback.AdNotAvailable?.Invoke(AdFormat.INTERSTITIAL)); }
	}

	public static class FyberCallback
	{
		public static Action<string> NativeError;
		public static Action<Ad> AdAvailable;
		public static Action<AdFormat> AdNotAvailable;
		public static Action<RequestError> RequestFail;
		public static Action<Ad> AdStarted;
		public static Action<AdResult> AdFinished;

		internal static void Raise(Action answer) { PluginCallbacks.NextFrame(answer); }
	}
}
