// Stand-in for the Unity engine's Object (not the real engine): identity, "destroyed == null" comparisons,
// Instantiate (hierarchy cloning), delayed Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		static bool IsNull(Object a_o)
		{
			return (object)a_o == null || a_o.m_destroyed;
		}

		public static implicit operator bool(Object a_exists)
		{
			return !IsNull(a_exists);
		}

		public static bool operator ==(Object a_x, Object a_y)
		{
			bool xNull = IsNull(a_x);
			bool yNull = IsNull(a_y);
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(a_x, a_y);
		}

		public static bool operator !=(Object a_x, Object a_y)
		{
			return !(a_x == a_y);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// a plain copy for Instantiate of a non-scene object (textures, materials...)
		internal virtual Object CloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			return copy;
		}

		public static Object Instantiate(Object a_original, Vector3 a_position, Quaternion a_rotation)
		{
			return Engine.Instantiate(a_original, true, a_position, a_rotation);
		}

		public static Object Instantiate(Object a_original)
		{
			return Engine.Instantiate(a_original, false, Vector3.zero, Quaternion.identity);
		}

		// takes effect at the end of the frame
		public static void Destroy(Object a_obj)
		{
			if (IsNull(a_obj))
			{
				return;
			}
			Engine.s_pendingDestroys.Add(a_obj);
		}

		public static void DontDestroyOnLoad(Object a_target)
		{
			GameObject go = a_target as GameObject;
			if (a_target is Component)
			{
				go = ((Component)a_target).m_gameObject;
			}
			if (go != null)
			{
				go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type a_type)
		{
			Object[] found = FindObjectsOfType(a_type);
			return found.Length > 0 ? found[0] : null;
		}

		// FindObjectsOfType as a typed list, for the stand-in's own lookups (cameras, colliders)
		internal static List<T> FindAll<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object obj in FindObjectsOfType(typeof(T)))
			{
				found.Add((T)obj);
			}
			return found;
		}

		// components (or game objects) of that type on active scene objects
		public static Object[] FindObjectsOfType(Type a_type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.s_live)
			{
				if (go.m_destroyed || go.m_isPrefab || !go.m_active)
				{
					continue;
				}
				if (a_type.IsInstanceOfType(go))
				{
					found.Add(go);
					continue;
				}
				foreach (Component c in go.m_components)
				{
					if (!c.m_destroyed && a_type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
			}
			return found.ToArray();
		}
	}

	// The engine's bookkeeping: live objects, behaviours, pending Awake and Destroy, cloning.
	internal static partial class Engine
	{
		internal static List<GameObject> s_live = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> s_pendingAwake = new List<MonoBehaviour>();
		internal static List<Object> s_pendingDestroys = new List<Object>();
		internal static int s_deferAwake;

		// a component was added to a game object (not during cloning)
		internal static void ComponentAdded(GameObject a_go, Component a_c)
		{
			MonoBehaviour b = a_c as MonoBehaviour;
			if (b == null || a_go.m_isPrefab)
			{
				return;
			}
			s_behaviours.Add(b);
			if (a_go.m_active)
			{
				AwakeOrDefer(b);
			}
		}

		internal static void AwakeOrDefer(MonoBehaviour a_b)
		{
			if (s_deferAwake > 0)
			{
				s_pendingAwake.Add(a_b);
			}
			else
			{
				Awake(a_b);
			}
		}

		internal static void Awake(MonoBehaviour a_b)
		{
			if (a_b.m_awoken || a_b.m_destroyed || a_b.m_gameObject.m_isPrefab || !a_b.m_gameObject.m_active)
			{
				return;
			}
			a_b.m_awoken = true;
			Call(a_b, "Awake", null);
		}

		// Awake, in creation order, for what was added while Awake was deferred
		internal static void FlushPendingAwake()
		{
			while (s_deferAwake == 0 && s_pendingAwake.Count > 0)
			{
				MonoBehaviour[] pending = s_pendingAwake.ToArray();
				s_pendingAwake.Clear();
				foreach (MonoBehaviour b in pending)
				{
					Awake(b);
				}
			}
		}

		// an object was made active: its behaviours get their Awake now
		internal static void Activated(GameObject a_go)
		{
			if (a_go.m_isPrefab || a_go.m_destroyed)
			{
				return;
			}
			foreach (Component c in a_go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.m_awoken)
				{
					AwakeOrDefer(b);
				}
			}
		}

		// a game object was put under a prefab: it and its children become part of the prefab
		internal static void MakePrefab(GameObject a_go)
		{
			if (a_go.m_isPrefab)
			{
				return;
			}
			a_go.m_isPrefab = true;
			s_live.Remove(a_go);
			foreach (Component c in a_go.m_components)
			{
				if (c is MonoBehaviour)
				{
					s_behaviours.Remove((MonoBehaviour)c);
				}
			}
			foreach (Transform child in a_go.transform.m_children)
			{
				MakePrefab(child.m_gameObject);
			}
		}

		// the end-of-frame destroys
		internal static void ProcessDestroys()
		{
			List<Object> due = new List<Object>(s_pendingDestroys);
			s_pendingDestroys.Clear();
			foreach (Object o in due)
			{
				DestroyNow(o);
			}
			Prune();
		}

		internal static void Prune()
		{
			s_live.RemoveAll(go => go.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		internal static void DestroyNow(Object a_o)
		{
			if (a_o == null)
			{
				return;
			}
			if (a_o is GameObject)
			{
				DestroyGameObject((GameObject)a_o);
			}
			else if (a_o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + a_o.name + "'.");
			}
			else if (a_o is Component)
			{
				// Destroying a single component here never calls its OnDestroy, unlike Unity,
				// which calls OnDisable (if enabled) and then OnDestroy on a behaviour that had
				// its Awake.
				Component c = (Component)a_o;
				c.m_gameObject.m_components.Remove(c);
				c.m_destroyed = true;
				StopCoroutines(c as MonoBehaviour);
			}
			else
			{
				a_o.m_destroyed = true;
			}
		}

		static void DestroyGameObject(GameObject a_go)
		{
			if (a_go.m_destroyed)
			{
				return;
			}
			Transform t = a_go.transform;
			foreach (Transform child in t.m_children.ToArray())
			{
				DestroyGameObject(child.m_gameObject);
			}
			a_go.m_destroyed = true;
			// Only OnDestroy is called on these behaviours, unlike Unity, which first calls
			// OnDisable on a behaviour that was enabled and active.
			foreach (Component c in a_go.m_components.ToArray())
			{
				// OnDestroy, for a behaviour that had its Awake
				if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed)
				{
					Call((MonoBehaviour)c, "OnDestroy", null);
				}
				c.m_destroyed = true;
				StopCoroutines(c as MonoBehaviour);
			}
			if (t.m_parent != null)
			{
				t.m_parent.m_children.Remove(t);
				t.m_parent = null;
			}
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object a_original, bool a_placed, Vector3 a_position, Quaternion a_rotation)
		{
			if (!a_original)
			{
				throw new ArgumentException("The thing you want to instantiate is null.");
			}
			GameObject source = a_original as GameObject;
			if (a_original is Component)
			{
				source = ((Component)a_original).m_gameObject;
			}
			if (source == null)
			{
				Object copy = a_original.CloneObject();
				copy.name = a_original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject clone = CloneTree(source, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component)
				{
					((Component)pair.Value).Cloned((Component)pair.Key);
				}
			}

			Transform t = clone.transform;
			t.m_localPosition = a_placed ? a_position : source.transform.position;
			t.m_localRotation = (a_placed ? a_rotation : source.transform.rotation).Normalized();
			clone.name = source.name + "(Clone)";

			// the whole copy exists: it joins the scene, then Awake
			foreach (GameObject go in made)
			{
				s_live.Add(go);
				foreach (Component c in go.m_components)
				{
					if (c is MonoBehaviour)
					{
						s_behaviours.Add((MonoBehaviour)c);
					}
				}
			}
			foreach (GameObject go in made)
			{
				if (go.m_active)
				{
					foreach (Component c in go.m_components.ToArray())
					{
						if (c is MonoBehaviour)
						{
							AwakeOrDefer((MonoBehaviour)c);
						}
					}
				}
			}
			return map[a_original];
		}

		static GameObject CloneTree(GameObject a_source, Transform a_parent, Dictionary<Object, Object> a_map, List<GameObject> a_made)
		{
			GameObject go = new GameObject(a_source.name, false);
			a_made.Add(go);
			go.tag = a_source.tag;
			go.layer = a_source.layer;
			go.m_active = a_source.m_active;
			a_map[a_source] = go;
			Transform st = a_source.transform;
			Transform t = go.transform;
			a_map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			if (a_parent != null)
			{
				t.m_parent = a_parent;
				a_parent.m_children.Add(t);
			}
			foreach (Component c in a_source.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				a_map[c] = copy;
			}
			foreach (Transform child in st.m_children)
			{
				CloneTree(child.m_gameObject, t, a_map, a_made);
			}
			return go;
		}

		// Game scripts: what the engine serializes (public or [SerializeField], not [NonSerialized], of a
		// serializable type). Stand-in components (engine and plugin types): every field but delegates.
		static void CopyFields(Component a_source, Component a_copy, Dictionary<Object, Object> a_map)
		{
			if (a_source is Behaviour)
			{
				((Behaviour)a_copy).m_enabled = ((Behaviour)a_source).m_enabled;
			}
			Assembly stubs = typeof(Object).Assembly;
			for (Type type = a_source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				bool isStub = type.Assembly == stubs;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (isStub ? typeof(Delegate).IsAssignableFrom(f.FieldType) : !IsSerialized(f))
					{
						continue;
					}
					f.SetValue(a_copy, CopyValue(f.GetValue(a_source), a_map));
				}
			}
		}

		static bool IsSerialized(FieldInfo a_f)
		{
			if (a_f.IsInitOnly || a_f.IsDefined(typeof(NonSerializedAttribute), false))
			{
				return false;
			}
			if (!a_f.IsPublic && !a_f.IsDefined(typeof(SerializeField), true))
			{
				return false;
			}
			Type t = a_f.FieldType;
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			return IsSerializableElement(t);
		}

		/// <summary>
		/// Fields of a game's own [Serializable] class, or of a struct outside UnityEngine, are
		/// never copied by this stub, so the clone keeps what its constructor and field
		/// initializers set; Unity copies such fields into the clone.
		/// </summary>
		static bool IsSerializableElement(Type a_t)
		{
			return a_t.IsPrimitive || a_t.IsEnum || a_t == typeof(string) || typeof(Object).IsAssignableFrom(a_t)
				|| (a_t.IsValueType && a_t.Namespace == "UnityEngine");
		}

		// object references into the copied hierarchy point at the copy; arrays and lists are new
		static object CopyValue(object a_value, Dictionary<Object, Object> a_map)
		{
			if (a_value is Object)
			{
				Object mapped;
				return a_map.TryGetValue((Object)a_value, out mapped) ? mapped : a_value;
			}
			if (a_value is Array && ((Array)a_value).Rank == 1)
			{
				Array source = (Array)a_value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					copy.SetValue(CopyValue(source.GetValue(i), a_map), i);
				}
				return copy;
			}
			if (a_value != null && a_value.GetType().IsGenericType && a_value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)a_value;
				IList copy = (IList)Activator.CreateInstance(a_value.GetType());
				foreach (object item in source)
				{
					copy.Add(CopyValue(item, a_map));
				}
				return copy;
			}
			return a_value;
		}
	}
}
