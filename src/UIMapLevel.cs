/*
 * Drives one level button on the map. SetLevelIndex sets the locked, current or star overlays from
 * save data. It registers the button with MapUI and places a social avatar. For the level just
 * unlocked, it subscribes to MapUI's new-level event. That event plays the unlock animation after
 * a delay from Params. When the player is logged in, it also moves the player's avatar from the
 * previous button to this one and puts a friend's avatar on the previous button. _playerData
 * records whose avatar the button shows, gates TryShowAvatar and TryHideAvatar, and is cleared on
 * logout.
 */
using UnityEngine;
using UnityEngine.UI;

using Fx;

public class UIMapLevel : MonoBehaviour 
{
    public int indexLevel {get; private set;}
    public bool isInit {get; private set;}

    public GameObject current;
	public GameObject disabled;

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject shane;
    public GameObject reward;

	public Text numLabel;
    public bool enabledLevel;

    public Image playerAvatar;
    private SocialManager.SocialUserData _playerData;

	// Use this for initialization
    void Awake()
    {
        // -1 marks a button whose index has not been assigned yet.
        indexLevel = -1;
    }

	void Start () 
    {
        SocialManager.OnLogout += OnSocialLogout;
	}

    void OnDestroy()
    {
        SocialManager.OnLogout -= OnSocialLogout;
    }

    void OnSocialLogout()
    {
        AvatarVisible = false;
        _playerData = null;
    }

    public bool AvatarVisible
    {
        // Avatar visibility is the active state of the avatar image's parent.
        get {return playerAvatar?playerAvatar.transform.parent.gameObject.activeSelf:false;}
        set 
        {
            if(playerAvatar)
            {
                playerAvatar.transform.parent.gameObject.SetActive(value);
            }
        }
    }

    public void TryShowAvatar(SocialManager.SocialUserData playerData)
    {
        // Only an empty slot is filled; the first caller keeps it.
        if(_playerData != null)
            return;
        _playerData = playerData;
        ShowAvatarFx();
    }

    public void TryHideAvatar(SocialManager.SocialUserData playerData)
    {
        // Hides only when the same data object is passed, by reference.
        if(_playerData != playerData)
            return;
        HideAvatarFx();
    }

    public void ShowAvatarFx()
    {
        // Needs _playerData set beforehand, as TryShowAvatar does.
        if(_playerData == null)
            return;
        SetAvatar(_playerData.photo);
        GameObject go = playerAvatar.transform.parent.gameObject;
        EffectProc ep = FxManager.GetEffectProc(go);
        ep.AddEffect(new FxScale(go, 0.5f) {from = Vector3.zero, to = Vector3.one, transitionFunction = Transitions.easeInOutBack});
        ep.UpdateEffects(0f);
    }

    public void HideAvatarFx()
    {
        if(!AvatarVisible)
            return;
        // Clearing the data lets a later TryShowAvatar fill this button again.
        _playerData = null;
        GameObject go = playerAvatar.transform.parent.gameObject;
        EffectProc ep = FxManager.GetEffectProc(go);
        ep.AddEffect(new FxScale(go, 0.35f) {from = Vector3.one, to = Vector3.zero});
        ep.AddEffect(new FxTurnActive(go, 0f, false));
        ep.UpdateEffects(0f);
    }

