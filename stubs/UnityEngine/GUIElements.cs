// Stand-in for the Unity engine's GUI elements (not the real engine): GUIText and GUITexture keep their state; nothing
// is drawn. As in the engine, transform.position x/y is the viewport position (0..1) and localScale x/y a size in
// screen fractions, to which pixelInset adds pixels.
using System;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
		public virtual bool HitTest(Vector3 a_screenPosition)
		{
			return false;
		}
	}

	public sealed class GUIText : GUIElement
	{
		private Material m_material;

		public string text = "";
		public Color color = new Color(1, 1, 1, 1);

		public Material material
		{
			get
			{
				if (m_material == null)
				{
					m_material = new Material();
				}
				return m_material;
			}
			set { m_material = value; }
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		// The screen rectangle (pixels, y up) this element covers.
		public Rect GetScreenRect()
		{
			Vector3 t_position = transform.position;
			Vector3 t_scale = transform.localScale;
			float t_width = t_scale.x * Screen.width;
			float t_height = t_scale.y * Screen.height;
			return new Rect(t_position.x * Screen.width - t_width * 0.5f + pixelInset.x, t_position.y * Screen.height - t_height * 0.5f + pixelInset.y,
				t_width + pixelInset.width, t_height + pixelInset.height);
		}

		public override bool HitTest(Vector3 a_screenPosition)
		{
			return GetScreenRect().Contains(new Vector2(a_screenPosition.x, a_screenPosition.y));
		}
	}
}
