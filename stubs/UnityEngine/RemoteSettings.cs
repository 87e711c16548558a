// Stand-in for Unity Remote Settings: there are no remote values, so every read gives its default.
namespace UnityEngine
{
	public static class RemoteSettings
	{
		public delegate void UpdatedEventHandler();

		// never raised: nothing is fetched
		public static event UpdatedEventHandler Updated;

		public static int GetInt(string key, int defaultValue)
		{
			return defaultValue;
		}
	}
}
