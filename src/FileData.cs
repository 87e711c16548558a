/*
 * Keeps each named text blob as a PlayerPrefs string keyed by that name. Save, load and delete
 * ignore a null or empty name, and loading such a name returns an empty string.
 */
using UnityEngine;

public static class FileData
{
	public static void SaveDataToFile(string fileName, string strData)
	{
		if (!string.IsNullOrEmpty(fileName))
		{
			PlayerPrefs.SetString(fileName, strData);
		}
	}

	public static string LoadDataFromFile(string fileName)
	{
		string strData = string.Empty;
		if (!string.IsNullOrEmpty(fileName))
		{
			strData = PlayerPrefs.GetString(fileName);
		}
		return strData;
	}

	public static void DeleteDataFile(string fileName)
	{
		if (!string.IsNullOrEmpty(fileName))
		{
			PlayerPrefs.DeleteKey(fileName);
		}                
	}

	public static string GetFilePath(string fileName)
	{
        return Application.persistentDataPath + "/" + fileName;
    }
}
