/*
 * Shows the logged-in or logged-out object according to SocialManager, and refreshes on every
 * login or logout event.
 */
using UnityEngine;

public class UIFacebookState : MonoBehaviour
{
    public GameObject LoggedInState;
    public GameObject LoggedOutState;

    // Use this for initialization
    void Start () 
    {
        SocialManager.OnLogin += Refresh;
        SocialManager.OnLogout += Refresh;
        Refresh();
    }

    void OnDestroy()
    {
        // The events are static, so the handlers must be removed when this object is destroyed.
        SocialManager.OnLogin -= Refresh;
        SocialManager.OnLogout -= Refresh;
    }

    void Refresh()
    {
        // A missing SocialManager counts as logged out.
        bool isLogin = SocialManager.inst ? SocialManager.inst.IsLoggedIn : false;
        if (LoggedInState)
        {
            LoggedInState.SetActive(isLogin);
        }
        if (LoggedOutState)
        {
            LoggedOutState.SetActive(!isLogin);
        }
    }
}
