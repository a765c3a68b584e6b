using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Prints what a player would see, as it changes: scene loads, and after each frame the lines
/// that appeared ("+") or went away ("-") on screen: IMGUI labels, buttons and fields, SpriteText
/// texts on shown objects, the EZ GUI buttons shown (a pulsing one has the pad's focus), the
/// on-screen sticks and named images shown, GUITexts shown and notifications; also the URLs
/// opened, a quit, the screen turning, the scripts' exceptions and what the game asks of the
/// store, advert and OpenFeint stand-ins (their calls: the store's page, the banner, the
/// dashboard). An object is shown when it is active, its renderer (if any) is enabled and an
/// enabled camera has it in view. After a scene load it waits a few frames for the scene to
/// settle, then prints the whole screen.
/// </summary>
public class ScreenPrinter
{
	const int SettleFrames = 10;

	TextWriter m_out;
	List<string> m_shown = new List<string>();
	int m_movies;
	int m_bridgeCalls;
	int m_settle;
	bool m_quitPrinted;
	int m_errors;
	iPhoneScreenOrientation m_orientation = iPhoneSettings.screenOrientation;
	int[] m_serviceCalls = new int[3];

	public ScreenPrinter(TextWriter a_out)
	{
		m_out = a_out;
		EngineHost.SceneLoaded += SceneLoaded;
		EngineHost.UrlOpened += url => m_out.WriteLine("[url] " + url);
	}

	void SceneLoaded(string a_name)
	{
		m_out.WriteLine("== scene " + a_name);
		m_shown.Clear();
		m_settle = SettleFrames;
	}

	public void AfterFrame()
	{
		if (EngineHost.QuitRequested && !m_quitPrinted)
		{
			m_quitPrinted = true;
			m_out.WriteLine("[quit]");
		}
		// the movies played and TapJoy's offers wall
		for (; m_movies < iPhoneUtils.PlayedMovies.Count; m_movies++)
		{
			m_out.WriteLine("[movie] " + iPhoneUtils.PlayedMovies[m_movies]);
		}
		for (; m_bridgeCalls < AndroidDevice.Calls.Count; m_bridgeCalls++)
		{
			if (AndroidDevice.Calls[m_bridgeCalls] == "showOffers")
			{
				m_out.WriteLine("[tapjoy] offers wall shown");
			}
		}
		for (; m_errors < EngineHost.Errors.Count; m_errors++)
		{
			Exception e = EngineHost.Errors[m_errors];
			m_out.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
		}
		if (iPhoneSettings.screenOrientation != m_orientation)
		{
			m_orientation = iPhoneSettings.screenOrientation;
			m_out.WriteLine("[screen] " + m_orientation);
		}
		List<string>[] services = { IABAndroid.Calls, AdMobAndroid.Calls, OpenFeintAndroid.Calls };
		string[] names = { "[billing] ", "[admob] ", "[openfeint] " };
		for (int i = 0; i < services.Length; i++)
		{
			for (; m_serviceCalls[i] < services[i].Count; m_serviceCalls[i]++)
			{
				m_out.WriteLine(names[i] + OneLine(services[i][m_serviceCalls[i]]));
			}
		}
		if (m_settle > 0)
		{
			m_settle--;
			return;
		}
		List<string> now = Collect();
		List<string> gone = new List<string>(m_shown);
		List<string> added = new List<string>();
		foreach (string line in now)
		{
			if (!gone.Remove(line))
			{
				added.Add(line);
			}
		}
		foreach (string line in gone)
		{
			m_out.WriteLine("  - " + line);
		}
		foreach (string line in added)
		{
			m_out.WriteLine("  + " + line);
		}
		m_shown = now;
	}

