// Stand-in for the game's server behind SweetHouseServer: saves, mails and the level updates it serves kept as files
// in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GameServer
{
	public static class Server
	{
		static string root { get { return Path.Combine(Application.persistentDataPath, "server"); } }

		static string Dir(string name)
		{
			string dir = Path.Combine(root, name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		static string SavePath(string userId)
		{
			return Path.Combine(Dir("saves"), userId + ".json");
		}

		// always reachable
		public static bool Ping()
		{
			return true;
		}

		// the level files changed since the build, by file name: those put in its levels folder
		public static Dictionary<string, string> GetLevelUpdates(string buildVersion)
		{
			var updates = new Dictionary<string, string>();
			foreach (string file in Directory.GetFiles(Dir("levels"), "level_*.json"))
				updates[Path.GetFileName(file)] = File.ReadAllText(file);
			return updates;
		}

		// the user's last uploaded save, or an empty string
		public static string LoadSave(string userId)
		{
			string path = SavePath(userId);
			return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		}

		public static void StoreSave(string userId, string data)
		{
			File.WriteAllText(SavePath(userId), data);
		}

		// kind: "support" or "feedback"; returns the server's answer
		public static string StoreMail(string kind, string userId, string subject, string body)
		{
			string dir = Dir("mail");
			string path = Path.Combine(dir, kind + "_" + Directory.GetFiles(dir).Length + ".txt");
			File.WriteAllText(path, "From: " + userId + "\nSubject: " + subject + "\n\n" + body);
			Debug.Log("Server: " + kind + " mail stored in " + path);
			return "Message received";
		}
	}
}
