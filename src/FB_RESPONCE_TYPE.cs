/// <summary>
/// Facebook login steps, sent with GameAnalytics.SendFBLogin.
/// </summary>
public static class FB_RESPONCE_TYPE
{
	public const int REQUESTED = 0;
	public const int SUCCESS = 1;
}
