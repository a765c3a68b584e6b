using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine (EngineHost.Reset), the shipped settings (Android, online),
/// an own PlayerPrefs file per test, the scene builders of the start and the local web stand-in;
/// the first scene is loaded on the first frame.
/// </summary>
public abstract class GameTestBase : IDisposable
{
	protected const float Dt = Commands.Dt;

	static GameWebServer s_web;
	string m_prefsFile;

	/// <summary>
	/// The game's web servers (one for the whole test run).
	/// </summary>
	protected static GameWebServer Web
	{
		get { return s_web; }
	}

	protected GameTestBase()
	{
		if (s_web == null)
		{
			s_web = GameWebServer.Start();
			Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", s_web.BaseUrl);
		}
		EngineHost.Reset();
		EngineHost.EchoLog = false;
		EngineHost.Platform = RuntimePlatform.Android;
		EngineHost.DeviceModel = "Generic Android";
		EngineHost.Reachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		EngineHost.SetScreen(1024, 768);
		AndroidDevice.SliderOpen = false;
		m_prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		EngineHost.PlayerPrefsFile = m_prefsFile;
		Commands.Frame = () => EngineHost.Step(Dt);
		Scenes.RegisterAll();
		Application.LoadLevel(Scenes.First);
	}

	/// <summary>
	/// The next start of the game: a fresh engine on the same PlayerPrefs file, from the first scene.
	/// </summary>
	protected void Restart()
	{
		EngineHost.Reset();
		Application.LoadLevel(Scenes.First);
	}

	/// <summary>
	/// Runs the game for a_seconds at the fixed step.
	/// </summary>
	protected void Run(float a_seconds)
	{
		EngineHost.Run(a_seconds, Dt);
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		if (File.Exists(m_prefsFile))
		{
			File.Delete(m_prefsFile);
		}
	}
}
