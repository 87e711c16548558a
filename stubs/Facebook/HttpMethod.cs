// Stand-in for the Facebook SDK's Graph API methods.
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET
	}
}
