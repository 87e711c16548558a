// Stand-in for UnityEngine's Time (Unity is not available here): every frame is 1/60 s, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static double m_Time, m_UnscaledTime;
		internal static float m_DeltaTime, m_UnscaledDeltaTime;
		internal static int m_FrameCount;

		public static float time { get { return (float)m_Time; } }
		public static float deltaTime { get { return m_DeltaTime; } }
		public static float unscaledTime { get { return (float)m_UnscaledTime; } }
		public static float unscaledDeltaTime { get { return m_UnscaledDeltaTime; } }
		// the simulated clock: frames, not the wall clock
		public static float realtimeSinceStartup { get { return (float)m_UnscaledTime; } }
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 0.3333333f;

		internal static void Reset()
		{
			m_Time = m_UnscaledTime = 0;
			m_DeltaTime = m_UnscaledDeltaTime = 0f;
			m_FrameCount = 0;
			timeScale = 1f;
			maximumDeltaTime = 0.3333333f;
		}

		internal static void Advance(float step)
		{
			m_FrameCount++;
			m_UnscaledDeltaTime = step;
			m_DeltaTime = step * timeScale;
			m_Time += m_DeltaTime;
			m_UnscaledTime += step;
		}
	}
}
