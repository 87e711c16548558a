/*
 * Sends the player's feedback text with a star rating through SweetHouseServer. Send shows a wait
 * panel with a 15-second timeout. Success or failure closes it and shows a message, and success
 * also clears the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFeedbackPanel : UIBasePanel
{
	public static UIFeedbackPanel inst { get; private set; }

	public InputField input;
    public Transform stars;

    private int _curStars = -1;

    protected override void Awake()
    {
        base.Awake();
        inst = this;
    }

    // Use this for initialization
    void Start () 
    {
        input.text = string.Empty;
    }

    public void Send()
    {
        string starsText = string.Empty;
        // _curStars is a zero-based index, so 2 gives "***" and -1 gives an empty rating.
        for (int i = 0; i <= _curStars; ++i)
        {
            starsText += '*';
        }
        if (SweetHouseServer.inst)
        {
            SweetHouseServer.inst.SendFeedbackMail(string.Format("[{0}]", starsText), input.text, OnSendSuccess, OnSendFail);
        }
        // Without a server, the wait times out and calls OnSendFail.
        UIWaitPanel.inst.ShowWait(15, OnSendFail);
    }

    private void OnSendFail()
    {
        UIWaitPanel.inst.CancelWait();
        UIWaitPanel.inst.Hide();
        UIMsgPanel.inst.ShowQueue();
        UIMsgPanel.inst.Set("MSG", "no_internet");
    }

    private void OnSendSuccess(string text)
    {
        UIWaitPanel.inst.CancelWait();
        UIWaitPanel.inst.Hide();
        UIMsgPanel.inst.ShowSwap();
        UIMsgPanel.inst.Set("MSG", "msg_sended");
        input.text = string.Empty;
    }

    private void ShowStars(int c)
    {
        for (int i = 0; i < stars.childCount; ++i)
        {
            // Child i is shown when c >= i, so c = 2 lights the first three stars.
            stars.GetChild(i).gameObject.SetActive(c >= i);
        }
    }

	public void OnClickStars(int c)
	{
        _curStars = c;
        ShowStars(_curStars);
    }
}
