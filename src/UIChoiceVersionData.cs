/*
 * Asks the player whether to keep the local save or the server save. The coroutine fills in both
 * levels and save times, shows the panel and waits while it is visible; the caller reads isLocal
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;

public class UIChoiceVersionData : UIBasePanel
{
	public static UIChoiceVersionData inst { get; private set; }

	public Text localLevelText;
	public Text localDateText;
	public Text serverLevelText;
	public Text serverDateText;

    [HideInInspector]
	public  bool isLocal = true;

	protected override void Awake()
	{
		base.Awake();
		inst = this;
	}

	public IEnumerator ChoiseVersion(GameSave.DataRoot serverData, GameSave.DataRoot localData)
	{
		// cl is zero-based, so cl 0 shows "Level: 1".
		localLevelText.text = string.Format("Level: {0}", localData.cl + 1);
		serverLevelText.text = string.Format("Level: {0}", serverData.cl + 1);

		// Both times are written by GameSave in the invariant culture.
		DateTime localTime = DateTime.Parse(localData.t, System.Globalization.CultureInfo.InvariantCulture);
		DateTime serverTime = DateTime.Parse(serverData.t, System.Globalization.CultureInfo.InvariantCulture);

		localDateText.text = localTime.ToString("dd.MM.yy - HH:mm");
		serverDateText.text = serverTime.ToString("dd.MM.yy - HH:mm");

		Show();

		// Yields once per frame until one of the buttons hides the panel.
		while (visible)
		{
			yield return 0;
		}
	}

	public void OnLocalClick()
	{
		Hide();
		isLocal = true;
    }

	public void OnServerClick()
	{
		Hide();
		isLocal = false;
    }
}
