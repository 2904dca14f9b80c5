/*
 * Adapters that put ad SDKs behind the AdNetwork base. The Heyzap classes pass availability checks
 * and fetches to CAHeyzapAdManager. The StartApp class only logs when it is initialized. The
 * Vungle class subscribes to Vungle events, plays an ad only when one is ready, and reports how
 * the ad finished to ObveRia.
 */
using UnityEngine;
using UnityExtension;

class CAHeyzapInterstitial : AdNetwork
{

	#region implemented abstract members of AdNetwork
	public override bool showAd (int sceneID)
	{
		return false;
	}

	public override bool IsAdAvailable (int sceneID)
	{
		return CAHeyzapAdManager.IsInterstitialAvailable ();
	}

	public override void requestAd ()
	{
		CAHeyzapAdManager.fetchInterstitial ();
	}
	#endregion
}

class CAHeyzapVideo : AdNetwork
{
	#region implemented abstract members of AdNetwork

	public override bool showAd (int sceneID)
	{
		return false;
	}

	public override bool IsAdAvailable (int sceneID)
	{
		return CAHeyzapAdManager.IsRewardedVideoAvailable ();
	}

	public override void requestAd ()
	{
		CAHeyzapAdManager.fetchRewardedVideo ();
	}

	#endregion
}

class CAStartAppInterstitial : AdNetwork
{
	#region implemented abstract members of AdNetwork

	public override void initialize (string gameObjectName, string uniqueDeviceID)
	{
		Debug.Log ("ADNETWORK: INITIALIZE StartAppInterstitial");
	}

	public override bool showAd (int sceneID)
	{
		return false;
	}

	#endregion


}


class CAVungleAds : AdNetwork
{
	/// <summary>
	/// Passes the pause state to Vungle: true pauses the SDK and false resumes it.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{		
		if (pauseStatus) {
			Vungle.onPause ();
		} else {
			Vungle.onResume ();
		}
	}

	#region implemented abstract members of AdNetwork

	public override void initialize (string gameObjectName, string uniqueDeviceID)
	{
		// Each call adds the three handlers again, so calling it twice would make every event run
		// its handler twice.
		Vungle.onAdStartedEvent += onAdStartedEvent;
		Vungle.onAdFinishedEvent += onAdFinishedEvent;
		Vungle.adPlayableEvent += adPlayableEvent;
	}

	public override bool showAd (int sceneID)
	{
		CALogManager.Instance.Log ("showAd vungle");
		bool retValue = false;
		// Returning true means playback was requested, not that it finished; the outcome arrives
		// later in onAdFinishedEvent.
		if (IsAdAvailable (sceneID)) {
			Vungle.playAd (false, string.Empty, 6);
			retValue = true;
		}

		return retValue;
	}

	public override bool IsAdAvailable (int sceneID)
	{
		CALogManager.Instance.Log ("IsAdAvailable vungle");
		bool retValue = false;
		if (Vungle.isAdvertAvailable ()) {
			retValue = true;
		} 

		return retValue;
	}

	#endregion
	void onAdStartedEvent ()
	{
		CALogManager.Instance.Log ("onAdStartedEvent");
	}

	/// <summary>
	/// Always reports the ad as shown first, then exactly one of click or close, depending on
	/// whether the call to action was clicked.
	/// </summary>
	void onAdFinishedEvent (AdFinishedEventArgs arg)
	{
		ObveRia.Instance.onInterstitialAdShown (type);
		bool isClicked = arg.WasCallToActionClicked;
		if (isClicked) {
			ObveRia.Instance.onAdClick (type);
		} else {
			ObveRia.Instance.onAdClosed (type);
		}
	}

	void adPlayableEvent (bool playable)
	{
		CALogManager.Instance.Log ("CAVungleAds adPlayableEvent: " + playable);
	}
}
