using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's server: level updates, the player's save in the cloud, support and feedback mail.
/// </summary>
public class SweetHouseServer : MonoBehaviour
{
	public static SweetHouseServer inst { get; private set; }

	public bool isOnline { get; private set; }

	bool _isInit;

	/// <summary>
	/// The save on the server belongs to this device's current profile.
	/// </summary>
	string userId
	{
		get { return SystemInfo.deviceUniqueIdentifier + "_" + UsersController.currentUserName; }
	}

	void Awake()
	{
		if (inst != null)
			return;

		inst = this;
	}

	public IEnumerator CheckConnect()
	{
		yield return null;
		isOnline = GameServer.Server.Ping();
		Debug.Log("SweetHouseServer.CheckConnect " + isOnline);
	}

	public IEnumerator LoadUpdate()
	{
		yield return null;
		var updates = GameServer.Server.GetLevelUpdates(GameSave.BuildVersion);
		// each level goes to the cache, where LevelManager.LoadFromCash reads it
		foreach (var update in updates)
			File.WriteAllText(FileUtils.GetFilePath(update.Key), update.Value);
		Debug.Log("SweetHouseServer.LoadUpdate " + updates.Count);
	}

	/// <summary>
	/// When the server's save of this profile is at another level than the local one the player chooses which to keep
	/// and the chosen one is loaded. Saves reach the server only after this, so that the server's save is
	/// not overwritten before the choice.
	/// </summary>
	public IEnumerator Init()
	{
		yield return null;
		string serverStr = GameServer.Server.LoadSave(userId);
		string localStr = FileData.LoadDataFromFile(UsersController.currentUserName);
		if (!string.IsNullOrEmpty(serverStr) && Level(serverStr) != Level(localStr))
		{
			bool isLocal = false;
			if (!string.IsNullOrEmpty(localStr))
			{
				var choice = UIChoiceVersionData.inst;
				yield return choice.ChoiseVersion(JsonUtility.FromJson<GameSave.DataRoot>(serverStr), JsonUtility.FromJson<GameSave.DataRoot>(localStr));
				isLocal = choice.isLocal;
			}
			if (!isLocal)
			{
				GameSave.inst.Load(serverStr);
				GameSave.inst.SaveToLocal(serverStr);
			}
		}

		_isInit = true;
		// the server gets the save that was kept
		SavePlayerDataToServer(FileData.LoadDataFromFile(UsersController.currentUserName));
	}

	// the level a save has reached, which the choice is about; -1 without a save
	static int Level(string json)
	{
		return string.IsNullOrEmpty(json) ? -1 : JsonUtility.FromJson<GameSave.DataRoot>(json).cl;
	}

	public void SavePlayerDataToServer(string json)
	{
		if (!_isInit || string.IsNullOrEmpty(json))
			return;

		GameServer.Server.StoreSave(userId, json);
	}

	public void SendSupportMail(string title, string body, Action<string> onSuccess, Action onFail)
	{
		StartCoroutine(SendMail("support", title, body, onSuccess, onFail));
	}

	public void SendFeedbackMail(string subject, string message, Action<string> onSuccess, Action onFail)
	{
		StartCoroutine(SendMail("feedback", subject, message, onSuccess, onFail));
	}

	IEnumerator SendMail(string kind, string subject, string body, Action<string> onSuccess, Action onFail)
	{
		yield return null;
		if (!GameServer.Server.Ping())
		{
			onFail();
			yield break;
		}
		onSuccess(GameServer.Server.StoreMail(kind, userId, subject, body));
	}
}
