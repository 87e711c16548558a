using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI support panel (for sending message to administration).
/// </summary>
public class UISupportPanel : UIBasePanel
{
	public InputField txtTile;
	public InputField txtBody;

	/// <summary>
	/// Reset input fields.
	/// </summary>
	void ResetText()
	{
		txtBody.text = string.Empty;
		txtTile.text = string.Empty;
	}

	/// <summary>
	/// Send message to server.
	/// </summary>
	public void Send()
	{
		if(SweetHouseServer.inst)
		{
			SweetHouseServer.inst.SendSupportMail(
				txtTile.text, txtBody.text, OnSendSuccess, OnSendFail);
		}

		// Shown even when no server instance exists. OnSendFail then runs after 15 seconds. Both
		// server callbacks cancel this timer.
		UIWaitPanel.inst.ShowWait(15, OnSendFail);
	}

	/// <summary>
	/// Server call if can't send message.
	/// </summary>
	void OnSendFail()
	{
		UIWaitPanel.inst.CancelWait();
		UIWaitPanel.inst.Hide();

		UIMsgPanel.inst.ShowQueue();
		UIMsgPanel.inst.Set("MSG", "no_internet");
	}

	/// <summary>
	/// Server call if send message complete.
	/// </summary>
	void OnSendSuccess(string text)
	{
		UIWaitPanel.inst.CancelWait();
		UIWaitPanel.inst.Hide();

		UIMsgPanel.inst.ShowSwap();
		UIMsgPanel.inst.Set("MSG", "msg_sended");
		// The fields are cleared only on success, so a failed message can be sent again.
		ResetText();
	}
}
