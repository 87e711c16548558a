// Stand-in for UnityEngine's Application (Unity is not available here): a player on a desktop, settings from the EngineHost.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.persistentDataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string version { get { return "1.0"; } }
		public static string identifier { get { return "com.example.match3"; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
		// the servers are answered in-process, so they are always in reach
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int targetFrameRate = -1;

		// the start reads EngineHost.quitRequested and ends the run
		public static void Quit() { EngineHost.quitRequested = true; }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}
}
