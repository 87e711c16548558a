/*
 * Keeps the local user profiles and the selected one as JSON under the users key through FileData,
 * and GameSave uses the selected name to key each save. The static constructor loads this on first
 * use and creates and selects MobileUser when no users are stored. Selecting a different existing
 * user saves the list and raises OnChangeUserEvent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UsersController
{
	public const string QA = "QA";

	/// <summary>
	/// Starts with an empty handler, so it can be raised without a null check.
	/// </summary>
	public static event System.Action<string> OnChangeUserEvent = (string a)=>{};


	[System.Serializable]
	class UsersDataDef 
	{
		public string currentUserName;
		public List<string> users;
	}

    public static string currentUserName { get; private set; }
    static List<string> _users = new List<string>();

	static UsersController()
	{
		Load();

	    if (string.IsNullOrEmpty(currentUserName) && usersCount > 0) {
	        SelectUser(_users[0]);    
	    }

	    if (usersCount == 0)
	    {
	        CreateUser("MobileUser");
	        SelectUser("MobileUser");
	    }
	}

    public static int usersCount { get { return _users.Count; } }

	public static List<string> GetUsersList()
	{
		return _users;
	}


	static void Load()
	{
		string dataStr = FileData.LoadDataFromFile("users");
		if (string.IsNullOrEmpty(dataStr))
			return;
		UsersDataDef users = JsonUtility.FromJson<UsersDataDef>(dataStr);
		if (users != null)
		{
			currentUserName = users.currentUserName;
			// The loaded list replaces the current one outright.
			_users = users.users;
		}
	}

	public static void Save()
	{
		UsersDataDef users = new UsersDataDef();
		users.currentUserName = currentUserName;
		users.users = _users;
		string dataStr = JsonUtility.ToJson(users);
		FileData.SaveDataToFile("users", dataStr);
	}

	public static bool HaveUser(string userName)
	{
		return _users.Contains(userName);
	}

	public static bool SelectUser(string userName)
	{
		// Reselecting the current user returns false and raises no event.
		if (HaveUser(userName) && currentUserName != userName)
		{
			currentUserName = userName;
			Save();

			OnChangeUserEvent(currentUserName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first user created is selected automatically and its name is stored in GameSave. Name
	/// checks and the 50-user cap are left to CanCreate.
	/// </summary>
	public static bool CreateUser(string userName)
	{
		if (HaveUser(userName))
		{
			return false;
		}

		_users.Add(userName);
		if (_users.Count == 1)
		{
			SelectUser(userName);
			GameSave.SetData("UserName", userName);
		}
		Save();
		return true;
	}

	public static bool CanDelete(string userName)
	{
		if (!HaveUser(userName) || _users.Count == 1)
		{
			return false;
		}

		return true;
	}

    public static bool CanCreate(string userName)
    {
        if (string.IsNullOrEmpty(userName) || HaveUser(userName) || usersCount >= 50)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Also deletes the user's save key. If the current user was deleted, the first remaining user
	/// is selected, which saves the list; otherwise the list is saved directly.
	/// </summary>
	public static bool DeleteUser(string userName)
	{
		if (!CanDelete(userName))
			return false;

		_users.Remove(userName);
		FileData.DeleteDataFile(userName);
		if (currentUserName == userName)
		{
			SelectUser(_users[0]);
		}
		else
		{
			Save();
		}
		return true;
	}
}
