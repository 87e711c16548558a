// Stand-in for the Facebook SDK's results: a successful answer, its dictionary and its JSON text.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
	class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public Result(Dictionary<string, object> answer)
		{
			ResultDictionary = answer;
			RawResult = JsonConvert.SerializeObject(answer);
			object postId;
			if (answer.TryGetValue("postId", out postId))
				PostId = (string)postId;
		}

		public string Error { get; private set; }
		public IDictionary<string, object> ResultDictionary { get; private set; }
		public string RawResult { get; private set; }
		public bool Cancelled { get; private set; }
		public string PostId { get; private set; }
	}
}
