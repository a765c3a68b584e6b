// Stand-in for the Unity engine's Time (not the real engine): the clock the host advances with
// EngineHost.Step; scaled time, frame count and the fixed step.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float s_time;
		internal static float s_deltaTime;
		internal static float s_timeScale = 1;
		internal static float s_fixedDeltaTime = 0.02f;
		internal static float s_realtime;
		internal static float s_fixedAccumulator;
		internal static int s_frameCount;
		internal static bool s_inFixedUpdate;

		// scaled seconds since the start
		public static float time { get { return s_time; } }

		// inside FixedUpdate it is the fixed step, as in the engine
		public static float deltaTime { get { return s_inFixedUpdate ? s_fixedDeltaTime : s_deltaTime; } }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0 ? 0 : value; }
		}

		public static int frameCount { get { return s_frameCount; } }

		// unscaled seconds since the start (the host's frame times added up)
		public static float realtimeSinceStartup { get { return s_realtime; } }

		internal static void Reset()
		{
			s_time = 0;
			s_deltaTime = 0;
			s_timeScale = 1;
			s_fixedDeltaTime = 0.02f;
			s_realtime = 0;
			s_fixedAccumulator = 0;
			s_frameCount = 0;
			s_inFixedUpdate = false;
		}
	}
}