    private void SetAvatar(Texture2D t)
    {
        AvatarVisible = true;
        // A null photo keeps the previous sprite but still shows the avatar.
        if(t!=null)
        {
            playerAvatar.sprite = Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), Vector2.one*0.5f);
        }
    }

    private void RefreshSocial(bool checkNew)
    {
        Transform tr = playerAvatar.transform.parent;
        Vector2 avatarPos = tr.localPosition;
        // Mirrors the avatar to the side facing the map centre. Example: a button at local x 100
        // with the avatar at x 40 moves the avatar to -40.
        if(transform.localPosition.x > 0f)
        {
            avatarPos.x = -Mathf.Abs(avatarPos.x);
        }
        else
        {
            avatarPos.x = Mathf.Abs(avatarPos.x);
        }
        tr.localPosition = avatarPos;
        AvatarVisible = false;

        if(SocialManager.inst && SocialManager.inst.IsLoggedIn)
        {
            SocialManager.SocialUserData userData = null;

            // With checkNew, the player's avatar sits on the button before its saved level, so
            // OnNewLevel can move it forward. Example: self level 6 shows on button 5.
            if(SocialManager.inst.selfData.level == (checkNew?indexLevel+1:indexLevel))
                userData = SocialManager.inst.selfData;
            // Friends are looked up only for buttons that don't match the self level, so that
            // button stays empty until the player's avatar arrives.
            if(userData == null && indexLevel != SocialManager.inst.selfData.level)
                userData = SocialManager.inst.GetFriendsData(indexLevel);
            if(userData!=null && userData.isValid)
            {
                _playerData = userData;
                SetAvatar(_playerData.photo);
            } 
        }
    }

    public void SetLevelIndex(int index)
    {
        isInit = true;
        indexLevel = index;
        bool justEnabled = GameSave.inst.newLevelIndex == index;

        // state
        disabled.SetActive(true);
        // Every overlay is reset before the state is applied, with the locked overlay on by
        // default.
        current.SetActive(false);
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
		shane.SetActive(false);
        reward.SetActive(false);

        // newLevelIndex above 0 means a level was just unlocked, which shifts where the player's
        // avatar is placed.
        RefreshSocial(GameSave.inst.newLevelIndex > 0);
        MapUI.current.AddLevelBtn(this);
        if(MapUI.lastCurrentLevel == index)
        {
            MapUI.current.RePosByCurLevel(index, false, false);
        }

        // num
        if(indexLevel >= LevelManager.inst.countLevels)
        {
            // Buttons past the last level show only their number, stay locked and leave
            // enabledLevel unchanged.
            numLabel.text = (indexLevel+1).ToString();
            return;
        }

        numLabel.text = (indexLevel+1).ToString();

        bool isCurrent = GameSave.inst.currentLevel == indexLevel;

        // complete
        GameSave.LevelResultData data = GameSave.inst.GetResultLevelData(indexLevel);
        // A completion count (cc) above 0 marks the level as completed.
        bool isComplete = data.cc > 0;
        
        // set stars
        if(isComplete)
        {
            disabled.SetActive(false);
            // st 1 to 3 picks the star overlay; any other value shows the current marker.
            switch(data.st)
            {
                case 1: star1.SetActive(true); break;
                case 2: star2.SetActive(true); break;
                case 3: star3.SetActive(true); break;
                default: current.SetActive(true); break;
            }
        }

        // The just-unlocked level is not marked current yet; OnCompleteFxUnlock enables it after
        // the animation.
        if(isCurrent && justEnabled)
        {
            isCurrent = false;
        }

        // current
        if(isCurrent)
        {
            disabled.SetActive(false);
			shane.SetActive(true);
            current.SetActive(true);
        }

        // is enabled
        enabledLevel = isComplete || isCurrent;

        if(justEnabled)
        {
            // Only the new level subscribes, and the handler still checks the index.
            MapUI.current.OnNewLevelTriger += OnNewLevel;
        }
    }

    private void OnNewLevel(int level)
    {
        if(indexLevel != level)
            return;
        MapUI.lastCurrentLevel = level;
        MapUI.current.RePosByCurLevel(indexLevel, true, false);
        if(SocialManager.inst.IsLoggedIn)
        {
            float delay = Params.inst.newLevelFxDelay;
            UIMapLevel lastLevel = MapUI.current.GetLevelBtn(level - 1);
            // The previous avatar hides at the delay, the player's avatar appears here 0.3 s
            // later, and a friend fills the previous button 0.5 s later, after HideAvatarFx has
            // freed that slot.
            ProcessDelay.Cell(lastLevel.HideAvatarFx, delay);
            ProcessDelay.Cell<SocialManager.SocialUserData>(TryShowAvatar, delay+0.3f, SocialManager.inst.selfData);
            ProcessDelay.Cell<SocialManager.SocialUserData>(lastLevel.TryShowAvatar, delay+0.5f, 
                SocialManager.inst.GetFriendsData(level - 1));                
        }
        ProcessDelay.Cell(ShowFxUnlock, Params.inst.newLevelFxDelay);
    }

    private void ShowFxUnlock()
    {
        shane.SetActive(true);
		GameObject prefabFx = GameController.assets.GetPrefab("NewLevelFx");
        GameObject goFx = Instantiate<GameObject>(prefabFx, transform, false);
        // The effect sits 45 units above the button and is destroyed after 4 seconds.
        goFx.transform.localPosition = Vector3.up*45.0f;
        Destroy(goFx, 4f);

        // Fallback duration when the locked overlay has no Animator.
        float time = 1.66f;
        Animator ani = disabled.GetComponent<Animator>();
        if(ani)
        {
            ani.enabled = true;
            ani.Play("unlock");
            // Update(0) applies Play at once, so the state info reports the unlock clip's length.
            ani.Update(0f);
            time = ani.GetCurrentAnimatorStateInfo(0).length;
        }
        ProcessDelay.Cell(OnCompleteFxUnlock, time);
    }

    private void OnCompleteFxUnlock()
    {
        // The button accepts clicks only once the unlock animation has finished.
        enabledLevel = true;
        disabled.SetActive(false);
        current.SetActive (true);
    }
    
    public void OnClick () 
    {
        if(enabledLevel)
        {
            MapUI.current.SelectLevel(indexLevel, transform);
            MapUI.current.taskPanel.Hide();
        }
    }
}
