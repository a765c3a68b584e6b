// Stand-in for the Unity engine's Transform (not the real engine): local position, rotation and scale
// under a parent, world values derived from them, the child list, and the move/rotate helpers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores position, rotation and scale relative to the parent, and works out world values by
	/// walking up the parent chain. Setting a parent recomputes the local values so the world pose
	/// stays the same.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value.Normalized(); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set
			{
				Quaternion q = value.Normalized();
				m_localRotation = m_parent == null ? q : (Quaternion.Inverse(m_parent.rotation) * q).Normalized();
			}
		}

		/// <summary>
		/// The parent's scale is multiplied component by component and the rotation between levels
		/// is ignored. Unity takes that rotation into account, so a rotated parent with uneven
		/// scale gives a different result there.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set
			{
				if (value.sqrMagnitude > 1e-10f)
				{
					rotation = Quaternion.LookRotation(value);
				}
			}
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		// keeps the world position, rotation and (as far as it can) scale
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (value == m_parent)
				{
					return;
				}
				for (Transform t = value; t != null; t = t.m_parent)
				{
					if (t == this)
					{
						Debug.LogError("Can't make '" + name + "' a child of itself or of its children.");
						return;
					}
				}
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
				position = worldPosition;
				rotation = worldRotation;
				m_localScale = value == null ? worldScale : Divide(worldScale, value.lossyScale);
				if (value != null && value.m_gameObject.m_isPrefab)
				{
					Engine.MakePrefab(m_gameObject);
				}
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int a_index)
		{
			return m_children[a_index];
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 a_position)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, a_position);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 a_position)
		{
			Vector3 p = m_parent == null ? a_position : m_parent.InverseTransformPoint(a_position);
			return Divide(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), m_localScale);
		}

		// moves along the object's own axes
		public void Translate(float a_x, float a_y, float a_z)
		{
			position = position + rotation * new Vector3(a_x, a_y, a_z);
		}

		// a_angle degrees about a_axis in the object's own space
		public void Rotate(Vector3 a_axis, float a_angle)
		{
			localRotation = m_localRotation * Quaternion.AngleAxis(a_angle, a_axis);
		}

		// the old form: a_angle in radians about the world axis through the object's position
		public void RotateAround(Vector3 a_axis, float a_angle)
		{
			rotation = Quaternion.AngleAxis(a_angle * Mathf.Rad2Deg, a_axis) * rotation;
		}

		public void LookAt(Transform a_target)
		{
			Vector3 direction = a_target.position - position;
			if (direction.sqrMagnitude > 1e-10f)
			{
				rotation = Quaternion.LookRotation(direction, Vector3.up);
			}
		}

		static Vector3 Divide(Vector3 a_v, Vector3 a_by)
		{
			return new Vector3(a_by.x == 0 ? 0 : a_v.x / a_by.x, a_by.y == 0 ? 0 : a_v.y / a_by.y, a_by.z == 0 ? 0 : a_v.z / a_by.z);
		}
	}
}
