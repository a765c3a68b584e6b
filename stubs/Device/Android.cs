// Stand-in for the Unity engine's Android Java bridge and Android input (not the real engine, no
// Java): a few known Java objects answer from host settings in AndroidDevice (the activity's
// configuration tells whether the Xperia Play pad is slid open), every void call and static call is
// recorded in AndroidDevice.Calls (e.g. TapJoy's "showOffers"), and any other call or field read
// answers default(T).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		// Host settings and records, cleared on EngineHost.Reset.
		public static bool SliderOpen;
		// Calls made through the bridge: "name" without arguments, else "name(arg1,arg2)".
		public static List<string> Calls = new List<string>();

		// Configuration.navigationHidden: 1 = navigation shown (pad slid open), 2 = hidden.
		internal const int NavigationOpen = 1;
		internal const int NavigationHidden = 2;

		static AndroidDevice()
		{
			EngineHost.Resetting += () =>
			{
				SliderOpen = false;
				Calls.Clear();
			};
		}

		internal static void Record(string a_name, object[] a_args)
		{
			Calls.Add(a_args == null || a_args.Length == 0 ? a_name : a_name + "(" + string.Join(",", a_args) + ")");
		}

		// The activity, its resources and configuration (navigationHidden follows SliderOpen).
		internal static AndroidJavaObject NewActivity()
		{
			AndroidJavaObject configuration = new AndroidJavaObject("android.content.res.Configuration");
			configuration.m_values["navigationHidden"] = (Func<object>)(() => SliderOpen ? NavigationOpen : NavigationHidden);
			AndroidJavaObject resources = new AndroidJavaObject("android.content.res.Resources");
			resources.m_values["getConfiguration"] = configuration;
			AndroidJavaObject activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			activity.m_values["getResources"] = resources;
			return activity;
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		internal readonly string m_className;
		// Answers to field reads and calls by name; a Func<object> is asked on every read.
		internal readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		// Set for java.util.List stand-ins: answers "size" and "get".
		internal List<AndroidJavaObject> m_items;

		internal AndroidJavaObject(string a_className)
		{
			m_className = a_className;
		}

		internal static AndroidJavaObject NewList()
		{
			AndroidJavaObject list = new AndroidJavaObject("java.util.ArrayList");
			list.m_items = new List<AndroidJavaObject>();
			return list;
		}

		T Answer<T>(string a_name)
		{
			object value;
			if (!m_values.TryGetValue(a_name, out value))
			{
				return default(T);
			}
			Func<object> ask = value as Func<object>;
			if (ask != null)
			{
				value = ask();
			}
			return value is T ? (T)value : default(T);
		}

		public FieldType Get<FieldType>(string a_fieldName)
		{
			return Answer<FieldType>(a_fieldName);
		}

		public ReturnType Call<ReturnType>(string a_methodName, params object[] a_args)
		{
			if (m_items != null && a_methodName == "size")
			{
				return (ReturnType)(object)m_items.Count;
			}
			if (m_items != null && a_methodName == "get")
			{
				return (ReturnType)(object)m_items[(int)a_args[0]];
			}
			return Answer<ReturnType>(a_methodName);
		}

		public void Call(string a_methodName, params object[] a_args)
		{
			AndroidDevice.Record(a_methodName, a_args);
		}

		public FieldType GetStatic<FieldType>(string a_fieldName)
		{
			return Answer<FieldType>(a_fieldName);
		}

		public ReturnType CallStatic<ReturnType>(string a_methodName, params object[] a_args)
		{
			AndroidDevice.Record(a_methodName, a_args);
			return Answer<ReturnType>(a_methodName);
		}

		public void CallStatic(string a_methodName, params object[] a_args)
		{
			AndroidDevice.Record(a_methodName, a_args);
		}

		public void Dispose()
		{
		}

		public override string ToString()
		{
			return m_className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string a_className) : base(a_className)
		{
			if (a_className == "com.unity3d.player.UnityPlayer")
			{
				m_values["currentActivity"] = AndroidDevice.NewActivity();
			}
			else if (a_className == "com.tapjoy.TapjoyConnect")
			{
				m_values["getTapjoyConnectInstance"] = new AndroidJavaObject("com.tapjoy.TapjoyConnect");
			}
		}
	}

	public sealed class AndroidJNI
	{
		// No Java exception is ever pending.
		public static IntPtr ExceptionOccurred()
		{
			return IntPtr.Zero;
		}

		public static void ExceptionClear()
		{
		}
	}

	public sealed class JavaVM
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	// The Xperia Play's rear touchpad; the host feeds it with EngineHost.SecondaryTouch*.
	public sealed class AndroidInput
	{
		public static int touchCountSecondary
		{
			get { return Input.secondaryTouchesInternal == null ? 0 : Input.secondaryTouchesInternal.Length; }
		}

		public static Touch GetSecondaryTouch(int a_index)
		{
			return Input.secondaryTouchesInternal[a_index];
		}
	}
}
