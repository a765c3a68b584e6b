using System;
using System.Collections.Generic;
using System.Globalization;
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
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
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

	/// <summary>
	/// Runs the game until a_done holds (checked every tenth of a second), at most a_seconds.
	/// </summary>
	protected void RunUntil(Func<bool> a_done, float a_seconds)
	{
		for (float t = 0; t < a_seconds && !a_done(); t += 0.1f)
		{
			Run(0.1f);
		}
	}

	/// <summary>
	/// The Game level loaded straight after the splash (whose kept objects it needs), on PC when a_pc.
	/// </summary>
	protected void EnterLevel(bool a_pc = false)
	{
		if (a_pc)
		{
			EngineHost.Platform = RuntimePlatform.WindowsPlayer;
		}
		Run(1);
		Application.LoadLevel("Game");
		Run(0.5f);
	}

	/// <summary>
	/// The start's commands, all in the same frame.
	/// </summary>
	protected static void Play(params string[] a_commands)
	{
		foreach (string command in a_commands)
		{
			Commands.Execute(command);
		}
	}

	/// <summary>
	/// The device is an Xperia Play, its slider open or closed.
	/// </summary>
	protected static void Xperia(bool a_sliderOpen)
	{
		EngineHost.DeviceModel = "Sony Ericsson R800i";
		AndroidDevice.SliderOpen = a_sliderOpen;
	}

	/// <summary>
	/// What the screen shows now (see ScreenPrinter).
	/// </summary>
	protected static List<string> Shown()
	{
		return ScreenPrinter.Collect();
	}

	/// <summary>
	/// The text of the label (SpriteText) tagged a_tag, on the HUD or the menu.
	/// </summary>
	protected static string Label(string a_tag)
	{
		return GameObject.FindWithTag(a_tag).GetComponent<SpriteText>().Text;
	}

	/// <summary>
	/// The text of the notification box.
	/// </summary>
	protected static string Notice()
	{
		return GameObject.FindWithTag("NotificationObj").GetComponent<NotificationObj>().m_text.GetComponent<SpriteText>().Text;
	}

	protected static Player ThePlayer
	{
		get { return GameObject.FindWithTag("Player").GetComponent<Player>(); }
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
