// The player's input, one command a line (standard input of the start, or Commands.Execute in tests):
//   tap <name|text>         tap an EZ GUI control found by its GameObject name or its text (enabled
//                           and shown ones first), else the control next to a shown label with that
//                           text (e.g. "tap Sprinting" taps the Buy button of that row), else click
//                           the IMGUI button with that text
//   press <name|text>       press an EZ GUI control (PRESS)
//   release <name|text>     release an EZ GUI control (RELEASE)
//   touch <x> <y> [finger]  put a finger down at a screen point (pixels, y up; finger 0 default)
//   drag <x> <y> [finger]   move a finger that is down
//   up [finger]             lift a finger
//   pad <x> <y> [finger]    the Xperia Play touchpad: finger down (paddrag <x> <y> [finger], padup [finger])
//   click <x> <y> [button]  a mouse button (0 left, the default; 1 right) down and up at a screen
//                           point, and a GUI click there
//   mouse <x> <y>           move the mouse pointer (on PC the player aims at it)
//   mousedown [button]      hold a mouse button down (on PC the left one fires); mouseup [button]
//   key <KeyCode>           press a key for one frame (e.g. key Escape, key JoystickButton0)
//   hold <KeyCode>          hold a key down; letgo <KeyCode> releases it
//   axis <name> <value>     set an input axis (e.g. axis Horizontal 1)
//   type <text>             type into the focused IMGUI text field and the UITextField last tapped
//   wait <seconds>          let the game run
//   slide open|closed       slide the Xperia Play pad open or closed
//   turn left|right         turn the phone to landscape left or right
//   where                   say where the player stands and faces (x and z)
//   load <scene>            load a scene by name, as the editor opens one (this Android build never
//                           loads the activation-code scene, Scenes.CodeScene, from the splash)
//   offer <n>               complete an offer worth n on TapJoy's offers wall: TapJoy's server
//                           credits the user id the game gave it when it showed the offers
//   quit                    end
//   help                    list the commands
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Commands
{
	/// <summary>
	/// The fixed frame step.
	/// </summary>
	public const float Dt = 1.0f / 30.0f;

	/// <summary>
	/// Runs one frame; the start sets it to step, print and pace, tests leave the plain step.
	/// </summary>
	public static Action Frame = () => EngineHost.Step(Dt);

	/// <summary>
	/// Set by "quit".
	/// </summary>
	public static bool QuitRequested;

	/// <summary>
	/// Where messages go (unknown command, nothing to tap ...).
	/// </summary>
	public static Action<string> Say = Console.WriteLine;

	/// <summary>
	/// The web stand-in the start runs (for "offer").
	/// </summary>
	public static GameWebServer Web;

	static UITextField s_lastTextField;

	static Commands()
	{
		EngineHost.Resetting += () =>
		{
			QuitRequested = false;
			s_lastTextField = null;
		};
	}

	public const string Help =
		"commands: tap <name|text>, press <name|text>, release <name|text>, touch <x> <y> [finger], drag <x> <y> [finger], up [finger],\n" +
		"  pad <x> <y> [finger], paddrag <x> <y> [finger], padup [finger], click <x> <y> [button], mouse <x> <y>,\n" +
		"  mousedown [button], mouseup [button], key <KeyCode>, hold <KeyCode>, letgo <KeyCode>,\n" +
		"  axis <name> <value>, type <text>, wait <seconds>, slide open|closed, turn left|right, where, load <scene>,\n" +
		"  offer <n>, quit, help";

	public static void Execute(string a_line)
	{
		string line = a_line.Trim();
		if (line == string.Empty || line.StartsWith("#"))
		{
			return;
		}
		int space = line.IndexOf(' ');
		string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		string[] args = rest == string.Empty ? new string[0] : rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try
		{
			Run(command, rest, args);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Say("bad command: " + line + " (" + e.Message + ")");
		}
	}

	static void Run(string a_command, string a_rest, string[] a_args)
	{
		switch (a_command)
		{
		case "tap":
			Tap(a_rest);
			break;
		case "press":
			Control(a_rest, c => c.HostPress());
			break;
		case "release":
			Control(a_rest, c => c.HostRelease());
			break;
		case "touch":
			Touch(OptionalInt(a_args, 2), Point(a_args), true);
			break;
		case "drag":
			Touch(OptionalInt(a_args, 2), Point(a_args), false);
			break;
		case "up":
			EngineHost.TouchUp(OptionalInt(a_args, 0));
			break;
		case "pad":
			EngineHost.SecondaryTouchDown(OptionalInt(a_args, 2), Point(a_args));
			break;
		case "paddrag":
			EngineHost.SecondaryTouchMove(OptionalInt(a_args, 2), Point(a_args));
			break;
		case "padup":
			EngineHost.SecondaryTouchUp(OptionalInt(a_args, 0));
			break;
		case "click":
			Vector2 point = Point(a_args);
			int button = OptionalInt(a_args, 2);
			EngineHost.MouseMove(point);
			EngineHost.MouseDown(button);
			EngineHost.ClickGUI(new Vector2(point.x, Screen.height - point.y));
			Frame();
			EngineHost.MouseUp(button);
			break;
		case "mouse":
			EngineHost.MouseMove(Point(a_args));
			break;
		case "mousedown":
			EngineHost.MouseDown(OptionalInt(a_args, 0));
			break;
		case "mouseup":
			EngineHost.MouseUp(OptionalInt(a_args, 0));
			break;
		case "key":
			KeyCode key = Key(a_args);
			EngineHost.KeyDown(key);
			Frame();
			EngineHost.KeyUp(key);
			break;
		case "hold":
			EngineHost.KeyDown(Key(a_args));
			break;
		case "letgo":
			EngineHost.KeyUp(Key(a_args));
			break;
		case "axis":
			EngineHost.SetAxis(a_args[0], Number(a_args[1]));
			break;
		case "type":
			EngineHost.TypeText(a_rest);
			if (s_lastTextField)
			{
				s_lastTextField.HostType(a_rest);
			}
			break;
		case "wait":
			Wait(Number(a_args[0]));
			break;
		case "slide":
			AndroidDevice.SliderOpen = a_args[0].ToLowerInvariant() == "open";
			break;
		case "turn":
			iPhoneInput.HostOrientation = a_args[0].ToLowerInvariant() == "right" ? iPhoneOrientation.LandscapeRight : iPhoneOrientation.LandscapeLeft;
			break;
		case "where":
			GameObject player = GameObject.FindWithTag("Player");
			Say(player ? string.Format(CultureInfo.InvariantCulture, "player at x {0:0.0} z {1:0.0}, facing x {2:0.0} z {3:0.0}",
				player.transform.position.x, player.transform.position.z, player.transform.forward.x, player.transform.forward.z) : "no player");
			break;
		case "load":
			Application.LoadLevel(a_rest);
			break;
		case "offer":
			Offer(int.Parse(a_args[0], CultureInfo.InvariantCulture));
			break;
		case "quit":
			QuitRequested = true;
			break;
		case "help":
			Say(Help);
			break;
		default:
			Say("unknown command: " + a_command + " (try help)");
			break;
		}
	}

	/// <summary>
	/// Runs frames for a_seconds of frame time, or until the game or the player quits.
	/// </summary>
	public static void Wait(float a_seconds)
	{
		int frames = (int)Math.Round(a_seconds / Dt);
		for (int i = 0; i < frames && !QuitRequested && !EngineHost.QuitRequested; i++)
		{
			Frame();
		}
	}

	// TapJoy knows the player by the id the game set before showing the offers
	static void Offer(int a_amount)
	{
		string user = AndroidDevice.Calls.FindLast(call => call.StartsWith("setUserID("));
		if (user == null || Web == null)
		{
			Say("no offers shown yet (tap Free Z-Bucks)");
			return;
		}
		Web.AddEarned(user.Substring(10, user.Length - 11), a_amount);
	}

	// A finger down or moving (the scene's FingerManager sends it on to what lies under it).
	static void Touch(int a_finger, Vector2 a_point, bool a_down)
	{
		if (a_down)
		{
			EngineHost.TouchDown(a_finger, a_point);
		}
		else
		{
			EngineHost.TouchMove(a_finger, a_point);
		}
	}

	static void Tap(string a_key)
	{
		AutoSpriteControlBase control = FindControl(a_key);
		if (!control)
		{
			control = FindControlByLabel(a_key);
		}
		if (control)
		{
			UITextField field = control as UITextField;
			if (field)
			{
				s_lastTextField = field;
			}
			control.HostTap();
		}
		else if (!EngineHost.ClickGUIByText(a_key))
		{
			Say("nothing to tap: " + a_key);
		}
	}

	static void Control(string a_key, Action<AutoSpriteControlBase> a_action)
	{
		AutoSpriteControlBase control = FindControl(a_key);
		if (control)
		{
			a_action(control);
		}
		else
		{
			Say("no control: " + a_key);
		}
	}

	/// <summary>
	/// The EZ GUI control whose GameObject name or text is a_key (case ignored): one that is
	/// enabled and shown first, else any.
	/// </summary>
	public static AutoSpriteControlBase FindControl(string a_key)
	{
		AutoSpriteControlBase found = null;
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
		{
			AutoSpriteControlBase control = (AutoSpriteControlBase)obj;
			if (!string.Equals(control.gameObject.name, a_key, StringComparison.OrdinalIgnoreCase) &&
				!string.Equals(control.Text, a_key, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}
			if (control.controlIsEnabled && (!control.renderer || control.renderer.enabled))
			{
				return control;
			}
			if (!found)
			{
				found = control;
			}
		}
		return found;
	}

	/// <summary>
	/// The enabled, shown control nearest in the hierarchy to a shown SpriteText whose text is
	/// a_key: the first one under the label's parent, else under its grandparent, and so on.
	/// </summary>
	static AutoSpriteControlBase FindControlByLabel(string a_key)
	{
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			SpriteText label = (SpriteText)obj;
			if (!string.Equals(label.Text, a_key, StringComparison.OrdinalIgnoreCase) || (label.renderer && !label.renderer.enabled))
			{
				continue;
			}
			for (Transform t = label.transform.parent; t != null; t = t.parent)
			{
				AutoSpriteControlBase control = FirstUsable(t);
				if (control)
				{
					return control;
				}
			}
		}
		return null;
	}

	static AutoSpriteControlBase FirstUsable(Transform a_t)
	{
		AutoSpriteControlBase control = a_t.GetComponent<AutoSpriteControlBase>();
		if (control && control.controlIsEnabled && (!control.renderer || control.renderer.enabled))
		{
			return control;
		}
		for (int i = 0; i < a_t.childCount; i++)
		{
			control = FirstUsable(a_t.GetChild(i));
			if (control)
			{
				return control;
			}
		}
		return null;
	}

	static Vector2 Point(string[] a_args)
	{
		return new Vector2(Number(a_args[0]), Number(a_args[1]));
	}

	static int OptionalInt(string[] a_args, int a_index)
	{
		return a_args.Length > a_index ? int.Parse(a_args[a_index], CultureInfo.InvariantCulture) : 0;
	}

	static float Number(string a_text)
	{
		return float.Parse(a_text, CultureInfo.InvariantCulture);
	}

	static KeyCode Key(string[] a_args)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), a_args[0], true);
	}
}
