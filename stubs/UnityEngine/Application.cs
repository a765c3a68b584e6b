// Stand-in for the Unity engine's Application and scene loading (not the real engine): platform from the
// host, scenes built by the builders the host registers, OpenURL and Quit recorded for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		OSXWebPlayer,
		OSXDashboardPlayer,
		WindowsWebPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal bool m_done;

		public bool isDone { get { return m_done; } }
	}

	public sealed class Application
	{
		internal static List<string> s_sceneNames = new List<string>();
		internal static List<Action> s_sceneBuilders = new List<Action>();
		internal static int s_loadedLevel = -1;
		internal static string s_loadedLevelName = "";
		internal static int s_pendingLevel = -1;
		internal static List<AsyncOperation> s_pendingOperations = new List<AsyncOperation>();
		internal static bool s_building;

		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		public static void LoadLevel(string a_name)
		{
			LoadLevel(IndexOf(a_name));
		}

		// deferred to the end of the frame (the last call wins); called by the host between frames
		// it loads at the start of the next frame
		public static void LoadLevel(int a_index)
		{
			if (a_index < 0 || a_index >= s_sceneNames.Count)
			{
				throw new ArgumentException("Level " + a_index + " is not in the registered scenes (" + s_sceneNames.Count + ")");
			}
			s_pendingLevel = a_index;
		}

		public static AsyncOperation LoadLevelAsync(string a_name)
		{
			return LoadLevelAsync(IndexOf(a_name));
		}

		public static AsyncOperation LoadLevelAsync(int a_index)
		{
			AsyncOperation operation = new AsyncOperation();
			s_pendingOperations.Add(operation);
			LoadLevel(a_index);
			return operation;
		}

		public static void OpenURL(string a_url)
		{
			EngineHost.OpenedUrls.Add(a_url);
			Action<string> opened = EngineHost.s_urlOpened;
			if (opened != null)
			{
				opened(a_url);
			}
		}

		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		static int IndexOf(string a_name)
		{
			int index = s_sceneNames.IndexOf(a_name);
			if (index < 0)
			{
				throw new ArgumentException("Level '" + a_name + "' is not in the registered scenes");
			}
			return index;
		}

		// end of frame: the level asked for last
		internal static void LoadPending()
		{
			if (s_pendingLevel >= 0)
			{
				int index = s_pendingLevel;
				s_pendingLevel = -1;
				Load(index);
			}
		}

		// every root object not kept with DontDestroyOnLoad goes, then the builder makes the new scene
		// (Awake deferred until it returns, then in creation order)
		static void Load(int a_index)
		{
			List<AsyncOperation> operations = new List<AsyncOperation>(s_pendingOperations);
			s_pendingOperations.Clear();
			foreach (GameObject go in Engine.s_live.ToArray())
			{
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
				{
					Engine.DestroyNow(go);
				}
			}
			Engine.Prune();
			s_loadedLevel = a_index;
			s_loadedLevelName = s_sceneNames[a_index];
			Engine.s_deferAwake++;
			s_building = true;
			try
			{
				s_sceneBuilders[a_index]();
			}
			finally
			{
				s_building = false;
				Engine.s_deferAwake--;
			}
			Engine.FlushPendingAwake();
			foreach (AsyncOperation operation in operations)
			{
				operation.m_done = true;
			}
			Action<string> loaded = EngineHost.s_sceneLoaded;
			if (loaded != null)
			{
				loaded(s_loadedLevelName);
			}
		}

		internal static void Reset()
		{
			s_loadedLevel = -1;
			s_loadedLevelName = "";
			s_pendingLevel = -1;
			s_pendingOperations.Clear();
			s_building = false;
		}
	}
}
