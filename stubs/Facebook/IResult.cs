// Stand-in for the Facebook SDK's result interfaces.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	/// <summary>
	/// Lacks the SDK's AccessToken member, so use AccessToken.CurrentAccessToken instead.
	/// </summary>
	public interface ILoginResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}
}
