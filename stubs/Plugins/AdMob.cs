// Stand-in for the Prime31 AdMob Android plugin (not the real plugin, no real ads): it keeps the
// banner state and a call log; ad load results reach the game only when the host raises them with
// AdMobAndroid.HostReceiveAd / HostFailAd.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AdMobAndroidAd
{
	phone_320x50,
	tablet_468x60
}

public class AdMobAndroid
{
	// Host settings and records, cleared on EngineHost.Reset.
	public static float ScreenDensity = 1.0f;
	public static bool BannerShown;
	public static AdMobAndroidAd BannerType;
	public static Vector2 BannerPosition;
	public static string PublisherId;
	public static List<string> Calls = new List<string>();

	static AdMobAndroid()
	{
		EngineHost.Resetting += () =>
		{
			ScreenDensity = 1.0f;
			BannerShown = false;
			BannerType = AdMobAndroidAd.phone_320x50;
			BannerPosition = new Vector2(0, 0);
			PublisherId = null;
			Calls.Clear();
		};
	}

	public static void init(string a_publisherId)
	{
		Calls.Add("init");
		PublisherId = a_publisherId;
	}

	public static float getScreenDensity()
	{
		return ScreenDensity;
	}

	public static void createBanner(AdMobAndroidAd a_type, float a_xPos, float a_yPos)
	{
		Calls.Add("createBanner(" + a_type + "," + a_xPos + "," + a_yPos + ")");
		BannerShown = true;
		BannerType = a_type;
		BannerPosition = new Vector2(a_xPos, a_yPos);
	}

	public static void refreshAd()
	{
		Calls.Add("refreshAd");
	}

	public static void destroyBanner()
	{
		Calls.Add("destroyBanner");
		BannerShown = false;
	}

	// Host hooks: the ad network answering a banner request.
	public static void HostReceiveAd()
	{
		AdMobAndroidManager.RaiseReceived();
	}

	public static void HostFailAd(string a_error)
	{
		AdMobAndroidManager.RaiseFailed(a_error);
	}
}

public class AdMobAndroidManager : MonoBehaviour
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;

	static AdMobAndroidManager()
	{
		EngineHost.Resetting += () =>
		{
			receivedAdEvent = null;
			failedToReceiveAdEvent = null;
		};
	}

	internal static void RaiseReceived()
	{
		if (receivedAdEvent != null)
		{
			receivedAdEvent();
		}
	}

	internal static void RaiseFailed(string a_error)
	{
		if (failedToReceiveAdEvent != null)
		{
			failedToReceiveAdEvent(a_error);
		}
	}
}
