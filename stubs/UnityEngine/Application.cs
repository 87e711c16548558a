// Stand-in for UnityEngine's Application (Unity is not available here): a player on a desktop, settings from the EngineHost.

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10, German = 15, Russian = 30, Spanish = 34
	}

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static string identifier { get { return "com.example.match3"; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
		public static int targetFrameRate = -1;

		// the start reads EngineHost.quitRequested and ends the run
		public static void Quit() { EngineHost.quitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
