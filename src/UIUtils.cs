/*
 * Static UI helpers: parsing a Vector3 from text, filling a container with copies of its first
 * child, setting localized text and formatting a TimeSpan.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;

public static class UIUtils
{
	/// <summary>
	/// Accepts "(1, 2, 3)" or "1,2,3"; float.Parse uses the current culture and throws on a bad
	/// part, and fewer than three parts throws on indexing.
	/// </summary>
	public static Vector3 StringToVector3(string sVector)
	{
		// Remove the parentheses
		if(sVector.StartsWith("(") && sVector.EndsWith(")"))
		{
			sVector = sVector.Substring(1, sVector.Length - 2);
		}

		// split the items
		string[] sArray = sVector.Split(new char[] { ',' });

		// store as a Vector3
		Vector3 result = new Vector3(float.Parse(sArray[0]), float.Parse(sArray[1]), float.Parse(sArray[2]));

		return result;
	}

	public static bool GenerateContent(Transform content, int itemCount)
	{
		if(content == null)
		{
			Debug.LogError("UITools.GenerateContent - content == null");
			return false;
		}
		int count = content.childCount;
		if(count == 0)
		{
			Debug.LogError("UITools.GenerateContent - content.childCount == 0");
			return false;
		}
		var first = content.GetChild(0);
		// Example: 2 children and itemCount 5 keeps both active and clones the first child three
		// times; 4 children and itemCount 1 keeps child 0 and hides the other three.
		for(int i = 0, l = Mathf.Max(count, itemCount); i < l; i++)
		{
			if(i >= count)
			{
				GameObject.Instantiate(first, content, false);
			}
			else
			{
				var child = content.GetChild(i);
				child.gameObject.SetActive(i < itemCount);
			}
		}
		return true;
	}

	public static List<T> GenerateItems<T>(Transform content, int itemCount)
	{
		GenerateContent(content, itemCount);

		var list = new List<T>(itemCount);
		if(content != null)
		{
			// Only active components are collected, so hidden surplus children are left out.
			content.GetComponentsInChildren<T>(false, list);
		}
		return list;
	}

	public static bool SetLocalize(Text text, string termName)
	{
		var localize = text.GetComponent<Localize>();
		// Without a Localize or a known term, the term name itself is shown as the text.
		if(localize && LocalizationManager.GetTermData(termName) != null)
		{
			localize.Term = termName;
			return true;
		}
		text.text = termName;
		return false;
	}

	public static bool SetLocalizeFormat(Text text, params object[] arg)
	{
		var localize = text.GetComponent<Localize>();
		if(localize)
		{
			// Formats the translation of the current term, not the text already shown; the method
			// returns false in both branches.
			text.text = string.Format(LocalizationManager.GetTermTranslation(localize.Term), arg);
		}
		else
		{
			text.text = string.Format(text.text, arg);
		}
		return false;
	}

	public static string ToTimeFormat(TimeSpan ts)
	{
		// Days are dropped: 1 day 2 h 3 min 4 s gives 02:03:04.
		return string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
	}
}
