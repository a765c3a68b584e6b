// Stand-in for the Unity engine's maths value types (not the real engine): Vector2, Vector3, Quaternion,
// Color, Rect, Ray, Resolution, Mathf and Random, written from what the game's scripts call.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float a_x, float a_y)
		{
			x = a_x;
			y = a_y;
		}

		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public Vector2 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? new Vector2(x / m, y / m) : zero;
			}
		}

		public static Vector2 operator +(Vector2 a_a, Vector2 a_b) { return new Vector2(a_a.x + a_b.x, a_a.y + a_b.y); }
		public static Vector2 operator -(Vector2 a_a, Vector2 a_b) { return new Vector2(a_a.x - a_b.x, a_a.y - a_b.y); }
		public static Vector2 operator -(Vector2 a_a) { return new Vector2(-a_a.x, -a_a.y); }
		public static Vector2 operator *(Vector2 a_a, float a_d) { return new Vector2(a_a.x * a_d, a_a.y * a_d); }
		public static Vector2 operator *(float a_d, Vector2 a_a) { return new Vector2(a_a.x * a_d, a_a.y * a_d); }
		public static Vector2 operator /(Vector2 a_a, float a_d) { return new Vector2(a_a.x / a_d, a_a.y / a_d); }
		// equal when closer than the engine's epsilon, as the real engine compares
		public static bool operator ==(Vector2 a_a, Vector2 a_b) { return (a_a - a_b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 a_a, Vector2 a_b) { return !(a_a == a_b); }

		public static implicit operator Vector2(Vector3 a_v) { return new Vector2(a_v.x, a_v.y); }
		public static implicit operator Vector3(Vector2 a_v) { return new Vector3(a_v.x, a_v.y, 0); }

		public override bool Equals(object a_other) { return a_other is Vector2 && ((Vector2)a_other).x == x && ((Vector2)a_other).y == y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return "(" + Mathf.Fmt(x) + ", " + Mathf.Fmt(y) + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float a_x, float a_y, float a_z)
		{
			x = a_x;
			y = a_y;
			z = a_z;
		}

		public Vector3(float a_x, float a_y)
		{
			x = a_x;
			y = a_y;
			z = 0;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero;
			}
		}

		public static float Dot(Vector3 a_a, Vector3 a_b) { return a_a.x * a_b.x + a_a.y * a_b.y + a_a.z * a_b.z; }

		public static Vector3 Cross(Vector3 a_a, Vector3 a_b)
		{
			return new Vector3(a_a.y * a_b.z - a_a.z * a_b.y, a_a.z * a_b.x - a_a.x * a_b.z, a_a.x * a_b.y - a_a.y * a_b.x);
		}

		public static Vector3 Scale(Vector3 a_a, Vector3 a_b) { return new Vector3(a_a.x * a_b.x, a_a.y * a_b.y, a_a.z * a_b.z); }

		public static Vector3 operator +(Vector3 a_a, Vector3 a_b) { return new Vector3(a_a.x + a_b.x, a_a.y + a_b.y, a_a.z + a_b.z); }
		public static Vector3 operator -(Vector3 a_a, Vector3 a_b) { return new Vector3(a_a.x - a_b.x, a_a.y - a_b.y, a_a.z - a_b.z); }
		public static Vector3 operator -(Vector3 a_a) { return new Vector3(-a_a.x, -a_a.y, -a_a.z); }
		public static Vector3 operator *(Vector3 a_a, float a_d) { return new Vector3(a_a.x * a_d, a_a.y * a_d, a_a.z * a_d); }
		public static Vector3 operator *(float a_d, Vector3 a_a) { return new Vector3(a_a.x * a_d, a_a.y * a_d, a_a.z * a_d); }
		public static Vector3 operator /(Vector3 a_a, float a_d) { return new Vector3(a_a.x / a_d, a_a.y / a_d, a_a.z / a_d); }
		// equal when closer than the engine's epsilon, as the real engine compares
		public static bool operator ==(Vector3 a_a, Vector3 a_b) { return (a_a - a_b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a_a, Vector3 a_b) { return !(a_a == a_b); }

		public override bool Equals(object a_other)
		{
			if (!(a_other is Vector3))
			{
				return false;
			}
			Vector3 v = (Vector3)a_other;
			return v.x == x && v.y == y && v.z == z;
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + Mathf.Fmt(x) + ", " + Mathf.Fmt(y) + ", " + Mathf.Fmt(z) + ")"; }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float a_x, float a_y, float a_z, float a_w)
		{
			x = a_x;
			y = a_y;
			z = a_z;
			w = a_w;
		}

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a_a, Quaternion a_b)
		{
			return new Quaternion(
				a_a.w * a_b.x + a_a.x * a_b.w + a_a.y * a_b.z - a_a.z * a_b.y,
				a_a.w * a_b.y + a_a.y * a_b.w + a_a.z * a_b.x - a_a.x * a_b.z,
				a_a.w * a_b.z + a_a.z * a_b.w + a_a.x * a_b.y - a_a.y * a_b.x,
				a_a.w * a_b.w - a_a.x * a_b.x - a_a.y * a_b.y - a_a.z * a_b.z);
		}

		public static Vector3 operator *(Quaternion a_q, Vector3 a_v)
		{
			Vector3 u = new Vector3(a_q.x, a_q.y, a_q.z);
			Vector3 t = Vector3.Cross(u, a_v) * 2;
			return a_v + t * a_q.w + Vector3.Cross(u, t);
		}

		public static bool operator ==(Quaternion a_a, Quaternion a_b) { return Dot(a_a, a_b) > 0.999999f; }
		public static bool operator !=(Quaternion a_a, Quaternion a_b) { return !(a_a == a_b); }

		public static float Dot(Quaternion a_a, Quaternion a_b) { return a_a.x * a_b.x + a_a.y * a_b.y + a_a.z * a_b.z + a_a.w * a_b.w; }

		// unit length; a zero quaternion becomes identity
		internal Quaternion Normalized()
		{
			float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return m < 1e-6f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
		}

		public static Quaternion Inverse(Quaternion a_q)
		{
			float n = Dot(a_q, a_q);
			if (n < 1e-12f)
			{
				return identity;
			}
			return new Quaternion(-a_q.x / n, -a_q.y / n, -a_q.z / n, a_q.w / n);
		}

		public static Quaternion AngleAxis(float a_angle, Vector3 a_axis)
		{
			Vector3 n = a_axis.normalized;
			double half = a_angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// the engine's order: z, then x, then y
		public static Quaternion Euler(float a_x, float a_y, float a_z)
		{
			return AngleAxis(a_y, Vector3.up) * AngleAxis(a_x, Vector3.right) * AngleAxis(a_z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 a_euler)
		{
			return Euler(a_euler.x, a_euler.y, a_euler.z);
		}

		public static Quaternion LookRotation(Vector3 a_forward)
		{
			return LookRotation(a_forward, Vector3.up);
		}

		public static Quaternion LookRotation(Vector3 a_forward, Vector3 a_up)
		{
			Vector3 f = a_forward.normalized;
			if (f == Vector3.zero)
			{
				// Unity also returns identity for a zero forward vector, but first logs that the
				// look rotation viewing vector is zero; nothing is logged here.
				return identity;
			}
			Vector3 r = Vector3.Cross(a_up, f);
			if (r.sqrMagnitude < 1e-10f)
			{
				// looking along up: any roll will do
				return FromToRotation(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		public static Quaternion FromToRotation(Vector3 a_from, Vector3 a_to)
		{
			Vector3 a = a_from.normalized;
			Vector3 b = a_to.normalized;
			float d = Vector3.Dot(a, b);
			if (d < -0.999999f)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, a);
				if (axis.sqrMagnitude < 1e-6f)
				{
					axis = Vector3.Cross(Vector3.up, a);
				}
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(a, b);
			return new Quaternion(c.x, c.y, c.z, 1 + d).Normalized();
		}

		// rotation whose matrix has the columns a_r, a_u, a_f
		static Quaternion FromAxes(Vector3 a_r, Vector3 a_u, Vector3 a_f)
		{
			float m00 = a_r.x, m10 = a_r.y, m20 = a_r.z;
			float m01 = a_u.x, m11 = a_u.y, m21 = a_u.z;
			float m02 = a_f.x, m12 = a_f.y, m22 = a_f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.Normalized();
		}

		public override bool Equals(object a_other)
		{
			if (!(a_other is Quaternion))
			{
				return false;
			}
			Quaternion q = (Quaternion)a_other;
			return q.x == x && q.y == y && q.z == z && q.w == w;
		}

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return "(" + Mathf.Fmt(x) + ", " + Mathf.Fmt(y) + ", " + Mathf.Fmt(z) + ", " + Mathf.Fmt(w) + ")"; }
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float a_r, float a_g, float a_b, float a_a)
		{
			r = a_r;
			g = a_g;
			b = a_b;
			a = a_a;
		}

		public Color(float a_r, float a_g, float a_b)
		{
			r = a_r;
			g = a_g;
			b = a_b;
			a = 1;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static bool operator ==(Color a_a, Color a_b) { return a_a.r == a_b.r && a_a.g == a_b.g && a_a.b == a_b.b && a_a.a == a_b.a; }
		public static bool operator !=(Color a_a, Color a_b) { return !(a_a == a_b); }

		public override bool Equals(object a_other) { return a_other is Color && (Color)a_other == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float a_left, float a_top, float a_width, float a_height)
		{
			x = a_left;
			y = a_top;
			width = a_width;
			height = a_height;
		}

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }

		public bool Contains(Vector2 a_point)
		{
			return a_point.x >= xMin && a_point.x < xMax && a_point.y >= yMin && a_point.y < yMax;
		}

		public bool Contains(Vector3 a_point)
		{
			return Contains((Vector2)a_point);
		}

		public static bool operator ==(Rect a_a, Rect a_b) { return a_a.x == a_b.x && a_a.y == a_b.y && a_a.width == a_b.width && a_a.height == a_b.height; }
		public static bool operator !=(Rect a_a, Rect a_b) { return !(a_a == a_b); }

		public override bool Equals(object a_other) { return a_other is Rect && (Rect)a_other == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return "(x:" + Mathf.Fmt(x) + ", y:" + Mathf.Fmt(y) + ", width:" + Mathf.Fmt(width) + ", height:" + Mathf.Fmt(height) + ")";
		}
	}

	public struct Ray
	{
		Vector3 m_origin;
		Vector3 m_direction;

		public Ray(Vector3 a_origin, Vector3 a_direction)
		{
			m_origin = a_origin;
			m_direction = a_direction.normalized;
		}

		public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
		public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }

		public override string ToString() { return "Origin: " + m_origin + ", Dir: " + m_direction; }
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float a_f) { return Math.Abs(a_f); }
		public static float Ceil(float a_f) { return (float)Math.Ceiling(a_f); }
		public static float Pow(float a_f, float a_p) { return (float)Math.Pow(a_f, a_p); }

		// one decimal, as the engine prints vectors
		internal static string Fmt(float a_f)
		{
			return a_f.ToString("F1", CultureInfo.InvariantCulture);
		}
	}

	public sealed class Random
	{
		static System.Random s_random = new System.Random();

		// the host's Reset: the same numbers again, so a test plays the same each run
		internal static void Reset()
		{
			s_random = new System.Random(1);
		}

		// both ends included
		public static float Range(float a_min, float a_max)
		{
			return a_min + (float)s_random.NextDouble() * (a_max - a_min);
		}

		// max excluded; an empty range gives min
		public static int Range(int a_min, int a_max)
		{
			if (a_max <= a_min)
			{
				return a_min;
			}
			return s_random.Next(a_min, a_max);
		}
	}
}
