// Stand-in for UnityEngine.Time: one fixed frame of 1/60 s; deltaTime is that times timeScale, so scaled
// time stands still at timeScale 0 while unscaled time runs on.
using System;

namespace UnityEngine
{
	public static class Time
	{
		private static double s_Time;
		private static double s_UnscaledTime;
		private static float s_DeltaTime = EngineLoop.FrameTime;
		private static float s_UnscaledDeltaTime = EngineLoop.FrameTime;
		private static float s_TimeScale = 1f;
		private static int s_FrameCount;

		public static float deltaTime
		{
			get { return s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float time
		{
			get { return (float)s_Time; }
		}

		internal static double timeDouble
		{
			get { return s_Time; }
		}

		internal static double unscaledTimeDouble
		{
			get { return s_UnscaledTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		/// <summary>
		/// Always 0.02 s and without a setter in this stub, unlike Unity, where fixedDeltaTime can
		/// be set and 0.02 is only the default.
		/// </summary>
		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void BeginFrame()
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = EngineLoop.FrameTime;
			s_DeltaTime = EngineLoop.FrameTime * s_TimeScale;
			s_Time += s_DeltaTime;
			s_UnscaledTime += s_UnscaledDeltaTime;
		}

		internal static void ResetAll()
		{
			s_Time = 0;
			s_UnscaledTime = 0;
			s_DeltaTime = EngineLoop.FrameTime;
			s_UnscaledDeltaTime = EngineLoop.FrameTime;
			s_TimeScale = 1f;
			s_FrameCount = 0;
		}
	}
}
