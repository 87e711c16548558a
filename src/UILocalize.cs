/*
 * Keeps a UI Text showing the localized string for key. If key is left empty, the text's starting
 * content becomes the key. The text refreshes on enable, on start, and on every language change
 * while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalize : MonoBehaviour 
{
	public string key = string.Empty;
	private Text target;

	void OnEnable()
	{
		Localization.OnChangeLanguage += RefreshText;
		RefreshText();
	}

	void OnDisable()
	{
		Localization.OnChangeLanguage -= RefreshText;
	}

	void Awake()
	{
		if(target==null)
			target = GetComponent<Text>();

		// The default applies only when no key was set in the inspector.
		if(target!=null && key==string.Empty)
			key = target.text;
	}
	
	// Use this for initialization
	void Start () 
	{
		RefreshText();
	}

	private void RefreshText()
	{
		if(target!=null)
		{
			string text = string.Empty;
			// When the lookup fails, the current text stays unchanged.
			if(Localization.TryGetText(key, out text))
				target.text = text;
		}
	}
}
