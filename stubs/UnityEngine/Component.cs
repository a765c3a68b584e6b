// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (not the real engine): component
// shortcuts, enabled state, coroutines, print, and the reflection-based message calls of the runtime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		// Instantiate hook: called on each copy after its fields were copied from a_original, so a
		// stand-in component can deep-copy state it keeps in its own collections.
		internal virtual void Cloned(Component a_original)
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public Coroutine StartCoroutine(IEnumerator a_routine)
		{
			return Engine.StartCoroutine(this, a_routine);
		}

		public static void print(object a_message)
		{
			Debug.Log(a_message);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	internal static partial class Engine
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// a message method by name on the class or its bases, public or private, with 0 or 1 parameter
		internal static MethodInfo FindMethod(Type a_type, string a_name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_methods.TryGetValue(a_type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				s_methods[a_type] = methods;
			}
			MethodInfo found;
			if (methods.TryGetValue(a_name, out found))
			{
				return found;
			}
			for (Type t = a_type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == a_name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
			}
			methods[a_name] = found;
			return found;
		}

		// calls the message on one behaviour; an exception is logged as the engine does and the frame goes on
		internal static bool Call(MonoBehaviour a_b, string a_name, object a_arg)
		{
			MethodInfo m = FindMethod(a_b.GetType(), a_name);
			if (m == null)
			{
				return false;
			}
			object result = null;
			try
			{
				result = m.Invoke(a_b, m.GetParameters().Length == 1 ? new object[] { a_arg } : null);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e.InnerException, a_b.GetType().Name + "." + a_name);
			}
			catch (ArgumentException e)
			{
				ReportException(e, a_b.GetType().Name + "." + a_name);
			}
			if (result is IEnumerator)
			{
				a_b.StartCoroutine((IEnumerator)result);
			}
			return true;
		}

		internal static void ReportException(Exception a_e, string a_where)
		{
			EngineHost.Errors.Add(a_e);
			Debug.Write(a_e.GetType().Name + ": " + a_e.Message + " (in " + a_where + ")\n" + a_e.StackTrace);
		}

		// the message to every behaviour of an active object that has it; false when nobody had it
		internal static bool Send(GameObject a_go, string a_name, object a_arg)
		{
			if (a_go.m_destroyed || !a_go.m_active || a_go.m_isPrefab)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in a_go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_destroyed && Call(b, a_name, a_arg))
				{
					received = true;
				}
			}
			return received;
		}
	}
}
