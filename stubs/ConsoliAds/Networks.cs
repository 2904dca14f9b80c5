// Stand-ins for the ad networks' SDKs that the adapters of src/CAAdNetwork.cs call: Google Mobile
// Ads, Heyzap and Vungle. No ad is fetched or played; each keeps the state that the adapters read.
using System;
using UnityExtension;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}
}

namespace UnityExtension
{
	public class AdFinishedEventArgs
	{
		public bool WasCallToActionClicked;
	}
}

public static class CAHeyzapAdManager
{
	public static bool interstitialFetched, rewardedVideoFetched;

	public static bool IsInterstitialAvailable ()
	{
		return interstitialFetched;
	}

	public static void fetchInterstitial ()
	{
		interstitialFetched = true;
	}

	public static bool IsRewardedVideoAvailable ()
	{
		return rewardedVideoFetched;
	}

	public static void fetchRewardedVideo ()
	{
		rewardedVideoFetched = true;
	}
}

public static class Vungle
{
	static bool paused;
	/// <summary>
	/// Whether the viewer clicks the call to action of the next ad played; no one does unless a test says so.
	/// </summary>
	public static bool callToActionClicked;

	public static event Action onAdStartedEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<bool> adPlayableEvent;

	public static void onPause ()
	{
		paused = true;
		adPlayableEvent?.Invoke (false);
	}

	public static void onResume ()
	{
		paused = false;
		adPlayableEvent?.Invoke (true);
	}

	public static bool isAdvertAvailable ()
	{
		return !paused;
	}

	public static void playAd (bool incentivized, string user, int orientation)
	{
		onAdStartedEvent?.Invoke ();
		onAdFinishedEvent?.Invoke (new AdFinishedEventArgs { WasCallToActionClicked = callToActionClicked });
	}
}
