/*
 * Labels a Text with the build version followed by the server version from PlayerPrefs, which
 * defaults to "1"; it also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Version label
/// </summary>
[ExecuteInEditMode]
public class UIVersion : MonoBehaviour
{
	void Start()
	{
		var lable = GetComponent<Text>();
		if(lable)
		{
			lable.text = "ver. " + GameSave.BuildVersion +
				"." + PlayerPrefs.GetString("ServerVersion", "1");
		}
	}
}
