// Stand-in for the Facebook SDK's AccessToken: the local user's token while logged in.
namespace Facebook.Unity
{
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
	}
}
