/*
 * Settings popup panel whose static method turns fullscreen on or off.
 */
using UnityEngine;

public class UISettingsPanel : UIBasePanel
{
	public static void sToggleFullscreen(bool value)
	{
		Screen.fullScreen = value;
	}
}
