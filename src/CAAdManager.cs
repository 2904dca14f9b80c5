/*
 * Serializable settings classes that describe how ads behave in each scene. CAScene groups a scene
 * type with its interstitial-and-video, rewarded video, native and banner settings. The
 * interstitial-and-video and rewarded video settings each hold a network list, a failover network,
 * a skipFirst flag, a one-shot IsFirst flag and a freely settable Count.
 */
using System;
using UnityEngine;
[System.Serializable]
public class CABannerSettings
{	
	public bool enabled;
	public GoogleMobileAds.Api.AdPosition position;
	public AdNetworkTypeBanner adType = (AdNetworkTypeBanner)28;
	public AdmobBannerSize size = AdmobBannerSize.SmartBanner;
	public CABannerSettings()
	{
	}
}
[System.Serializable]
public class CAInterstitialAndVideoSettings
{
	private bool isFirst = true;
	/// <summary>
	/// Returns true on the first read only and clears the flag on that read, so any later read on
	/// the same instance returns false.
	/// </summary>
	public bool IsFirst
	{
		get
		{
			bool result = this.isFirst;
			this.isFirst = false;
			return result;
		}
	}
	public bool skipFirst;
	public AdNetworkTypeInterstitialAndVideo[] networkList;
	/// <summary>
	/// Starts as EMPTY until a failover network is set.
	/// </summary>
	public AdNetworkTypeInterstitialAndVideo failOver = AdNetworkTypeInterstitialAndVideo.EMPTY;
	private int count;
	public int Count
	{
		get
		{
			return this.count;
		}
		set
		{
			this.count = value;
		}
	}
	public CAInterstitialAndVideoSettings()
	{
	}
}
[System.Serializable]
public class CANativeAdSettings
{
	public bool enabled;
	public NativeAds adType = NativeAds.ADMOBNATIVEAD;
	public GoogleMobileAds.Api.AdPosition position;
	public int width;
	public int height;
	public CANativeAdSettings()
	{
	}
}
[System.Serializable]
public class CARewardedVideoSettings
{
	private bool isFirst = true;
	/// <summary>
	/// Behaves like the interstitial IsFirst: the first read returns true and clears the flag, so
	/// every later read returns false.
	/// </summary>
	public bool IsFirst
	{
		get
		{
			bool result = this.isFirst;
			this.isFirst = false;
			return result;
		}
	}
	public bool skipFirst;
	public AdNetworkTypeRewardedVideo[] networkList;
	public AdNetworkTypeRewardedVideo failOver = AdNetworkTypeRewardedVideo.EMPTY;
	private int count;
	public int Count
	{
		get
		{
			return this.count;
		}
		set
		{
			this.count = value;
		}
	}
	public CARewardedVideoSettings()
	{
	}
}
[System.Serializable]
public class CAScene
{
	public SceneTypes sceneType;
	public CAInterstitialAndVideoSettings interstitialAndVideo;
	public CARewardedVideoSettings rewardedVideo;
	public CANativeAdSettings native;
	public CABannerSettings banner;
	public CAScene()
	{
	}
}
