// Stand-in for the Unity engine's Input and Screen (not the real engine): the host feeds presses, touches
// and axes through EngineHost; each frame turns them into Down/Up flags and touch phases.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		None,
		Return,
		Pause,
		Escape,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		RightShift,
		LeftShift,
		Menu,
		JoystickButton0,
		JoystickButton1,
		JoystickButton2,
		JoystickButton3
	}

	public struct Touch
	{
		internal int m_fingerId;
		internal Vector2 m_position;
		internal TouchPhase m_phase;

		public int fingerId { get { return m_fingerId; } }
		public Vector2 position { get { return m_position; } }
		public TouchPhase phase { get { return m_phase; } }
	}

	// fingers the host put down: Began on the next frame, then Moved/Stationary, Ended after the lift
	internal sealed class TouchSet
	{
		sealed class Finger
		{
			public int m_id;
			public Vector2 m_position;
			public Vector2 m_last;
			public bool m_begin;
			public bool m_end;
			public TouchPhase m_phase;
		}

		List<Finger> m_fingers = new List<Finger>();
		internal Touch[] m_touches = new Touch[0];

		Finger Find(int a_id)
		{
			foreach (Finger f in m_fingers)
			{
				if (f.m_id == a_id && !f.m_end)
				{
					return f;
				}
			}
			return null;
		}

		internal void Down(int a_id, Vector2 a_position)
		{
			Finger f = Find(a_id);
			if (f == null)
			{
				f = new Finger();
				f.m_id = a_id;
				f.m_last = a_position;
				f.m_begin = true;
				m_fingers.Add(f);
			}
			f.m_position = a_position;
		}

		internal void Move(int a_id, Vector2 a_position)
		{
			Finger f = Find(a_id);
			if (f != null)
			{
				f.m_position = a_position;
			}
		}

		internal void Up(int a_id)
		{
			Finger f = Find(a_id);
			if (f != null)
			{
				f.m_end = true;
			}
		}

		internal void Update()
		{
			m_fingers.RemoveAll(f => f.m_phase == TouchPhase.Ended && !f.m_begin);
			List<Touch> touches = new List<Touch>();
			foreach (Finger f in m_fingers)
			{
				if (f.m_begin)
				{
					f.m_begin = false;
					f.m_phase = TouchPhase.Began;
					f.m_last = f.m_position;
				}
				else if (f.m_end)
				{
					// A lifted finger always reports Ended, and Canceled is never produced here,
					// while Unity gives Canceled when the system stops tracking a touch.
					f.m_phase = TouchPhase.Ended;
				}
				else
				{
					f.m_phase = f.m_position != f.m_last ? TouchPhase.Moved : TouchPhase.Stationary;
				}
				Touch t = new Touch();
				t.m_fingerId = f.m_id;
				t.m_position = f.m_position;
				t.m_phase = f.m_phase;
				touches.Add(t);
				f.m_last = f.m_position;
			}
			m_touches = touches.ToArray();
		}

		internal void Clear()
		{
			m_fingers.Clear();
			m_touches = new Touch[0];
		}
	}

	public sealed class Input
	{
		internal static TouchSet s_touches = new TouchSet();
		internal static TouchSet s_secondary = new TouchSet();
		// the Xperia Play touchpad's touches this frame (AndroidInput reads them)
		internal static Touch[] secondaryTouchesInternal = new Touch[0];

		static List<KeyValuePair<KeyCode, bool>> s_keyEvents = new List<KeyValuePair<KeyCode, bool>>();
		static HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
		static List<KeyValuePair<int, bool>> s_mouseEvents = new List<KeyValuePair<int, bool>>();
		static bool[] s_mouseHeld = new bool[3];
		static bool[] s_mouseDown = new bool[3];
		static bool[] s_mouseUp = new bool[3];
		internal static Vector3 s_mousePosition;
		internal static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static Touch[] touches { get { return (Touch[])s_touches.m_touches.Clone(); } }
		public static Vector3 mousePosition { get { return s_mousePosition; } }

		public static bool GetMouseButton(int a_button) { return s_mouseHeld[a_button]; }
		public static bool GetMouseButtonDown(int a_button) { return s_mouseDown[a_button]; }
		public static bool GetMouseButtonUp(int a_button) { return s_mouseUp[a_button]; }

		public static bool GetKey(KeyCode a_key) { return s_keysHeld.Contains(a_key); }
		public static bool GetKeyDown(KeyCode a_key) { return s_keysDown.Contains(a_key); }
		public static bool GetKeyUp(KeyCode a_key) { return s_keysUp.Contains(a_key); }
		public static bool GetKeyDown(string a_name) { return GetKeyDown(KeyFromName(a_name)); }

		// what the host set, 0 for an axis it never set
		public static float GetAxis(string a_axisName)
		{
			float value;
			// Unity throws an ArgumentException for an axis name that is not set up in its input
			// settings; here any name is accepted and an unset one reads 0.
			return s_axes.TryGetValue(a_axisName, out value) ? value : 0;
		}

		// the engine's key names as the game uses them: "a".."z" and "0".."9"
		static KeyCode KeyFromName(string a_name)
		{
			if (a_name.Length == 1 && a_name[0] >= 'a' && a_name[0] <= 'z')
			{
				return KeyCode.A + (a_name[0] - 'a');
			}
			if (a_name.Length == 1 && a_name[0] >= '0' && a_name[0] <= '9')
			{
				return KeyCode.Alpha0 + (a_name[0] - '0');
			}
			// Names Unity accepts, such as "space" or "return", reach this throw here, since only
			// one lowercase letter or one digit is mapped.
			throw new ArgumentException("Input Key named: " + a_name + " is unknown");
		}

		internal static void HostKey(KeyCode a_key, bool a_down)
		{
			s_keyEvents.Add(new KeyValuePair<KeyCode, bool>(a_key, a_down));
		}

		internal static void HostMouse(int a_button, bool a_down)
		{
			s_mouseEvents.Add(new KeyValuePair<int, bool>(a_button, a_down));
		}

		// start of a frame: what the host did since the last frame becomes this frame's input
		internal static void BeginFrame()
		{
			s_keysDown.Clear();
			s_keysUp.Clear();
			foreach (KeyValuePair<KeyCode, bool> e in s_keyEvents)
			{
				if (e.Value && s_keysHeld.Add(e.Key))
				{
					s_keysDown.Add(e.Key);
				}
				else if (!e.Value && s_keysHeld.Remove(e.Key))
				{
					s_keysUp.Add(e.Key);
				}
			}
			s_keyEvents.Clear();
			for (int i = 0; i < 3; i++)
			{
				s_mouseDown[i] = false;
				s_mouseUp[i] = false;
			}
			foreach (KeyValuePair<int, bool> e in s_mouseEvents)
			{
				if (e.Value && !s_mouseHeld[e.Key])
				{
					s_mouseHeld[e.Key] = true;
					s_mouseDown[e.Key] = true;
				}
				else if (!e.Value && s_mouseHeld[e.Key])
				{
					s_mouseHeld[e.Key] = false;
					s_mouseUp[e.Key] = true;
				}
			}
			s_mouseEvents.Clear();
			s_touches.Update();
			s_secondary.Update();
			secondaryTouchesInternal = s_secondary.m_touches;
		}

		internal static void Reset()
		{
			s_touches.Clear();
			s_secondary.Clear();
			secondaryTouchesInternal = new Touch[0];
			s_keyEvents.Clear();
			s_keysHeld.Clear();
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_mouseEvents.Clear();
			s_mouseHeld = new bool[3];
			s_mouseDown = new bool[3];
			s_mouseUp = new bool[3];
			s_mousePosition = Vector3.zero;
			s_axes.Clear();
		}
	}

	public sealed class Screen
	{
		internal static int s_width = 1024;
		internal static int s_height = 768;
		static bool s_fullScreen = true;
		static bool s_showCursor = true;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }

		public static bool fullScreen
		{
			get { return s_fullScreen; }
			// The value is only stored, unlike Unity, where setting it switches the display
			// between full screen and windowed.
			set { s_fullScreen = value; }
		}

		public static bool showCursor
		{
			get { return s_showCursor; }
			// The value is only stored, unlike Unity, where setting it hides or shows the system
			// cursor.
			set { s_showCursor = value; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = s_width;
				r.height = s_height;
				// Fixed at 60 here, unlike Unity, which reports the display's own refresh rate.
				r.refreshRate = 60;
				return r;
			}
		}
	}
}
