// Stand-in for the Unity engine's PlayerPrefs (not the real engine): int, float and string values kept in
// the file EngineHost.PlayerPrefsFile (read when the path changes, written on every change); with no file
// set they live in memory only.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_loadedFile;
		static bool s_loaded;

		static Dictionary<string, object> Values
		{
			get
			{
				if (!s_loaded || s_loadedFile != EngineHost.PlayerPrefsFile)
				{
					Load();
				}
				return s_values;
			}
		}

		public static bool HasKey(string a_key) { return Values.ContainsKey(a_key); }

		public static int GetInt(string a_key)
		{
			object value;
			return Values.TryGetValue(a_key, out value) && value is int ? (int)value : 0;
		}

		public static float GetFloat(string a_key)
		{
			object value;
			return Values.TryGetValue(a_key, out value) && value is float ? (float)value : 0;
		}

		public static string GetString(string a_key)
		{
			object value;
			return Values.TryGetValue(a_key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt(string a_key, int a_value) { Set(a_key, a_value); }
		public static void SetFloat(string a_key, float a_value) { Set(a_key, a_value); }
		public static void SetString(string a_key, string a_value) { Set(a_key, a_value ?? ""); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Set(string a_key, object a_value)
		{
			Values[a_key] = a_value;
			// The file is rewritten on every change, unlike Unity, which keeps changes in memory
			// until PlayerPrefs.Save or the application quits.
			Save();
		}

		// one line a value: type letter, key and value, tab separated and escaped
		static void Save()
		{
			string file = EngineHost.PlayerPrefsFile;
			if (string.IsNullOrEmpty(file) || !s_loaded)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in s_values)
			{
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture)
					: System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(file, text.ToString());
		}

		static void Load()
		{
			s_values = new Dictionary<string, object>();
			s_loadedFile = EngineHost.PlayerPrefsFile;
			s_loaded = true;
			if (string.IsNullOrEmpty(s_loadedFile) || !File.Exists(s_loadedFile))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(s_loadedFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				if (parts[0] == "i")
				{
					s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "f")
				{
					s_values[key] = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else
				{
					s_values[key] = value;
				}
			}
		}

		static string Escape(string a_s)
		{
			return a_s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string a_s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < a_s.Length; i++)
			{
				char c = a_s[i];
				if (c == '\\' && i + 1 < a_s.Length)
				{
					char n = a_s[++i];
					result.Append(n == 't' ? '\t' : (n == 'n' ? '\n' : (n == 'r' ? '\r' : n)));
				}
				else
				{
					result.Append(c);
				}
			}
			return result.ToString();
		}

		// the host's Reset: read again from the file on next use (in-memory values are dropped)
		internal static void Reset()
		{
			s_loaded = false;
			s_values = new Dictionary<string, object>();
		}
	}
}
