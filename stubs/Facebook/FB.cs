// Stand-in for the Facebook SDK: sign-in of one local user, kept from run to run; the Graph API answers "/me" and
// "/me/friends" from Resources/FacebookUser.json, with blank pictures (both under the persistent data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }

		// tests start with the SDK not initialised and nobody logged in
		public static void ResetForHost()
		{
			IsInitialized = false;
			IsLoggedIn = false;
			AccessToken.CurrentAccessToken = null;
		}

		// the login kept from an earlier run
		static string loginFile { get { return Path.Combine(Application.persistentDataPath, "fb_login.txt"); } }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (File.Exists(loginFile))
				LogIn(File.ReadAllText(loginFile));
			onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("FB: ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var me = User();
			LogIn((string)me["id"]);
			File.WriteAllText(loginFile, (string)me["id"]);
			callback(new Result(new Dictionary<string, object> { { "user_id", me["id"] }, { "access_token", AccessToken.CurrentAccessToken.TokenString } }));
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			AccessToken.CurrentAccessToken = null;
			File.Delete(loginFile);
		}

		static void LogIn(string userId)
		{
			IsLoggedIn = true;
			AccessToken.CurrentAccessToken = new AccessToken { UserId = userId, TokenString = "local-token-" + userId };
		}

		// every friend of the data file is invited
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			var ids = Friends().Select(f => (string)((Dictionary<string, object>)f)["id"]);
			callback(new Result(new Dictionary<string, object> { { "request", "local-request" }, { "to", string.Join(",", ids) } }));
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			callback(new Result(new Dictionary<string, object> { { "postId", "local-post" } }));
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			string path = query.Split('?')[0];
			if (path == "/me")
				callback(new Result(User()));
			else if (path == "/me/friends")
				callback(new Result(new Dictionary<string, object> { { "data", Friends() } }));
			else
				Debug.LogError("FB.API: no answer for " + query);
		}

		static Dictionary<string, object> User()
		{
			return (Dictionary<string, object>)Data()["me"];
		}

		static List<object> Friends()
		{
			return (List<object>)Data()["friends"];
		}

		// read on every call, each user given a picture
		static Dictionary<string, object> Data()
		{
			var data = (Dictionary<string, object>)Plain(JToken.Parse(Resources.Load<TextAsset>("FacebookUser").text));
			string url = BlankPicture();
			foreach (Dictionary<string, object> user in ((List<object>)data["friends"]).Concat(new[] { data["me"] }))
				user["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", url }, { "width", 128 }, { "height", 128 } } } };
			return data;
		}

		static string BlankPicture()
		{
			string file = Path.Combine(Application.persistentDataPath, "fb_blank.png");
			if (!File.Exists(file))
			{
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllBytes(file, new Texture2D(128, 128).EncodeToPNG());
			}
			return "file://" + Path.GetFullPath(file);
		}

		// JSON as the SDK gives it: maps as Dictionary<string, object>, arrays as List<object>
		static object Plain(JToken token)
		{
			var obj = token as JObject;
			if (obj != null)
				return obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
			var arr = token as JArray;
			if (arr != null)
				return arr.Select(Plain).ToList();
			return ((JValue)token).Value;
		}
	}
}
