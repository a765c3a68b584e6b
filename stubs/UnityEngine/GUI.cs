// Stand-in for the Unity engine's immediate-mode GUI (not the real engine): each OnGUI pass records what
// was drawn (EngineHost.LastGui); a click or typed text the host queued is delivered on the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
	}

	// one control drawn by OnGUI: Kind is "Label", "Button", "TextField" or "DrawTexture"; Text is the
	// control's text, or the texture's name
	public class GuiRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;

		public override string ToString()
		{
			return Kind + " " + Rect + " \"" + Text + "\"";
		}
	}

	public class GUI
	{
		static Color s_color = Color.white;
		static GUISkin s_skin;
		internal static List<GuiRecord> s_records = new List<GuiRecord>();
		internal static List<GuiRecord> s_last = new List<GuiRecord>();
		internal static Vector2? s_click;
		internal static string s_typed = "";
		internal static int s_focusedField = -1;
		static int s_fieldIndex;

		public static Color color
		{
			get { return s_color; }
			set { s_color = value; }
		}

		public static GUISkin skin
		{
			set { s_skin = value; }
		}

		static void Record(string a_kind, Rect a_rect, string a_text)
		{
			GuiRecord record = new GuiRecord();
			record.Kind = a_kind;
			record.Rect = a_rect;
			record.Text = a_text;
			s_records.Add(record);
		}

		static string NameOf(Texture a_image)
		{
			return a_image ? a_image.name : null;
		}

		// true on the pass that delivers a host click inside it (the first button drawn there takes it)
		public static bool Button(Rect a_position, string a_text)
		{
			Record("Button", a_position, a_text);
			if (s_click.HasValue && a_position.Contains(s_click.Value))
			{
				s_click = null;
				s_focusedField = -1;
				return true;
			}
			return false;
		}

		public static void Label(Rect a_position, string a_text)
		{
			Record("Label", a_position, a_text);
		}

		public static void Label(Rect a_position, Texture a_image)
		{
			Record("Label", a_position, NameOf(a_image));
		}

		public static void DrawTexture(Rect a_position, Texture a_image)
		{
			Record("DrawTexture", a_position, NameOf(a_image));
		}

		// a click inside gives it the focus; the focused field gets the text the host typed
		public static string TextField(Rect a_position, string a_text)
		{
			int index = s_fieldIndex++;
			if (s_click.HasValue && a_position.Contains(s_click.Value))
			{
				s_click = null;
				s_focusedField = index;
			}
			if (index == s_focusedField && s_typed.Length > 0)
			{
				a_text = (a_text ?? "") + s_typed;
				s_typed = "";
			}
			Record("TextField", a_position, a_text);
			return a_text;
		}

		internal static void BeginPass()
		{
			s_records = new List<GuiRecord>();
			s_fieldIndex = 0;
		}

		// what was not taken this pass is dropped; a click on nothing takes the focus away
		internal static void EndPass()
		{
			if (s_click.HasValue)
			{
				s_focusedField = -1;
			}
			s_click = null;
			s_typed = "";
			s_last = s_records;
		}

		internal static void Reset()
		{
			s_color = Color.white;
			s_skin = null;
			s_records = new List<GuiRecord>();
			s_last = new List<GuiRecord>();
			s_click = null;
			s_typed = "";
			s_focusedField = -1;
		}
	}
}
