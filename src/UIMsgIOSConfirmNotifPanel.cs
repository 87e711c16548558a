/*
 * Panel whose static checks all return false. When its hide finishes, it starts the map main
 * panel. It then runs a coroutine that calls SendAnalitics 20 seconds later.
 */
using UnityEngine;

public class UIMsgIOSConfirmNotifPanel : UIBasePanel 
{
    private static UIMsgIOSConfirmNotifPanel _inst;
    public static bool Check()
    {
        return false;
    }

    public static bool CheckPayWall()
    {
        return false;       
    }

    private bool _isSecond;

    protected override void Awake()
    {
        base.Awake();
        _inst = this;
    }
 
    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnHideComplete()
    {
        base.OnHideComplete();      
        UIMapMainPanel.inst.StartShow();
        // The coroutine runs on GameAnalytics, so it keeps going after this panel is disabled.
        GameAnalytics.inst.StartCoroutine(WaitAndSendAnalitics());
    }

    System.Collections.IEnumerator WaitAndSendAnalitics()
    {
        // This uses scaled time, so a paused game delays the call.
        yield return new WaitForSeconds(20.0f);
        SendAnalitics();
    }

    void SendAnalitics()
    {
    }

    public static bool IsEnabledNotification()
    {
        return false;
    }
}
