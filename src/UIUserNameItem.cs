using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI User name item.
/// </summary>
public class UIUserNameItem : MonoBehaviour
{
	public Text textName;
	public Toggle toggle;

	/// <summary>
	/// Toggle event. Select this user.
	/// </summary>
	/// <param name="value">Is on.</param>
	public void OnChangedValue(bool value)
	{
		if(value)
		{
			// Selecting the item sends the shown name to the change user panel. Switching it off
			// does nothing.
			var panel = PanelManager.GetPanel("ChangeUserPanel") as UIChangeUserPanel;
			if(panel)
			{
				panel.OnSelectUser(textName.text);
			}
		}
	}
}
