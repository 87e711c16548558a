/*
 * Links a language toggle to a SetLanguage component on the same object: Start turns the toggle on
 * when its language is current, and switching it on stores a different language in
 * GameSave.currentLanguage.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIToggleChangeLanguge : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		var slc = GetComponent<SetLanguage>();
		if(slc && LocalizationManager.CurrentLanguage == slc._Language)
		{
			var toggle = GetComponent<Toggle>();
			if(toggle)
			{
				toggle.isOn = true;
			}
		}
	}

	public void OnValueChanged(bool value)
	{
		if(value)
		{
			var slc = GetComponent<SetLanguage>();
			if(slc && LocalizationManager.CurrentLanguage != slc._Language)
			{
				GameSave.inst.currentLanguage = slc._Language;
			}
		}
	}
}
