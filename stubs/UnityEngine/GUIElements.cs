// Stand-in for the Unity engine's GUI elements (not the real engine): GUIText keeps its text; nothing is drawn.
using System;

namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public sealed class GUIText : GUIElement
	{
		public string text = "";
	}

	public sealed class GUITexture : GUIElement
	{
	}
}
