// Stand-in for UnityEngine's Screen (Unity is not available here): the size comes from the EngineHost.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3,
		AutoRotation = 5
	}

	public static class Screen
	{
		internal static ScreenOrientation? m_Orientation;

		public static int width { get { return EngineHost.screenWidth; } }
		public static int height { get { return EngineHost.screenHeight; } }
		public static bool fullScreen = true;

		// as set; until then from the screen's shape
		public static ScreenOrientation orientation
		{
			get { return m_Orientation ?? (width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait); }
			set { m_Orientation = value; }
		}

		internal static void Reset()
		{
			fullScreen = true;
			m_Orientation = null;
		}
	}
}
