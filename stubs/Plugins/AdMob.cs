// Stand-in for the Prime31 AdMob Android plugin (not the real plugin, no real ads): it keeps the
// banner state and a call log; no ad load result ever reaches the game.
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
	public static List<string> Calls = new List<string>();

	static AdMobAndroid()
	{
		EngineHost.Resetting += () =>
		{
			ScreenDensity = 1.0f;
			BannerShown = false;
			Calls.Clear();
		};
	}

	public static void init(string a_publisherId)
	{
		Calls.Add("init");
	}

	public static float getScreenDensity()
	{
		return ScreenDensity;
	}

	public static void createBanner(AdMobAndroidAd a_type, float a_xPos, float a_yPos)
	{
		Calls.Add("createBanner(" + a_type + "," + a_xPos + "," + a_yPos + ")");
		BannerShown = true;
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
}
