/*
 * Confirmation dialog that queues itself with a callback. OK hides the dialog and then runs the
 * callback. Cancel and the back key switch to the pause panel instead.
 */
using UnityEngine;

public class UILoseLifePanel : UIBasePanel 
{
    public System.Action callback;

    public void ShowConfirm(System.Action callback)
    {
        this.callback = callback;

        ShowQueue();
    }
    
    public void OnOkClick()
    {
        // Hide runs before the callback, so the callback sees the panel already closing.
        Hide();
        if(callback!=null)
            callback();
    }
    
    public void OnCancelClick()
    {
        GameUI.current.PausePanel.ShowSwap ();
    }
    
    protected override void OnKeyBack()
    {
        OnCancelClick();
    }
}
