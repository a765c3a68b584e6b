// Stand-in for the Unity engine's GameObject (not the real engine): components, tag, layer, the Unity 3.5
// "active" flag (per object, not inherited), Find by name or tag, and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		static Dictionary<string, Type> s_typesByName = new Dictionary<string, Type>();

		internal List<Component> m_components = new List<Component>();
		Transform m_transform;
		string m_tag = "Untagged";
		int m_layer;
		internal bool m_active = true;
		internal bool m_isPrefab;
		internal bool m_dontDestroyOnLoad;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string a_name) : this(a_name, true)
		{
		}

		// a_live: part of the scene at once (false for prefabs and for copies still being made)
		internal GameObject(string a_name, bool a_live)
		{
			name = a_name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (a_live)
			{
				Engine.s_live.Add(this);
			}
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public string tag
		{
			get { return m_tag; }
			// Any string is stored as the tag here, while Unity throws when the tag is not defined
			// in its tag manager.
			set { m_tag = value; }
		}

		public int layer
		{
			get { return m_layer; }
			// Any int is stored as the layer here, while Unity rejects a value outside 0 to 31
			// with an error.
			set { m_layer = value; }
		}

		// Unity 3.5: each object has its own flag; a child of an inactive object still runs
		public bool active
		{
			get { return m_active; }
			set
			{
				if (m_active == value)
				{
					return;
				}
				m_active = value;
				if (value)
				{
					Engine.Activated(this);
				}
				else
				{
					Engine.StopCoroutines(this);
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type a_type)
		{
			if (m_destroyed)
			{
				return null;
			}
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && a_type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type a_type)
		{
			if (a_type == typeof(Transform))
			{
				return m_transform;
			}
			foreach (RequireComponent require in a_type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_type) == null)
				{
					AddComponent(require.m_type);
				}
			}
			Component c = (Component)Activator.CreateInstance(a_type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.ComponentAdded(this, c);
			return c;
		}

		// the class is found by name in every loaded assembly
		public Component AddComponent(string a_className)
		{
			Type type;
			if (!s_typesByName.TryGetValue(a_className, out type))
			{
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					foreach (Type t in assembly.GetTypes())
					{
						if (t.Name == a_className && typeof(Component).IsAssignableFrom(t) && (t.Namespace == null || t.Namespace == "UnityEngine"))
						{
							type = t;
						}
					}
				}
				if (type == null)
				{
					throw new ArgumentException("AddComponent: no component class named '" + a_className + "'");
				}
				s_typesByName[a_className] = type;
			}
			return AddComponent(type);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		public void SendMessage(string a_methodName, object a_value, SendMessageOptions a_options)
		{
			if (!Engine.Send(this, a_methodName, a_value) && a_options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + a_methodName + " has no receiver!");
			}
		}

		// the runtime's way to send engine messages (OnTriggerEnter, OnMouseDown...) to every behaviour here
		internal void SendEngineMessage(string a_method, object a_arg)
		{
			Engine.Send(this, a_method, a_arg);
		}

		static bool Findable(GameObject a_go)
		{
			return !a_go.m_destroyed && !a_go.m_isPrefab && a_go.m_active;
		}

		// by name, or by a path of names ("Parent/Child"); active objects only
		public static GameObject Find(string a_name)
		{
			string[] path = a_name.Trim('/').Split('/');
			foreach (GameObject go in Engine.s_live)
			{
				if (!Findable(go) || go.name != path[path.Length - 1])
				{
					continue;
				}
				Transform t = go.m_transform;
				bool match = true;
				for (int i = path.Length - 2; match && i >= 0; i--)
				{
					t = t.m_parent;
					match = t != null && t.m_gameObject.name == path[i];
				}
				if (match && (!a_name.StartsWith("/") || t.m_parent == null))
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string a_tag)
		{
			// A tag that is not defined simply finds nothing here and in FindGameObjectsWithTag,
			// unlike Unity, which throws for it.
			foreach (GameObject go in Engine.s_live)
			{
				if (Findable(go) && go.m_tag == a_tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string a_tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.s_live)
			{
				if (Findable(go) && go.m_tag == a_tag)
				{
					found.Add(go);
				}
			}
			return found.ToArray();
		}
	}
}
