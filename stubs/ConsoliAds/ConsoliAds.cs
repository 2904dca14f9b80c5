// Stand-in for the ConsoliAds mediation SDK: the types that the game and its ad scripts use, and a
// mediation over the adapters of src/CAAdNetwork.cs. No ad service is reached.
using System;
using System.Linq;
using UnityEngine;

public enum AdNetworkTypeInterstitialAndVideo
{
	EMPTY,
	HEYZAPINTERSTITIAL,
	HEYZAPVIDEO,
	STARTAPPINTERSTITIAL,
	VUNGLE
}

public enum AdNetworkTypeRewardedVideo
{
	EMPTY
}

public enum AdNetworkTypeBanner
{
	EMPTY
}

public enum AdmobBannerSize
{
	SmartBanner
}

public enum NativeAds
{
	ADMOBNATIVEAD
}

public enum SceneTypes
{
	LoadingScreen = 2,
	Pause = 3,
	MissionComplete = 4,
	MissionFailed = 5
}

public abstract class AdNetwork : MonoBehaviour
{
	public AdNetworkTypeInterstitialAndVideo type;

	public abstract bool showAd (int sceneID);

	public virtual void initialize (string gameObjectName, string uniqueDeviceID)
	{
	}

	public virtual bool IsAdAvailable (int sceneID)
	{
		return false;
	}

	public virtual void requestAd ()
	{
	}
}

public class CALogManager
{
	public static readonly CALogManager Instance = new CALogManager ();

	public void Log (string message)
	{
		Debug.Log (message);
	}
}

/// <summary>
/// Receives the adapters' ad events.
/// </summary>
public class ObveRia
{
	public static readonly ObveRia Instance = new ObveRia ();

	public void onInterstitialAdShown (AdNetworkTypeInterstitialAndVideo type)
	{
		Debug.Log ("Interstitial shown: " + type);
	}

	public void onAdClick (AdNetworkTypeInterstitialAndVideo type)
	{
		Debug.Log ("Ad clicked: " + type);
	}

	public void onAdClosed (AdNetworkTypeInterstitialAndVideo type)
	{
		Debug.Log ("Ad closed: " + type);
	}
}

public class ConsoliAds : MonoBehaviour
{
	public static ConsoliAds Instance;
	public CAScene[] scenes;
	AdNetwork[] networks;

	void Awake ()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
		// In the order of AdNetworkTypeInterstitialAndVideo, after EMPTY.
		networks = new AdNetwork[] { gameObject.AddComponent<CAHeyzapInterstitial> (), gameObject.AddComponent<CAHeyzapVideo> (), gameObject.AddComponent<CAStartAppInterstitial> (), gameObject.AddComponent<CAVungleAds> () };
		for (int i = 0; i < networks.Length; i++) {
			networks [i].type = (AdNetworkTypeInterstitialAndVideo)(i + 1);
			networks [i].initialize (gameObject.name, Environment.MachineName);
		}
	}

	public void ShowInterstitial (int sceneIndex)
	{
		CAScene scene = Array.Find (scenes, s => (int)s.sceneType == sceneIndex);
		if (scene == null || scene.interstitialAndVideo.IsFirst && scene.interstitialAndVideo.skipFirst) {
			return;
		}
		foreach (AdNetworkTypeInterstitialAndVideo type in scene.interstitialAndVideo.networkList.Append (scene.interstitialAndVideo.failOver)) {
			if (type == AdNetworkTypeInterstitialAndVideo.EMPTY) {
				continue;
			}
			AdNetwork network = networks [(int)type - 1];
			if (!network.IsAdAvailable (sceneIndex)) {
				network.requestAd ();
			} else if (network.showAd (sceneIndex)) {
				scene.interstitialAndVideo.Count++;
				return;
			}
		}
	}

	public void HideBanner ()
	{
		CALogManager.Instance.Log ("Banner hidden");
	}
}
