// Stand-in for the Unity engine's player loop (not the real engine): EngineHost is the host's way in
// (the console start and the tests): register scenes, make prefabs, step frames, feed input, click the
// IMGUI, read what was drawn, logged and opened.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static bool s_inStep;
		internal static Action<string> s_sceneLoaded;
		internal static Action<string> s_urlOpened;
		internal static Action<string> s_logged;
		static Action s_resetting;
		static GameObject s_mouseTarget;

		// ---- scenes ----

		// build index = registration order; registering a name again replaces its builder
		public static void RegisterScene(string a_name, Action a_build)
		{
			int index = Application.s_sceneNames.IndexOf(a_name);
			if (index >= 0)
			{
				Application.s_sceneBuilders[index] = a_build;
				return;
			}
			Application.s_sceneNames.Add(a_name);
			Application.s_sceneBuilders.Add(a_build);
		}

		public static void ClearScenes()
		{
			Application.s_sceneNames.Clear();
			Application.s_sceneBuilders.Clear();
		}

		public static event Action<string> SceneLoaded
		{
			add { s_sceneLoaded += value; }
			remove { s_sceneLoaded -= value; }
		}

		// ---- objects ----

		// kept aside: not in the scene, never runs, never found; Instantiate makes live copies
		public static GameObject CreatePrefab(string a_name)
		{
			GameObject go = new GameObject(a_name, false);
			go.m_isPrefab = true;
			return go;
		}

		// ---- frames ----

		public static void Step(float a_dt)
		{
			if (s_inStep)
			{
				throw new InvalidOperationException("EngineHost.Step called inside a frame");
			}
			s_inStep = true;
			try
			{
				Application.LoadPending();
				Input.BeginFrame();
				Time.s_deltaTime = a_dt * Time.s_timeScale;
				Time.s_time += Time.s_deltaTime;
				Time.s_realtime += a_dt;
				Time.s_frameCount++;

				RunStarts();
				Time.s_fixedAccumulator += Time.s_deltaTime;
				float fixedStep = Time.s_fixedDeltaTime;
				while (fixedStep > 0 && Time.s_fixedAccumulator >= fixedStep - 1e-5f)
				{
					Time.s_fixedAccumulator -= fixedStep;
					Time.s_inFixedUpdate = true;
					try
					{
						CallAll("FixedUpdate");
						Physics.Simulate(fixedStep);
					}
					finally
					{
						Time.s_inFixedUpdate = false;
					}
				}
				RunStarts();
				CallAll("Update");
				DispatchMouse();
				Engine.RunCoroutines();
				CallAll("LateUpdate");
				GUI.BeginPass();
				CallAll("OnGUI");
				GUI.EndPass();
				Engine.ProcessDestroys();
				Application.LoadPending();
			}
			finally
			{
				s_inStep = false;
			}
		}

		public static void Run(float a_seconds, float a_dt)
		{
			int steps = Math.Max(1, (int)Math.Ceiling(a_seconds / a_dt - 1e-4));
			for (int i = 0; i < steps; i++)
			{
				Step(a_dt);
			}
		}

		static bool Runs(MonoBehaviour a_b)
		{
			GameObject go = a_b.m_gameObject;
			return !a_b.m_destroyed && a_b.m_enabled && go.m_active && !go.m_isPrefab;
		}

		// Start, once, for enabled behaviours that had their Awake (again for what those Starts made)
		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour b in Engine.s_behaviours.ToArray())
				{
					if (!b.m_started && b.m_awoken && Runs(b))
					{
						b.m_started = true;
						any = true;
						Engine.Call(b, "Start", null);
					}
				}
			}
		}

		static void CallAll(string a_message)
		{
			foreach (MonoBehaviour b in Engine.s_behaviours.ToArray())
			{
				if (b.m_started && Runs(b))
				{
					Engine.Call(b, a_message, null);
				}
			}
		}

		// OnMouseDown on the collider under the pointer (cameras by depth), OnMouseDrag while held, OnMouseUp
		// to the same object on release
		static void DispatchMouse()
		{
			if (Input.GetMouseButtonDown(0))
			{
				s_mouseTarget = null;
				foreach (Camera camera in Camera.AllEnabledByDepthDescending())
				{
					RaycastHit hit;
					if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, camera.cullingMask))
					{
						s_mouseTarget = hit.collider.gameObject;
						break;
					}
				}
				if (s_mouseTarget)
				{
					s_mouseTarget.SendEngineMessage("OnMouseDown", null);
				}
			}
			else if (Input.GetMouseButton(0) && s_mouseTarget)
			{
				s_mouseTarget.SendEngineMessage("OnMouseDrag", null);
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (s_mouseTarget)
				{
					s_mouseTarget.SendEngineMessage("OnMouseUp", null);
				}
				s_mouseTarget = null;
			}
		}

		// tests: every object goes (kept ones too), time and input start over; the scene list stays
		public static void Reset()
		{
			foreach (GameObject go in Engine.s_live.ToArray())
			{
				if (go.transform.m_parent == null)
				{
					Engine.DestroyNow(go);
				}
			}
			Engine.s_live.Clear();
			Engine.s_behaviours.Clear();
			Engine.s_pendingAwake.Clear();
			Engine.s_pendingDestroys.Clear();
			Engine.s_coroutines.Clear();
			Engine.s_deferAwake = 0;
			s_mouseTarget = null;
			Time.Reset();
			Application.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reset();
			Random.Reset();
			OpenedUrls.Clear();
			QuitRequested = false;
			Errors.Clear();
			Action resetting = s_resetting;
			if (resetting != null)
			{
				resetting();
			}
		}

		public static event Action Resetting
		{
			add { s_resetting += value; }
			remove { s_resetting -= value; }
		}

		// ---- settings ----

		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string DeviceModel = "Generic Android";
		public static iPhoneNetworkReachability Reachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		public static string PlayerPrefsFile;

		public static void SetScreen(int a_width, int a_height)
		{
			Screen.s_width = a_width;
			Screen.s_height = a_height;
		}

		// ---- input (screen pixels, y up) ----

		public static void TouchDown(int a_fingerId, Vector2 a_screenPos) { Input.s_touches.Down(a_fingerId, a_screenPos); }
		public static void TouchMove(int a_fingerId, Vector2 a_screenPos) { Input.s_touches.Move(a_fingerId, a_screenPos); }
		public static void TouchUp(int a_fingerId) { Input.s_touches.Up(a_fingerId); }
		public static void SecondaryTouchDown(int a_fingerId, Vector2 a_pos) { Input.s_secondary.Down(a_fingerId, a_pos); }
		public static void SecondaryTouchMove(int a_fingerId, Vector2 a_pos) { Input.s_secondary.Move(a_fingerId, a_pos); }
		public static void SecondaryTouchUp(int a_fingerId) { Input.s_secondary.Up(a_fingerId); }
		public static void MouseMove(Vector2 a_screenPos) { Input.s_mousePosition = a_screenPos; }
		public static void MouseDown(int a_button) { Input.HostMouse(a_button, true); }
		public static void MouseUp(int a_button) { Input.HostMouse(a_button, false); }
		public static void KeyDown(KeyCode a_key) { Input.HostKey(a_key, true); }
		public static void KeyUp(KeyCode a_key) { Input.HostKey(a_key, false); }
		public static void SetAxis(string a_axis, float a_value) { Input.s_axes[a_axis] = a_value; }

		// ---- IMGUI (GUI coordinates: y from the top) ----

		// the next OnGUI pass: the first Button containing the point returns true; a TextField there gets focus
		public static void ClickGUI(Vector2 a_guiPoint)
		{
			GUI.s_click = a_guiPoint;
		}

		// clicks the centre of a Button drawn in the last frame with that text
		public static bool ClickGUIByText(string a_text)
		{
			foreach (GuiRecord record in GUI.s_last)
			{
				if (record.Kind == "Button" && record.Text == a_text)
				{
					ClickGUI(record.Rect.center);
					return true;
				}
			}
			return false;
		}

		// appended to the focused TextField on the next OnGUI pass
		public static void TypeText(string a_text)
		{
			GUI.s_typed += a_text;
		}

		// what OnGUI drew in the last frame
		public static List<GuiRecord> LastGui { get { return GUI.s_last; } }

		// ---- app ----

		public static List<string> OpenedUrls = new List<string>();

		public static event Action<string> UrlOpened
		{
			add { s_urlOpened += value; }
			remove { s_urlOpened -= value; }
		}

		public static bool QuitRequested;

		// every Debug.Log / print line (also written to the console when EchoLog is set)
		public static event Action<string> Logged
		{
			add { s_logged += value; }
			remove { s_logged -= value; }
		}

		public static bool EchoLog = true;

		// exceptions thrown by scripts (messages, coroutines): logged and kept here, the frame goes on
		public static List<Exception> Errors = new List<Exception>();
	}
}
