// Stand-in for the Unity engine's Camera (not the real engine): projection maths only, no rendering. The camera looks
// along its transform's forward; the view covers the whole screen (Screen.width x Screen.height).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public bool orthographic = false;
		public float orthographicSize = 5.0f;
		public float depth = 0.0f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000.0f;
		public int cullingMask = -1;

		// First enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera t_camera in Object.FindAll<Camera>())
				{
					if (t_camera.enabled && t_camera.gameObject.tag == "MainCamera")
					{
						return t_camera;
					}
				}
				return null;
			}
		}

		// Width / height of the screen.
		public float aspect
		{
			get { return (float)Screen.width / Math.Max(1, Screen.height); }
		}

		// For the core's OnMouse* dispatch: enabled cameras on active objects, highest depth first.
		internal static Camera[] AllEnabledByDepthDescending()
		{
			// Stable: equal depths keep creation order.
			return Object.FindAll<Camera>().Where(t_camera => t_camera.enabled).OrderByDescending(t_camera => t_camera.depth).ToArray();
		}

		// Half the view size at distance 1 (perspective) or the half size (orthographic).
		private Vector2 HalfExtent()
		{
			float t_h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
			return new Vector2(t_h * aspect, t_h);
		}

		// Screen point -> view-space point at depth 1 (perspective: the direction; orthographic: the offset with z = 1).
		private Vector3 ScreenToView(Vector3 a_position)
		{
			Vector2 t_half = HalfExtent();
			float t_nx = a_position.x / Math.Max(1, Screen.width) * 2.0f - 1.0f;
			float t_ny = a_position.y / Math.Max(1, Screen.height) * 2.0f - 1.0f;
			return new Vector3(t_nx * t_half.x, t_ny * t_half.y, 1.0f);
		}

		// x, y in pixels from the bottom left; z = distance in front of the camera along its forward.
		public Vector3 WorldToScreenPoint(Vector3 a_position)
		{
			Vector3 t_local = Quaternion.Inverse(transform.rotation) * (a_position - transform.position);
			Vector2 t_half = HalfExtent();
			float t_div = orthographic ? 1.0f : t_local.z;
			float t_nx = t_local.x / (t_div * t_half.x);
			float t_ny = t_local.y / (t_div * t_half.y);
			return new Vector3((t_nx + 1.0f) * 0.5f * Screen.width, (t_ny + 1.0f) * 0.5f * Screen.height, t_local.z);
		}

		// Starts on the near plane.
		public Ray ScreenPointToRay(Vector3 a_position)
		{
			Vector3 t_view = ScreenToView(a_position);
			Quaternion t_rotation = transform.rotation;
			if (orthographic)
			{
				Vector3 t_origin = transform.position + t_rotation * new Vector3(t_view.x, t_view.y, nearClipPlane);
				return new Ray(t_origin, t_rotation * new Vector3(0, 0, 1));
			}
			return new Ray(transform.position + t_rotation * (t_view * nearClipPlane), t_rotation * t_view);
		}
	}
}