	/// <summary>
	/// The screen now, one line per thing shown.
	/// </summary>
	public static List<string> Collect()
	{
		List<string> lines = new List<string>();
		List<Camera> cameras = new List<Camera>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(Camera)))
		{
			if (((Camera)obj).enabled)
			{
				cameras.Add((Camera)obj);
			}
		}

		HashSet<GameObject> notices = new HashSet<GameObject>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(NotificationObj)))
		{
			GameObject text = ((NotificationObj)obj).m_text;
			if (text)
			{
				notices.Add(text);
			}
		}

		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText)))
		{
			SpriteText text = (SpriteText)obj;
			if (string.IsNullOrEmpty(text.Text) || (text.renderer && !text.renderer.enabled) || text.GetComponent<UITextField>() ||
				!InView(text.gameObject, cameras))
			{
				continue;
			}
			if (notices.Contains(text.gameObject))
			{
				lines.Add("[notice] " + OneLine(text.Text));
			}
			else
			{
				lines.Add("[text] " + text.gameObject.name + ": " + OneLine(text.Text));
			}
		}

		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
		{
			AutoSpriteControlBase control = (AutoSpriteControlBase)obj;
			bool shown = control.renderer ? control.renderer.enabled : control.controlIsEnabled;
			if (!shown || control is UIProgressBar || !InView(control.gameObject, cameras))
			{
				continue;
			}
			string state = control.controlIsEnabled ? string.Empty : " (disabled)";
			iTween pulse = control.GetComponent<iTween>();
			if (pulse && pulse.enabled)
			{
				state += " (pulsing)";
			}
			UIRadioBtn radio = control as UIRadioBtn;
			if (control is UITextField)
			{
				lines.Add("[field] " + control.gameObject.name + ": " + OneLine(control.Text) + state);
			}
			else if (radio)
			{
				lines.Add("[radio] " + OneLine(control.Text) + (radio.Value ? " (selected)" : string.Empty) + state);
			}
			else if (!string.IsNullOrEmpty(control.Text))
			{
				lines.Add("[button] " + OneLine(control.Text) + state);
			}
		}

		foreach (System.Type type in new System.Type[] { typeof(ThumbLeft), typeof(ThumbRight) })
		{
			foreach (GameObject stick in Shown(type, cameras))
			{
				if (stick.renderer && stick.renderer.enabled)
				{
					lines.Add("[stick] " + stick.name);
				}
			}
		}

		foreach (GameObject image in Shown(typeof(Renderer), cameras))
		{
			Texture texture = image.renderer.sharedMaterial.mainTexture;
			if (texture && !string.IsNullOrEmpty(texture.name))
			{
				lines.Add("[image] " + image.name + ": " + texture.name);
			}
		}

		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
		{
			GUIText text = (GUIText)obj;
			if (text.enabled && !string.IsNullOrEmpty(text.text))
			{
				lines.Add("[guitext] " + OneLine(text.text));
			}
		}

		foreach (GuiRecord record in EngineHost.LastGui)
		{
			if (record.Kind == "TextField" || (record.Kind != "DrawTexture" && !string.IsNullOrEmpty(record.Text)))
			{
				lines.Add("[gui " + record.Kind + "] " + OneLine(record.Text ?? string.Empty));
			}
		}
		// in a level: its HUD images and bars and what its camera sees
		LevelPrinter.Collect(lines, cameras);
		return lines;
	}

	/// <summary>
	/// True when some camera has the object's position in view (or there is no camera).
	/// </summary>
	public static bool InView(GameObject a_obj, List<Camera> a_cameras)
	{
		if (a_cameras.Count == 0)
		{
			return true;
		}
		foreach (Camera camera in a_cameras)
		{
			Vector3 p = camera.WorldToScreenPoint(a_obj.transform.position);
			if (p.z >= camera.nearClipPlane && p.z <= camera.farClipPlane && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The objects holding a component of a_type that a camera has in view (a renderer only while
	/// enabled).
	/// </summary>
	public static List<GameObject> Shown(Type a_type, List<Camera> a_cameras)
	{
		List<GameObject> shown = new List<GameObject>();
		foreach (UnityEngine.Object obj in UnityEngine.Object.FindObjectsOfType(a_type))
		{
			GameObject gameObject = ((Component)obj).gameObject;
			if ((!(obj is Renderer) || ((Renderer)obj).enabled) && InView(gameObject, a_cameras))
			{
				shown.Add(gameObject);
			}
		}
		return shown;
	}

	static string OneLine(string a_text)
	{
		return a_text.Replace("\r", string.Empty).Replace("\n", " | ");
	}
}
