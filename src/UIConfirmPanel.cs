/*
 * Generic yes-or-no panel. ShowConfirm stores the callbacks and queues the panel, and each button
 * runs its callback or, if there is none, just hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIConfirmPanel : UIBasePanel
{
	public System.Action OkCallback;
	public System.Action CancelCallback;

	public Text textTile;
	public Text textBody;

	public void ShowConfirm(System.Action okCallback, System.Action cancelCallback = null)
	{
		OkCallback = okCallback;
		CancelCallback = cancelCallback;
		ShowQueue();
	}

	public void OnOkClick()
	{
		if (OkCallback != null)
		{
			// The panel is not hidden here; the callback must hide it if needed.
			OkCallback();
		}

		else
		{
			Hide();
		}

	}

	public void OnCancelClick()
	{
		if (CancelCallback != null)
		{
			CancelCallback();
		}
		else
		{
			Hide();
		}
	}

	public void SetBody(params object[] args)
	{
		if (textBody)
		{
			var local = textBody.GetComponent<I2.Loc.Localize>();
			if (local)
			{
				// The body's localized term is used as a format string, so "{0}" in it is replaced
				// by the first argument.
				textBody.text = string.Format(I2.Loc.ScriptLocalization.Get(local.Term), args);
			}
		}
	}
}
