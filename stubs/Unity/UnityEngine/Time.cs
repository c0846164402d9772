// Stand-in for UnityEngine.Time: game time advanced by EngineHost.Frame (deltaTime * timeScale per frame).
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float s_DeltaTime = 1f / 30f;
		internal static float s_Time;
		internal static float s_RealTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float deltaTime { get { return s_DeltaTime; } }
		public static float time { get { return s_Time; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }
		// unscaled time: the sum of the frames' unscaled deltaTime (the host's frames stand for real time)
		public static float realtimeSinceStartup { get { return s_RealTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		internal static void Reset()
		{
			s_DeltaTime = 1f / 30f;
			s_Time = 0f;
			s_RealTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
