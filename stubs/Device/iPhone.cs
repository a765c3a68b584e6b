// Stand-in for the Unity 3.x engine's iOS device API and SystemInfo (not the real engine): device
// answers come from host settings (EngineHost.DeviceModel, EngineHost.Reachability and the Host*
// fields here); movies are not played, only recorded in iPhoneUtils.PlayedMovies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum iPhoneGeneration
	{
		Unknown,
		iPhone,
		iPhone3G,
		iPhone3GS,
		iPodTouch1Gen,
		iPodTouch2Gen,
		iPodTouch3Gen,
		iPad1Gen,
		iPhone4,
		iPodTouch4Gen,
		iPad2Gen
	}

	public enum iPhoneNetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaWiFiNetwork,
		// The old engine's obsolete name for the same value as ReachableViaWiFiNetwork.
		ReachableViaLocalAreaNetwork = ReachableViaWiFiNetwork
	}

	public enum iPhoneScreenOrientation
	{
		LandscapeLeft,
		LandscapeRight
	}

	public enum iPhoneOrientation
	{
		LandscapeLeft,
		LandscapeRight
	}

	public enum iPhoneMovieControlMode
	{
		CancelOnInput
	}

	public sealed class iPhoneSettings
	{
		// Host setting, reset on EngineHost.Reset.
		public static iPhoneScreenOrientation screenOrientation = iPhoneScreenOrientation.LandscapeLeft;

		// One id for the whole run (a device keeps its id; EngineHost.Reset does not change it).
		static readonly string s_uniqueIdentifier = Guid.NewGuid().ToString("N");

		static iPhoneSettings()
		{
			EngineHost.Resetting += () =>
			{
				screenOrientation = iPhoneScreenOrientation.LandscapeLeft;
			};
		}

		// Not an iOS device.
		public static iPhoneGeneration generation
		{
			get { return iPhoneGeneration.Unknown; }
		}

		public static iPhoneNetworkReachability internetReachability
		{
			get { return EngineHost.Reachability; }
		}

		public static string uniqueIdentifier
		{
			get { return s_uniqueIdentifier; }
		}
	}

	public sealed class iPhoneInput
	{
		// Host setting: how the device is held; reset on EngineHost.Reset.
		public static iPhoneOrientation HostOrientation = iPhoneOrientation.LandscapeLeft;

		static iPhoneInput()
		{
			EngineHost.Resetting += () => HostOrientation = iPhoneOrientation.LandscapeLeft;
		}

		public static iPhoneOrientation orientation
		{
			get { return HostOrientation; }
		}
	}

	public sealed class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;
	}

	public sealed class iPhoneUtils
	{
		// Movie paths asked to play, in order; cleared on EngineHost.Reset.
		public static List<string> PlayedMovies = new List<string>();

		static iPhoneUtils()
		{
			EngineHost.Resetting += () => PlayedMovies.Clear();
		}

		public static void PlayMovie(string a_path, Color a_bgColor, iPhoneMovieControlMode a_controlMode)
		{
			PlayedMovies.Add(a_path);
		}
	}

	public sealed class SystemInfo
	{
		public static string deviceModel
		{
			get { return EngineHost.DeviceModel; }
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	// Only the namespace is needed (GameSettings imports it).
	internal class GameCenterPlaceholder
	{
	}
}
