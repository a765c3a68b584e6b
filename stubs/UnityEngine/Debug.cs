// Stand-in for the Unity engine's Debug log (not the real engine): lines go to EngineHost.Logged and,
// when EngineHost.EchoLog is set, to the console.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object a_message)
		{
			Write(a_message == null ? "Null" : a_message.ToString());
		}

		public static void LogError(object a_message)
		{
			Write("Error: " + (a_message == null ? "Null" : a_message.ToString()));
		}

		internal static void Write(string a_line)
		{
			if (EngineHost.EchoLog)
			{
				Console.Out.WriteLine(a_line);
			}
			Action<string> logged = EngineHost.s_logged;
			if (logged != null)
			{
				logged(a_line);
			}
		}
	}
}
