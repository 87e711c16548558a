/*
 * Wraps the Facebook SDK for login, invites, link sharing and the friend progress shown on the
 * map. Once a session exists, _OnLoginFB stores the token's user id and sends two Graph requests.
 * Their handlers fill _selfData and _friendsList through InitUserData, which loads a photo from
 * disk or downloads and caches it. Level changes move a user's avatar between map level buttons
 * through RefreshUserData. The result callbacks send gift-offer rewards, analytics and statistics,
 * while OnLogout fires on logout and OnLogin fires when a login attempt finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook.Unity;

public class SocialManager : MonoBehaviour {

    [Serializable]
    public class SocialUserData
    {
        public string id;
        public string name;
        public Texture2D photo;
        /// <summary>
        /// -1 means the level is unknown. isValid requires a level of 0 or more, so RefreshUserData
        /// shows no avatar for such a user.
        /// </summary>
        public int level = -1;

        public bool isValid
        {
            get { return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name) && level >= 0 && photo != null; }
        }

        public void Reset()
        {
            id = string.Empty;
            name = string.Empty;
            level = -1;
            photo = null;
        }
    }

    private static SocialManager _inst;
    /// <summary>
    /// Looks for the scene instance on first access and caches it. While none is found it stays
    /// null and is searched for again on the next access.
    /// </summary>
    public static SocialManager inst
    {
        get
        {
            if (_inst == null)
                _inst = FindObjectOfType<SocialManager>();
            return _inst;
        }
    }

    public static event Action OnLogin = delegate {};
    public static event Action OnLogout = delegate { };

    private List<SocialUserData> _friendsList = new List<SocialUserData>();
    private SocialUserData _selfData = new SocialUserData();
    public SocialUserData selfData { get { return _selfData; } }

    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    public Texture2D test_texture;

    /// <summary>
    /// Initializes the SDK if needed. When it is already initialized, only ActivateApp is called,
    /// and the existing-session check in OnFacebookInitComplite does not run.
    /// </summary>
    void Start () {
        if (!FB.IsInitialized)
        {
            FB.Init(OnFacebookInitComplite);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// An existing session is picked up through _OnLoginFB, which does nothing unless the SDK
    /// reports a logged-in user.
    /// </summary>
    void OnFacebookInitComplite()
    {
        Debug.Log("SocialManager.OnFacebookInitComplite - IsLoggedIn: " + FB.IsLoggedIn);
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
            _OnLoginFB();
        }
    }

    /// <summary>
    /// OnLogout subscribers run before the friend list and self data are cleared, so they can still
    /// read them.
    /// </summary>
    public void Logout()
    {
        FB.LogOut();
        OnLogout();

        _friendsList.Clear();
        _selfData.Reset();
    }

    /// <summary>
    /// The gift-offer check runs before login so that the REQUESTED analytics event records whether
    /// the player came from the account offer. The result arrives in FB_LoginHandleResult.
    /// </summary>
    public void Login()
    {
        bool bGiftOfferPanelWait = UIGiftOfferPanel.inst && UIGiftOfferPanel.inst.isWaitResult && UIGiftOfferPanel.inst.GetOfferType() == UIGiftOfferPanel.Type.FB_ACC;
        GameAnalytics.SendFBLogin(FB_RESPONCE_TYPE.REQUESTED, bGiftOfferPanelWait ? 1 : 0);

        var perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        FB.LogInWithReadPermissions(perms, FB_LoginHandleResult);
    }

    public void Invite() 
    {
        string message = "Here is a free gift!";
        var filters = new List<object> { "app_non_users" };
        // Sends an app request limited to people who do not use the app yet. AppInviteCallback
        // counts the recipients.
        FB.AppRequest(message,
            null,
            filters,
            null,
            0,
            string.Empty,
            "Title",
            AppInviteCallback);
    }

    public void Share()
    {
        FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=com.example.puzzlegame"), string.Empty, string.Empty, null, AppShareCallback);
    }

    /// <summary>
    /// On failure the gift panel stops waiting and no reward is given. The recipients under "to"
    /// may arrive as a comma-separated string or as a list, so "1,2,3" counts 3. Any other shape,
    /// or a failed cast, leaves the count at 0, and the invite is still reported.
    /// </summary>
    private void AppInviteCallback(IAppRequestResult result)
    {
        if (!FB_ASSERT(result))
        {
            if(UIGiftOfferPanel.inst)
                UIGiftOfferPanel.inst.isWaitResult = false;
            return;
        }

        if (result != null)
        {
            int num_invites = 0;
            if (result.ResultDictionary.ContainsKey("to"))
            {
                try
                {
                    var invitees = result.ResultDictionary["to"];
                    if (invitees is string)
                    {
                        string str = invitees as string;
                        string[] arr = str.Split(',');
                        num_invites = arr.Length;
                    }                        
                    else if (invitees is List<object>)
                    {
                        List<object> arr = invitees as List<object>;
                        num_invites = arr.Count;
                    }
                }
                catch
                {
                    Debug.LogError(" result.ResultDictionary[to] not valid format");
                }
            }
            
            Debug.LogWarning("numberOfInvites : " + num_invites);
                        
            bool bGiftOfferPanelWait = UIGiftOfferPanel.inst && UIGiftOfferPanel.inst.isWaitResult && UIGiftOfferPanel.inst.GetOfferType() == UIGiftOfferPanel.Type.INVITE_FB;
            if (bGiftOfferPanelWait)
                UIGiftOfferPanel.inst.RewardPlayer();

            GameAnalytics.SendFBInvite(num_invites, bGiftOfferPanelWait ? 1 : 0);
            GameStatistic.SendVar(StatID.FBInvite, num_invites);
            if (GameTaskManager.inst) GameTaskManager.inst.RefreshNotify();            
        }
    }

    /// <summary>
    /// Checks cancel and error directly rather than through FB_ASSERT, so a result with an empty
    /// raw text and no error still counts as a share.
    /// </summary>
    private void AppShareCallback(IShareResult result) 
    {
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
            if (UIGiftOfferPanel.inst)
                UIGiftOfferPanel.inst.isWaitResult = false;
        }
        else
        {
            Debug.LogWarning("AppShareCallback - " + result);
            Debug.Log("ShareLink success! - result.PostId: " + result.PostId);

            bool bGiftOfferPanelWait = UIGiftOfferPanel.inst && UIGiftOfferPanel.inst.isWaitResult && UIGiftOfferPanel.inst.GetOfferType() == UIGiftOfferPanel.Type.SHARE_FB;
            if (bGiftOfferPanelWait)
                UIGiftOfferPanel.inst.RewardPlayer();

            GameAnalytics.SendFBShare(bGiftOfferPanelWait ? 1 : 0);
            GameStatistic.SendVar(StatID.FBShare, 1);
            if (GameTaskManager.inst) GameTaskManager.inst.RefreshNotify();            
        }
    }

    private void FB_GetMyInfo()
    {        
        // Asks for id, first name and a 128x128 picture URL, which InitUserData reads under
        // picture, then data, then url.
        string query = "/me?fields=id,first_name,last_name,picture.width(128).height(128)&limit=50";
        FB.API(query, Facebook.Unity.HttpMethod.GET, FB_GetMyInfoHandleResult);
    }

    private void FB_GetFritends()
    {
        // limit=50 caps the page at 50 friends, and the handler reads only the data array of this
        // one response.
        string query = "/me/friends?fields=id,first_name,last_name,picture.width(128).height(128)&limit=50";
        FB.API(query, Facebook.Unity.HttpMethod.GET, FB_GetFritendsHandleResult);
    }

    /// <summary>
    /// Fills _selfData without a stored level, then applies the saved current level. SetSelfLevel
    /// accepts it because it is higher than the starting -1.
    /// </summary>
    private void FB_GetMyInfoHandleResult(IGraphResult result)
    {
        if (!FB_ASSERT(result))
            return;

        var dict = result.ResultDictionary as Dictionary<string, object>;
        InitUserData(_selfData, dict, false);
        SetSelfLevel(GameSave.inst.currentLevel);
    }

    /// <summary>
    /// Shared by the self and friend handlers. For friends (isDb true) the level is read from
    /// PlayerPrefs under the id plus ".level", and a DB score load is requested. A photo cached on
    /// disk refreshes the avatar at once. Otherwise a coroutine downloads the photo and refreshes
    /// the avatar when it arrives.
    /// </summary>
    private void InitUserData(SocialUserData su, Dictionary<string, object> item, bool isDb)
    {
        su.name = (string)item["first_name"];
        su.id = (string)item["id"];
        su.photo = LoadTexture(su.id);
        if(isDb)
            su.level = PlayerPrefs.GetInt(su.id + ".level", -1);

        if (isDb && DBProc.Instance)
            DBProc.Instance.LoadScore(su.id);

        if (su.photo == null)
        {
            var picture = (Dictionary<string, object>)item["picture"];
            var data = ((Dictionary<string, object>)picture["data"]);
            StartCoroutine(LoadPhoto(su, data["url"] as string));
        }
        else
        {
            RefreshUserData(su, -1);
        }
    }

    /// <summary>
    /// Rebuilds the friend list from scratch. Each entry is added before InitUserData fills it, so
    /// GetFriendsData can find it as soon as loading starts.
    /// </summary>
    private void FB_GetFritendsHandleResult(IGraphResult result)
    {
        if (!FB_ASSERT(result))
            return;

        _friendsList.Clear();
        List<object> dictArr = ((Dictionary<string, object>)result.ResultDictionary)["data"] as List<object>;
        foreach(var item in dictArr)
        {
            var userData = new SocialUserData();
            _friendsList.Add(userData);
            InitUserData(userData, (Dictionary<string,object>)item, true);
        }
    }

    /// <summary>
    /// A failed or cancelled login still raises OnLogin and hides the map wait panel, and the gift
    /// panel stops waiting.
    /// </summary>
    private void FB_LoginHandleResult(Facebook.Unity.IResult result)
    {
        if( !FB_ASSERT(result))
        {
            OnServerInitializedComplete();
            if (UIGiftOfferPanel.inst)
                UIGiftOfferPanel.inst.isWaitResult = false;
            return;
        }

        _OnLoginFB();
    }

    /// <summary>
    /// The DB helper is initialized before the Graph requests, whose handlers call it. OnLogin
    /// fires right after the requests are sent, not after they return, so listeners may still see
    /// empty self data and friends.
    /// </summary>
    private void _OnLoginFB()
    {
        if (FB.IsLoggedIn)
        {
            if (DBProc.Instance)
                DBProc.Instance.Init();

            AccessToken aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
            _selfData.id = aToken.UserId;
            FB_GetMyInfo();
            FB_GetFritends();

            OnServerInitializedComplete();

            bool bGiftOfferPanelWait = UIGiftOfferPanel.inst && UIGiftOfferPanel.inst.isWaitResult && UIGiftOfferPanel.inst.GetOfferType() == UIGiftOfferPanel.Type.FB_ACC;
            if (bGiftOfferPanelWait)
                UIGiftOfferPanel.inst.RewardPlayer();

            GameAnalytics.SendFBLogin(FB_RESPONCE_TYPE.SUCCESS, bGiftOfferPanelWait ? 1 : 0);

            GameStatistic.SendVar(StatID.FBLogin, 1);
            if (GameTaskManager.inst) GameTaskManager.inst.RefreshNotify();            
        }
    }

    private void OnServerInitializedComplete()
    {
        OnLogin();
        if (GameController.IsMapScene && UIWaitPanel.inst)
            UIWaitPanel.inst.Hide();
    }

    /// <summary>
    /// Accepts a result only when it is non-null, has no error, was not cancelled and has a
    /// non-empty raw text. An empty raw text with no error counts as failure. Login results are
    /// logged without their raw text.
    /// </summary>
    private bool FB_ASSERT(IResult result)
    {
        if (result == null)
        {
            Debug.LogError("FB_ASSERT - result == null");
            return false;
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.LogWarning("FB_ASSERT - " + result.Error);
            return false;
        }
        else if(result.Cancelled)
        {
            Debug.LogWarning("FB_ASSERT - " + result.RawResult);
            return false;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("FB_ASSERT - " + (result is ILoginResult ? "login result" : result.RawResult));
            return true;
        }
        return false;
    }

    #region USERLEVELS

    public string [] GetFriendsIds()
    {
        List<string> result = new List<string>();
        foreach(var data in _friendsList)
        {
            result.Add(data.id);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Ignored while logged out or for an id not in the list. A changed level is stored in
    /// PlayerPrefs under the id, and the avatar moves from the old level button to the new one.
    /// </summary>
    public void SetFriendLevel(string id, int level)
    {
        if (!IsLoggedIn)
            return;

        SocialUserData user = GetFriendsData(id);
        if (user != null && user.level != level)
        {
            int oldLevel = user.level;
            user.level = level;
            PlayerPrefs.SetInt(user.id + ".level", user.level);
            RefreshUserData(user, oldLevel);
        }
    }

    /// <summary>
    /// The player's own level only moves up. With 7 stored, SetSelfLevel(5) is ignored, while
    /// SetSelfLevel(9) updates the DB score and moves the avatar from button 7 to button 9.
    /// </summary>
    public void SetSelfLevel(int level)
    {
        if (!IsLoggedIn)
            return;

        if (level > _selfData.level)
        {
            int oldLevel = _selfData.level;
            _selfData.level = level;
            if (DBProc.Instance)
                DBProc.Instance.UpdateScore(_selfData.id, _selfData.level);

            RefreshUserData(_selfData, oldLevel);
        }
    }

    /// <summary>
    /// Does nothing until the user has id, name, photo and level, or when MapUI.current is null. An
    /// old level of -1 means there is no earlier avatar to hide.
    /// </summary>
    private void RefreshUserData(SocialUserData userData, int oldLevel)
    {
        if (userData.isValid)
        {
            if (MapUI.current == null)
                return;

            //RefreshLevelButton
            if(oldLevel >= 0)
            {
                var btn = MapUI.current.GetLevelBtn(oldLevel);
                if (btn)
                    btn.TryHideAvatar(userData);
            }
            var btnNew = MapUI.current.GetLevelBtn(userData.level);
            if (btnNew)
                btnNew.TryShowAvatar(userData);
        }
    }

    public SocialUserData GetFriendsData(string id)
    {
        foreach(var data in _friendsList)
        {
            if (data.id == id)
                return data;
        }
        return null;
    }

    /// <summary>
    /// Returns the first friend at that level, so when several friends share a level only one is
    /// found. Returns null while logged out.
    /// </summary>
    public SocialUserData GetFriendsData(int level)
    {
        if (!IsLoggedIn)
            return null;
        foreach (var data in _friendsList)
        {
            if (data.level == level)
                return data;
        }
        return null;
    }

    public IEnumerator LoadPhoto(SocialUserData su, string url, Action<SocialUserData> onLoadComplete = null)
    {
        var www = new WWW(url);
        // A failed request stores and caches nothing, so the next login tries again.
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            yield break;
         
        // The texture is stored on the user before the refresh so that isValid can pass, and it is
        // then cached on disk for InitUserData to find next time.
        su.photo = www.texture;
        RefreshUserData(su, -1);
        SaveTexture(su.photo, su.id);
    }

    /// <summary>
    /// Cache files are named fba_ plus the user id plus .jpg and saved at JPEG quality 75.
    /// LoadTexture reads the same name.
    /// </summary>
    static private void SaveTexture(Texture2D tex, string userID)
    {
        FileUtils.SaveTextureJPG(tex, "fba_" + userID + ".jpg", 75);
    }

    static private Texture2D LoadTexture(string userID)
    {
        return FileUtils.LoadTexture("fba_" + userID + ".jpg");
    }

    #endregion USERLEVELS

    #region SHARE EXTERNAL

    public static void ShareVK()
    {
    }

    private static void _OnShareVKCallback(object result)
    {
        GameAnalytics.SendVKShare(0);
        GameStatistic.SendVar(StatID.VKShare, 1);
    }

    #endregion SHARE EXTERNAL
}
