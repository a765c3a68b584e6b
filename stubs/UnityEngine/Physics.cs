// Stand-in for the Unity engine's physics (not the real engine): Physics queries (Raycast/Linecast/RaycastAll), colliders
// (box, sphere, capsule), Rigidbody, Collision, Joint/HingeJoint, and the fixed-step Simulate that moves
// bodies and sends OnTriggerEnter/Stay/Exit and OnCollisionEnter/Exit. Shapes are world-space boxes (OBB) and
// capsules (a sphere is a capsule of zero length).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		private Vector3 m_point;
		private float m_distance;
		private Collider m_collider;

		internal RaycastHit(Vector3 a_point, float a_distance, Collider a_collider)
		{
			m_point = a_point;
			m_distance = a_distance;
			m_collider = a_collider;
		}

		public Vector3 point { get { return m_point; } }
		public float distance { get { return m_distance; } }
		public Collider collider { get { return m_collider; } }

		// Like the engine: the body's transform when the collider belongs to a rigidbody, else the collider's own.
		public Transform transform
		{
			get
			{
				if (m_collider == null)
				{
					return null;
				}
				Rigidbody t_body = m_collider.attachedRigidbody;
				return t_body != null ? t_body.transform : m_collider.transform;
			}
		}
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		// The Rigidbody on this object or the nearest one up the parent chain.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t_node = transform; t_node != null; t_node = t_node.parent)
				{
					Rigidbody t_body = t_node.GetComponent<Rigidbody>();
					if (t_body != null)
					{
						return t_body;
					}
				}
				return null;
			}
		}

		internal virtual Physics.Shape GetShape()
		{
			return Physics.MakeBox(this, new Vector3(1, 1, 1));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1, 1, 1);

		internal override Physics.Shape GetShape() { return Physics.MakeBox(this, size); }
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;

		internal override Physics.Shape GetShape()
		{
			Vector3 t_scale = transform.lossyScale;
			Vector3 t_centre = transform.position;
			float t_max = Math.Max(Math.Abs(t_scale.x), Math.Max(Math.Abs(t_scale.y), Math.Abs(t_scale.z)));
			return Physics.MakeCapsule(t_centre, t_centre, radius * t_max);
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2.0f;

		// Upright along the local Y axis.
		internal override Physics.Shape GetShape()
		{
			Vector3 t_scale = transform.lossyScale;
			float t_radial = Math.Max(Math.Abs(t_scale.z), Math.Abs(t_scale.x));
			float t_r = radius * t_radial;
			float t_half = Math.Max(0.0f, height * Math.Abs(t_scale.y) * 0.5f - t_r);
			Vector3 t_centre = transform.position;
			Vector3 t_dir = transform.rotation * new Vector3(0, 1, 0);
			return Physics.MakeCapsule(t_centre - t_dir * t_half, t_centre + t_dir * t_half, t_r);
		}
	}

	public sealed class Rigidbody : Component
	{
		internal Vector3? m_stepPosition;	// where the last physics step left it

		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
	}

	public class Collision
	{
		internal Collision(Collider a_other)
		{
			collider = a_other;
		}

		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	// Joints hold only their settings; nothing is simulated or broken.
	public class Joint : Component
	{
		public float breakForce { get; set; } = float.PositiveInfinity;
	}

	public sealed class HingeJoint : Joint
	{
	}

	public sealed class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		// Pairs that touched in the last step: key -> true for a trigger pair, false for a collision pair.
		private static Dictionary<Pair, bool> s_pairs = new Dictionary<Pair, bool>();

		static Physics()
		{
			EngineHost.Resetting += () => { s_pairs.Clear(); };
		}

		// ---- queries ----

		public static bool Raycast(Vector3 a_origin, Vector3 a_direction, out RaycastHit a_hitInfo, float a_distance, int a_layerMask)
		{
			a_hitInfo = new RaycastHit();
			bool t_found = false;
			foreach (RaycastHit t_hit in Cast(a_origin, a_direction, a_distance, a_layerMask))
			{
				if (!t_found || t_hit.distance < a_hitInfo.distance)
				{
					a_hitInfo = t_hit;
					t_found = true;
				}
			}
			return t_found;
		}

		public static bool Raycast(Ray a_ray, out RaycastHit a_hitInfo, float a_distance, int a_layerMask)
		{
			return Raycast(a_ray.origin, a_ray.direction, out a_hitInfo, a_distance, a_layerMask);
		}

		public static bool Linecast(Vector3 a_start, Vector3 a_end, out RaycastHit a_hitInfo, int a_layerMask)
		{
			Vector3 t_delta = a_end - a_start;
			return Raycast(a_start, t_delta, out a_hitInfo, t_delta.magnitude, a_layerMask);
		}

		// Hits in no particular order (collider order), like the engine.
		public static RaycastHit[] RaycastAll(Vector3 a_origin, Vector3 a_direction, float a_distance, int a_layerMask)
		{
			return Cast(a_origin, a_direction, a_distance, a_layerMask).ToArray();
		}

		// Triggers are hit too; a ray starting inside a collider does not hit that collider.
		private static List<RaycastHit> Cast(Vector3 a_origin, Vector3 a_direction, float a_distance, int a_layerMask)
		{
			List<RaycastHit> t_hits = new List<RaycastHit>();
			float t_len = a_direction.magnitude;
			if (t_len < 1e-8f)
			{
				return t_hits;
			}
			Vector3 t_dir = a_direction * (1.0f / t_len);
			foreach (Collider t_collider in Object.FindAll<Collider>())
			{
				if ((a_layerMask & (1 << t_collider.gameObject.layer)) == 0)
				{
					continue;
				}
				float t_t;
				if (RayShape(t_collider.GetShape(), a_origin, t_dir, out t_t) && t_t <= a_distance)
				{
					t_hits.Add(new RaycastHit(a_origin + t_dir * t_t, t_t, t_collider));
				}
			}
			return t_hits;
		}

		// ---- simulation ----

		// One fixed step: moves non-kinematic bodies (gravity, velocity; a move that would push a solid collider
		// into a solid it did not touch before is cancelled and the velocity cleared; a script's move into static geometry
		// is undone), then sends trigger and collision messages for pairs that started, kept or stopped touching.
		internal static void Simulate(float a_dt)
		{
			List<Collider> t_colliders = Object.FindAll<Collider>();
			int t_count = t_colliders.Count;
			Rigidbody[] t_bodies = new Rigidbody[t_count];
			Shape[] t_shapes = new Shape[t_count];
			for (int i = 0; i < t_count; i++)
			{
				t_bodies[i] = t_colliders[i].attachedRigidbody;
				t_shapes[i] = t_colliders[i].GetShape();
			}

			foreach (Object t_object in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody t_body = t_object as Rigidbody;
				if (t_body == null || t_body.isKinematic)
				{
					continue;
				}
				// A script's move since the last step that pushes a solid collider into static geometry (a solid with no
				// rigidbody) it did not touch before is undone: the x part alone is kept, else the z part alone, else none.
				Vector3 t_new = t_body.transform.position;
				if (t_body.m_stepPosition.HasValue && t_new != t_body.m_stepPosition.Value)
				{
					Vector3 t_old = t_body.m_stepPosition.Value;
					bool[] t_was = MoveTo(t_body, t_old, t_colliders, t_bodies, t_shapes);
					foreach (Vector3 t_try in new Vector3[] { t_new, new Vector3(t_new.x, t_new.y, t_old.z), new Vector3(t_old.x, t_new.y, t_new.z), t_old })
					{
						if (!NewStaticContact(t_was, MoveTo(t_body, t_try, t_colliders, t_bodies, t_shapes), t_bodies))
						{
							break;
						}
					}
				}
				Vector3 t_velocity = t_body.velocity;
				if (t_body.useGravity)
				{
					t_velocity = t_velocity + gravity * a_dt;
				}
				t_body.velocity = t_velocity;
				Vector3 t_move = t_velocity * a_dt;
				t_body.m_stepPosition = t_body.transform.position;
				if (t_move.sqrMagnitude == 0.0f)
				{
					continue;
				}
				bool[] t_before = SolidContacts(t_body, t_colliders, t_bodies, t_shapes);
				bool[] t_after = MoveTo(t_body, t_body.transform.position + t_move, t_colliders, t_bodies, t_shapes);
				for (int i = 0; i < t_count; i++)
				{
					if (t_after[i] && !t_before[i])
					{
						MoveTo(t_body, t_body.transform.position - t_move, t_colliders, t_bodies, t_shapes);
						t_body.velocity = new Vector3(0, 0, 0);
						break;
					}
				}
				t_body.m_stepPosition = t_body.transform.position;
			}

			// Pairs touching now. Colliders of one body never pair (without bodies: of one object or of an object and its child). Trigger pairs need no rigidbody (lenient);
			// collision pairs need a non-kinematic body on one side.
			Dictionary<Pair, bool> t_now = new Dictionary<Pair, bool>();
			List<Pair> t_order = new List<Pair>();
			for (int i = 0; i < t_count; i++)
			{
				for (int j = i + 1; j < t_count; j++)
				{
					if (t_bodies[i] != null && ReferenceEquals(t_bodies[i], t_bodies[j]))
					{
						continue;
					}
					bool t_trigger = t_colliders[i].isTrigger || t_colliders[j].isTrigger;
					if (!t_trigger && !IsDynamic(t_bodies[i]) && !IsDynamic(t_bodies[j]))
					{
						continue;
					}
					if (!Overlap(t_shapes[i], t_shapes[j]) || (t_bodies[i] == null && t_bodies[j] == null && Related(t_colliders[i].transform, t_colliders[j].transform)))
					{
						continue;
					}
					Pair t_pair = new Pair(t_colliders[i], t_colliders[j], t_trigger);
					t_now[t_pair] = t_trigger;
					t_order.Add(t_pair);
				}
			}

			HashSet<Collider> t_live = new HashSet<Collider>(t_colliders);
			Dictionary<Pair, bool> t_previous = s_pairs;
			s_pairs = t_now;
			foreach (Pair t_pair in t_order)
			{
				bool t_was = t_previous.ContainsKey(t_pair);
				if (t_pair.m_trigger)
				{
					SendBoth(t_pair, t_was ? "OnTriggerStay" : "OnTriggerEnter");
				}
				else if (!t_was)
				{
					SendBoth(t_pair, "OnCollisionEnter");
				}
			}
			// A pair whose collider was destroyed or deactivated ends silently, like the engine.
			foreach (Pair t_pair in t_previous.Keys)
			{
				if (!t_now.ContainsKey(t_pair) && t_live.Contains(t_pair.m_a) && t_live.Contains(t_pair.m_b))
				{
					SendBoth(t_pair, t_pair.m_trigger ? "OnTriggerExit" : "OnCollisionExit");
				}
			}
		}

		private static bool Related(Transform a_a, Transform a_b)
		{
			for (Transform t_node = a_a; t_node != null; t_node = t_node.parent)
			{
				if (ReferenceEquals(t_node, a_b))
				{
					return true;
				}
			}
			for (Transform t_node = a_b; t_node != null; t_node = t_node.parent)
			{
				if (ReferenceEquals(t_node, a_a))
				{
					return true;
				}
			}
			return false;
		}

		private static bool IsDynamic(Rigidbody a_body)
		{
			return a_body != null && !a_body.isKinematic;
		}

		// Places the body, refreshes its shapes and returns its solid contacts there.
		private static bool[] MoveTo(Rigidbody a_body, Vector3 a_position, List<Collider> a_colliders, Rigidbody[] a_bodies, Shape[] a_shapes)
		{
			a_body.transform.position = a_position;
			for (int i = 0; i < a_colliders.Count; i++)
			{
				if (ReferenceEquals(a_bodies[i], a_body))
				{
					a_shapes[i] = a_colliders[i].GetShape();
				}
			}
			return SolidContacts(a_body, a_colliders, a_bodies, a_shapes);
		}

		private static bool NewStaticContact(bool[] a_before, bool[] a_after, Rigidbody[] a_bodies)
		{
			for (int i = 0; i < a_after.Length; i++)
			{
				if (a_after[i] && !a_before[i] && a_bodies[i] == null)
				{
					return true;
				}
			}
			return false;
		}

		private static bool[] SolidContacts(Rigidbody a_body, List<Collider> a_colliders, Rigidbody[] a_bodies, Shape[] a_shapes)
		{
			bool[] t_result = new bool[a_colliders.Count];
			for (int i = 0; i < a_colliders.Count; i++)
			{
				if (!ReferenceEquals(a_bodies[i], a_body) || a_colliders[i].isTrigger)
				{
					continue;
				}
				for (int j = 0; j < a_colliders.Count; j++)
				{
					if (!t_result[j] && !ReferenceEquals(a_bodies[j], a_body) && !a_colliders[j].isTrigger && Overlap(a_shapes[i], a_shapes[j]))
					{
						t_result[j] = true;
					}
				}
			}
			return t_result;
		}

		private static void SendBoth(Pair a_pair, string a_message)
		{
			Send(a_pair.m_a, a_pair.m_b, a_message);
			Send(a_pair.m_b, a_pair.m_a, a_message);
		}

		// To the collider's object, and also to its rigidbody's object when that is another one.
		private static void Send(Collider a_to, Collider a_other, string a_message)
		{
			if (a_to == null || a_other == null)
			{
				return;
			}
			object t_arg = a_message.StartsWith("OnCollision", StringComparison.Ordinal) ? (object)new Collision(a_other) : a_other;
			GameObject t_target = a_to.gameObject;
			Rigidbody t_body = a_to.attachedRigidbody;
			t_target.SendEngineMessage(a_message, t_arg);
			if (t_body != null && t_body.gameObject != t_target && t_body.gameObject != null)
			{
				t_body.gameObject.SendEngineMessage(a_message, t_arg);
			}
		}

		private struct Pair : IEquatable<Pair>
		{
			public Collider m_a;
			public Collider m_b;
			public bool m_trigger;

			public Pair(Collider a_a, Collider a_b, bool a_trigger)
			{
				m_a = a_a;
				m_b = a_b;
				m_trigger = a_trigger;
			}

			public bool Equals(Pair a_other)
			{
				return m_trigger == a_other.m_trigger
					&& ((ReferenceEquals(m_a, a_other.m_a) && ReferenceEquals(m_b, a_other.m_b))
						|| (ReferenceEquals(m_a, a_other.m_b) && ReferenceEquals(m_b, a_other.m_a)));
			}

			public override bool Equals(object a_other) { return a_other is Pair && Equals((Pair)a_other); }

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(m_b);
			}
		}

		// ---- shapes ----

		internal struct Shape
		{
			public bool m_box;
			public Vector3 m_centre;
			public Vector3[] m_axes;	// box: unit axes
			public float[] m_half;		// box: half extents along the axes
			public Vector3 m_p0;		// capsule segment (equal ends for a sphere)
			public Vector3 m_p1;
			public float m_radius;
			public Vector3 m_min;		// world bounds
			public Vector3 m_max;
		}

		internal static Shape MakeBox(Collider a_collider, Vector3 a_size)
		{
			Transform t_transform = a_collider.transform;
			Vector3 t_scale = t_transform.lossyScale;
			Quaternion t_rotation = t_transform.rotation;
			Shape t_shape = new Shape();
			t_shape.m_box = true;
			t_shape.m_centre = t_transform.position;
			t_shape.m_axes = new Vector3[] { t_rotation * new Vector3(1, 0, 0), t_rotation * new Vector3(0, 1, 0), t_rotation * new Vector3(0, 0, 1) };
			t_shape.m_half = new float[] { Math.Abs(a_size.x * t_scale.x) * 0.5f, Math.Abs(a_size.y * t_scale.y) * 0.5f, Math.Abs(a_size.z * t_scale.z) * 0.5f };
			Vector3 t_extent = new Vector3(0, 0, 0);
			for (int i = 0; i < 3; i++)
			{
				Vector3 t_axis = t_shape.m_axes[i] * t_shape.m_half[i];
				t_extent = t_extent + new Vector3(Math.Abs(t_axis.x), Math.Abs(t_axis.y), Math.Abs(t_axis.z));
			}
			t_shape.m_min = t_shape.m_centre - t_extent;
			t_shape.m_max = t_shape.m_centre + t_extent;
			return t_shape;
		}

		internal static Shape MakeCapsule(Vector3 a_p0, Vector3 a_p1, float a_radius)
		{
			Shape t_shape = new Shape();
			t_shape.m_p0 = a_p0;
			t_shape.m_p1 = a_p1;
			t_shape.m_radius = a_radius;
			t_shape.m_centre = (a_p0 + a_p1) * 0.5f;
			Vector3 t_r = new Vector3(a_radius, a_radius, a_radius);
			t_shape.m_min = new Vector3(Math.Min(a_p0.x, a_p1.x), Math.Min(a_p0.y, a_p1.y), Math.Min(a_p0.z, a_p1.z)) - t_r;
			t_shape.m_max = new Vector3(Math.Max(a_p0.x, a_p1.x), Math.Max(a_p0.y, a_p1.y), Math.Max(a_p0.z, a_p1.z)) + t_r;
			return t_shape;
		}

		private static Vector3 Local(Shape a_box, Vector3 a_point)
		{
			Vector3 t_d = a_point - a_box.m_centre;
			return new Vector3(Vector3.Dot(t_d, a_box.m_axes[0]), Vector3.Dot(t_d, a_box.m_axes[1]), Vector3.Dot(t_d, a_box.m_axes[2]));
		}

		private static float Comp(Vector3 a_v, int a_i)
		{
			return a_i == 0 ? a_v.x : (a_i == 1 ? a_v.y : a_v.z);
		}

		private static float SegmentDistance(Vector3 a_p0, Vector3 a_p1, Vector3 a_point)
		{
			Vector3 t_seg = a_p1 - a_p0;
			float t_len2 = t_seg.sqrMagnitude;
			float t_t = t_len2 > 0 ? Math.Max(0.0f, Math.Min(1.0f, Vector3.Dot(a_point - a_p0, t_seg) / t_len2)) : 0.0f;
			return (a_p0 + t_seg * t_t - a_point).magnitude;
		}

		// Distance from a point to the surface: capsule negative inside, box zero inside.
		private static float SurfaceDistance(Shape a_shape, Vector3 a_point)
		{
			if (!a_shape.m_box)
			{
				return SegmentDistance(a_shape.m_p0, a_shape.m_p1, a_point) - a_shape.m_radius;
			}
			Vector3 t_local = Local(a_shape, a_point);
			float t_sum = 0.0f;
			for (int i = 0; i < 3; i++)
			{
				float t_out = Math.Abs(Comp(t_local, i)) - a_shape.m_half[i];
				if (t_out > 0)
				{
					t_sum += t_out * t_out;
				}
			}
			return (float)Math.Sqrt(t_sum);
		}

		private static bool Overlap(Shape a_a, Shape a_b)
		{
			if (a_a.m_max.x <= a_b.m_min.x || a_b.m_max.x <= a_a.m_min.x || a_a.m_max.y <= a_b.m_min.y || a_b.m_max.y <= a_a.m_min.y
				|| a_a.m_max.z <= a_b.m_min.z || a_b.m_max.z <= a_a.m_min.z)
			{
				return false;
			}
			if (a_a.m_box && a_b.m_box)
			{
				return BoxesOverlap(a_a, a_b);
			}
			if (a_a.m_box)
			{
				Shape t_swap = a_a;
				a_a = a_b;
				a_b = t_swap;
			}
			// a_a is a capsule: the distance from its segment to b is convex along the segment, so a ternary search finds
			// its minimum.
			float t_lo = 0.0f;
			float t_hi = 1.0f;
			Vector3 t_seg = a_a.m_p1 - a_a.m_p0;
			for (int i = 0; i < 40 && t_seg.sqrMagnitude > 0; i++)
			{
				float t_m1 = t_lo + (t_hi - t_lo) / 3.0f;
				float t_m2 = t_hi - (t_hi - t_lo) / 3.0f;
				if (SurfaceDistance(a_b, a_a.m_p0 + t_seg * t_m1) < SurfaceDistance(a_b, a_a.m_p0 + t_seg * t_m2))
				{
					t_hi = t_m2;
				}
				else
				{
					t_lo = t_m1;
				}
			}
			return SurfaceDistance(a_b, a_a.m_p0 + t_seg * ((t_lo + t_hi) * 0.5f)) < a_a.m_radius;
		}

		// Separating axis test over the 15 candidate axes of two oriented boxes.
		private static bool BoxesOverlap(Shape a_a, Shape a_b)
		{
			List<Vector3> t_axes = new List<Vector3>(a_a.m_axes);
			t_axes.AddRange(a_b.m_axes);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Vector3 t_cross = Vector3.Cross(a_a.m_axes[i], a_b.m_axes[j]);
					if (t_cross.sqrMagnitude > 1e-8f)
					{
						t_axes.Add(t_cross.normalized);
					}
				}
			}
			Vector3 t_d = a_b.m_centre - a_a.m_centre;
			foreach (Vector3 t_axis in t_axes)
			{
				float t_ra = 0.0f;
				float t_rb = 0.0f;
				for (int i = 0; i < 3; i++)
				{
					t_ra += a_a.m_half[i] * Math.Abs(Vector3.Dot(a_a.m_axes[i], t_axis));
					t_rb += a_b.m_half[i] * Math.Abs(Vector3.Dot(a_b.m_axes[i], t_axis));
				}
				if (Math.Abs(Vector3.Dot(t_d, t_axis)) >= t_ra + t_rb)
				{
					return false;
				}
			}
			return true;
		}

		// Ray (unit direction) against a shape: entry distance. No hit when the origin is inside.
		private static bool RayShape(Shape a_shape, Vector3 a_origin, Vector3 a_dir, out float a_t)
		{
			a_t = 0.0f;
			if (a_shape.m_box)
			{
				Vector3 t_o = Local(a_shape, a_origin);
				Vector3 t_d = new Vector3(Vector3.Dot(a_dir, a_shape.m_axes[0]), Vector3.Dot(a_dir, a_shape.m_axes[1]), Vector3.Dot(a_dir, a_shape.m_axes[2]));
				float t_min = float.NegativeInfinity;
				float t_max = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float t_oi = Comp(t_o, i);
					float t_di = Comp(t_d, i);
					float t_h = a_shape.m_half[i];
					if (Math.Abs(t_di) < 1e-9f)
					{
						if (Math.Abs(t_oi) > t_h)
						{
							return false;
						}
						continue;
					}
					float t_t1 = (-t_h - t_oi) / t_di;
					float t_t2 = (t_h - t_oi) / t_di;
					if (t_t1 > t_t2)
					{
						float t_swap = t_t1;
						t_t1 = t_t2;
						t_t2 = t_swap;
					}
					t_min = Math.Max(t_min, t_t1);
					t_max = Math.Min(t_max, t_t2);
				}
				a_t = t_min;
				return t_min <= t_max && t_min >= 0.0f;
			}

			if (SurfaceDistance(a_shape, a_origin) <= 0.0f)
			{
				return false;
			}
			bool t_found = false;
			float t_best = float.PositiveInfinity;
			foreach (Vector3 t_end in new Vector3[] { a_shape.m_p0, a_shape.m_p1 })
			{
				Vector3 t_m = a_origin - t_end;
				float t_b = Vector3.Dot(t_m, a_dir);
				float t_disc = t_b * t_b - (t_m.sqrMagnitude - a_shape.m_radius * a_shape.m_radius);
				if (t_disc >= 0)
				{
					float t_t = -t_b - (float)Math.Sqrt(t_disc);
					if (t_t >= 0 && t_t < t_best)
					{
						t_best = t_t;
						t_found = true;
					}
				}
			}
			Vector3 t_seg = a_shape.m_p1 - a_shape.m_p0;
			float t_len = t_seg.magnitude;
			if (t_len > 1e-6f)
			{
				Vector3 t_axis = t_seg * (1.0f / t_len);
				Vector3 t_m = a_origin - a_shape.m_p0;
				Vector3 t_mp = t_m - t_axis * Vector3.Dot(t_m, t_axis);
				Vector3 t_dp = a_dir - t_axis * Vector3.Dot(a_dir, t_axis);
				float t_a = t_dp.sqrMagnitude;
				float t_b = Vector3.Dot(t_mp, t_dp);
				float t_disc = t_b * t_b - t_a * (t_mp.sqrMagnitude - a_shape.m_radius * a_shape.m_radius);
				if (t_a > 1e-12f && t_disc >= 0)
				{
					float t_t = (-t_b - (float)Math.Sqrt(t_disc)) / t_a;
					float t_s = Vector3.Dot(t_m + a_dir * t_t, t_axis);
					if (t_t >= 0 && t_t < t_best && t_s >= 0 && t_s <= t_len)
					{
						t_best = t_t;
						t_found = true;
					}
				}
			}
			a_t = t_best;
			return t_found;
		}
	}
}
