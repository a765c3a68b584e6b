using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Registers the scene builders, loads the splash, runs frames
/// at a fixed step with no window, prints what the screen shows and takes the player's commands
/// from standard input (see Commands.cs). Runs on after standard input ends, until "quit" or the
/// game quits.
/// Options: --platform android|pc, --device <model> (R800i or "Sony Ericsson R800i" is an Xperia Play),
/// --slider open|closed, --offline, --no-billing (the device has no in-app billing), --prefs <file>
/// (default game.prefs), --log (echo the game's Debug.Log lines), --fast (do not pace frames in real
/// time), --scene <name> (start in that scene, e.g. OpenFeintExample, instead of the splash),
/// --nag <id> (the web stand-in serves an upsell record with that id, which NagScreen shows once per id),
/// --screen <w>x<h> (default 1024x768).
/// </summary>
public static class Program
{
	static ConcurrentQueue<string> s_input = new ConcurrentQueue<string>();
	static bool s_fast;

	public static int Main(string[] a_args)
	{
		string prefs = "game.prefs";
		string scene = Scenes.First;
		bool log = false;
		string nag = null;
		for (int i = 0; i < a_args.Length; i++)
		{
			string value = i + 1 < a_args.Length ? a_args[i + 1] : string.Empty;
			switch (a_args[i])
			{
			case "--platform":
				EngineHost.Platform = value.ToLowerInvariant() == "pc" ? RuntimePlatform.WindowsPlayer : RuntimePlatform.Android;
				i++;
				break;
			case "--device":
				// The engine reports "<maker> <model>": a bare Xperia Play model gets its maker
				EngineHost.DeviceModel = value.StartsWith("R800") || value.StartsWith("Z1i") ? "Sony Ericsson " + value : value;
				i++;
				break;
			case "--slider":
				AndroidDevice.SliderOpen = value.ToLowerInvariant() == "open";
				i++;
				break;
			case "--offline":
				EngineHost.Reachability = iPhoneNetworkReachability.NotReachable;
				break;
			case "--no-billing":
				IABAndroid.BillingSupported = false;
				break;
			case "--scene":
				scene = value;
				i++;
				break;
			case "--prefs":
				prefs = value;
				i++;
				break;
			case "--log":
				log = true;
				break;
			case "--fast":
				s_fast = true;
				break;
			case "--nag":
				nag = value;
				i++;
				break;
			case "--screen":
				string[] size = value.Split('x');
				EngineHost.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
				i++;
				break;
			default:
				Console.Error.WriteLine("usage: Example [--platform android|pc] [--device <model>] [--slider open|closed] [--offline] [--no-billing] [--prefs <file>] [--log] [--fast] [--scene <name>] [--nag <id>] [--screen <w>x<h>]");
				return 2;
			}
		}

		// The game's web servers: every WWW request goes to the local stand-in
		GameWebServer web = GameWebServer.Start();
		Environment.SetEnvironmentVariable("UNITY_WWW_REDIRECT", web.BaseUrl);
		Commands.Web = web;
		if (nag != null)
		{
			web.SetNag(nag, "http://store.example/full-version", "http://nag.example/nag-" + nag + ".png", true);
		}

		EngineHost.PlayerPrefsFile = Path.GetFullPath(prefs);
		EngineHost.EchoLog = log;
		ScreenPrinter printer = new ScreenPrinter(Console.Out);
		Commands.Frame = () =>
		{
			EngineHost.Step(Commands.Dt);
			printer.AfterFrame();
			if (!s_fast)
			{
				Thread.Sleep((int)(Commands.Dt * 1000));
			}
		};

		Thread reader = new Thread(ReadInput);
		reader.IsBackground = true;
		reader.Start();

		Console.WriteLine(Commands.Help);
		Scenes.RegisterAll();
		Application.LoadLevel(scene);
		while (!Commands.QuitRequested && !EngineHost.QuitRequested)
		{
			string line;
			if (s_input.TryDequeue(out line))
			{
				Console.WriteLine("> " + line);
				Commands.Execute(line);
			}
			else
			{
				Commands.Frame();
			}
		}
		web.Stop();
		return 0;
	}

	static void ReadInput()
	{
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			s_input.Enqueue(line);
		}
	}
}
