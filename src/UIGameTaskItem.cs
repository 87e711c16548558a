/*
 * Controls one row of the task list. Init binds a TaskData: it picks the animator controller, sets
 * the icon and the localized description, and then calls Refresh to set the completion, progress,
 * level-number and reward widgets. Toggling the row moves the map selection to the task's level.
 * The action button starts the task's social or panel action, and the receive button claims the
 * reward and plays the row's completion animation. Anim_TaskComplete destroys the row and hides
 * the task panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UIGameTaskItem : MonoBehaviour
{
    public Image icon;
    public Text description;
    public GameObject completeState;
    public Text progress;
    public Text levelNumText;
    public LayoutElement layoutElement;
    public GameObject rewardObj;
    public Image rewardIcon;
    public Button rewardGetBtn;
    public Button actionBtn;
    public Text rewardTileText;
    public Text rewardCountText;
    public RuntimeAnimatorController rewardController;
    public RuntimeAnimatorController normalController;

    /// <summary>
    /// Found on this object in Awake if it is not assigned. Init swaps its controller between
    /// rewardController and normalController.
    /// </summary>
    Animator _animator;
    [SerializeField] Toggle _toggle;
    /// <summary>
    /// The task shown by this row. Init sets it, and Refresh and every click handler read it, so
    /// Init must run before any of them.
    /// </summary>
    GameTaskManager.TaskData _data;

    /// <summary>
    /// Init calls this directly because a row that has never been active has not run Awake yet. The
    /// null checks make a second call harmless.
    /// </summary>
    void Awake()
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }

        if (_toggle == null)
        {
            _toggle = GetComponent<Toggle>();
        }
    }

    void OnEnable()
    {
        // Rows always start deselected when they are enabled.
        if (_toggle)
        {
            _toggle.isOn = false;
        }

        // If the row is already marked complete, the completion animation is stepped straight to
        // its end so the finished look appears without playing.
        if (completeState && completeState.activeSelf)
        {
            completeState.SetActive(true);
            var anim = completeState.GetComponent<Animator>();
            if (anim)
            {
                anim.Play("anim");
                var state = anim.GetCurrentAnimatorStateInfo(0);
                // Advances layer 0 by Time.maximumDeltaTime per step until the normalized time
                // reaches 1.
                do
                {
                    anim.Update(Time.maximumDeltaTime);
                    state = anim.GetCurrentAnimatorStateInfo(0);
                }
                while (state.normalizedTime < 1f);
            }
        }
    }

    public void Init(GameTaskManager.TaskData data)
    {
        // Makes sure _animator and _toggle are resolved before they are used below.
        Awake();

        if (_animator)
        {
            if (data.isReward) { _animator.runtimeAnimatorController = rewardController; }
            else _animator.runtimeAnimatorController = normalController;
        }

        gameObject.SetActive(true);
        _data = data;

        icon.sprite = _data.icon;

        // Each bind resets the row height to its minimum.
        layoutElement.preferredHeight = layoutElement.minHeight;
        var loc = description.GetComponent<Localize>();

        // With a Localize component, descr is a localization term whose text is a format string:
        // {0} receives level + 1 and {1} receives levelEnd + 1. For example, level 4 and levelEnd
        // 9 display as 5 and 10. Without the component, descr is shown as raw text.
        if (loc)
        {
            loc.Term = data.descr;
            description.text = string.Format(ScriptLocalization.Get(loc.Term), data.level + 1, data.levelEnd+1);
        }
        else
        {
            description.text = data.descr;
        }

        Refresh();
    }

    public void Refresh()
    {
        if (completeState)
        {
            completeState.SetActive(_data.isComplete);
        }

        if (progress)
        {
            // Only stat tasks show a counter, such as 3/10 for curValue 3 and needValue 10.
            if (_data.isStatTask)
            {
                progress.gameObject.SetActive(true);
                progress.text = string.Format("{0}/{1}", _data.curValue, _data.needValue);
            }
            else
            {
                progress.gameObject.SetActive(false);
            }
        }

        if (levelNumText)
        {
            // The level number is shown only for unique tasks, as the 1-based level.
            levelNumText.gameObject.SetActive(_data.unique);
            levelNumText.text = (_data.level + 1).ToString();
        }        

        if (rewardObj)
        {
            rewardObj.SetActive(_data.isReward);
        }

        // If the reward can be received, the receive button shows. Otherwise the plain reward
        // title shows when there is no action, and the action button shows when there is one. At
        // most one of the three is visible.
        if (_data.isReward)
        {
            if (rewardIcon)
            {
                // The sprite name is the reward type's enum name followed by "_icon".
                rewardIcon.sprite = GameController.assets.GetSprite(_data.rewardType + "_icon");
            }

            if (rewardGetBtn)
            {
                rewardGetBtn.gameObject.SetActive(_data.canReceive);
            }

            if(rewardTileText)
            {
                rewardTileText.gameObject.SetActive(!_data.canReceive && _data.action == GameTaskManager.TaskAction.None);
            }

            if (actionBtn)
            {
                actionBtn.gameObject.SetActive(!_data.canReceive && _data.action != GameTaskManager.TaskAction.None);
            }

            if (rewardCountText)
            {
                // Coins show a bare count; every other reward type gets a + prefix, for example
                // +3.
                if (_data.rewardType == RewardType.Coins)
                {
                    rewardCountText.text = _data.rewardNum.ToString();
                }
                else
                {
                    rewardCountText.text = "+" + _data.rewardNum;
                }
            }
        }
    }

    /// <summary>
    /// Toggle callback. The map selection is cleared when the last toggle in the group turns off,
    /// and also for complete tasks whatever the value. Otherwise, turning the row on selects a
    /// level.
    /// </summary>
    public void OnValueChanged(bool value)
    {
        if (_animator)
        {
            _animator.SetBool("IsOn", value);
        }

        // Reads _toggle.group without a check, so the toggle has to belong to a group.
        if(!value && !_toggle.group.AnyTogglesOn())
        {
            MapUI.current.TaskSelectLevel(-1);
        }

        if (_data.isComplete)
        {
            MapUI.current.TaskSelectLevel(-1);
            return;
        }

        if (value)
        {
            // For a range task (levelEnd >= 0), the player's current level is clamped into [level,
            // levelEnd]. With a range of 10–20, current level 5 selects 10, 25 selects 20, and 15
            // stays at 15. A negative levelEnd selects data.level directly.
            if(_data.levelEnd >= 0)
            {
                int level = GameSave.inst.currentLevel;
                if(_data.level >= level) { level = _data.level; }
                else if(_data.levelEnd < level) { level = _data.levelEnd; }

                MapUI.current.TaskSelectLevel(level);
            }
            else
            {
                MapUI.current.TaskSelectLevel(_data.level);
            }
        }
    }

    public void OnClickActionBtn()
    {
        // Roulette and Chest queue their own panel and leave the task panel open; every other
        // action hides the task panel first. FBLogin logs in only when not already logged in.
        // Invite and share fall back to Login when not logged in.
        switch (_data.action)
        {
            case GameTaskManager.TaskAction.None:
                {
                    // do noth
                    break;
                }
            case GameTaskManager.TaskAction.Roulette:
                {
                    if (UIRoulettePanel.current)
                    {
                        UIRoulettePanel.current.ShowQueue();
                    }
                    break;
                }
            case GameTaskManager.TaskAction.Chest:
                {
                    if (UIBonusHuntPanel.current)
                    {
                        UIBonusHuntPanel.current.ShowQueue();
                    }
                    break;
                }
            case GameTaskManager.TaskAction.FBLogin:
                {
                    UIGameTaskPanel.inst.Hide();
                    if (SocialManager.inst && !SocialManager.inst.IsLoggedIn)
                    {
                        SocialManager.inst.Login();
                    }
                    break;
                }
            case GameTaskManager.TaskAction.FBInvite:
                {
                    UIGameTaskPanel.inst.Hide();
                    if (SocialManager.inst)
                    {
                        if (SocialManager.inst.IsLoggedIn)
                        {
                            SocialManager.inst.Invite();
                        }
                        else
                        {
                            SocialManager.inst.Login();
                        }
                    }
                    break;
                }
            case GameTaskManager.TaskAction.FBShare:
                {
                    UIGameTaskPanel.inst.Hide();
                    if (SocialManager.inst)
                    {
                        if (SocialManager.inst.IsLoggedIn)
                        {
                            SocialManager.inst.Share();
                        }
                        else
                        {
                            SocialManager.inst.Login();
                        }
                    }
                    break;
                }
            case GameTaskManager.TaskAction.VKShare:
                {
                    UIGameTaskPanel.inst.Hide();
                    SocialManager.ShareVK();
                    break;
                }
        }
    }

    public void OnClickReciveBtn()
    {
        // The reward is claimed through GameTaskManager before any animation. In the first group
        // of reward types, the reward flies from the icon's parent to the player panel and that
        // parent is hidden. In the second group, the unlock panel opens at the receive button's
        // position after 0.5 s. None does nothing.
        GameTaskManager.inst.ReciveReward(_data);
        switch(_data.rewardType)
        {
            case RewardType.None: { break; }
            case RewardType.Life:
            case RewardType.LifeUnlim:
            case RewardType.Coins:
            case RewardType.UnlockChest:
            case RewardType.UnlockRoulette:
                {
                    Anim_PlayComplete();
                    UIPlayerPanel.current.AddRewardFx(rewardIcon.transform.parent, _data.rewardNum, false);
                    rewardIcon.transform.parent.gameObject.SetActive(false);
                    break;
                }
            case RewardType.Steps:
            case RewardType.Twist:
            case RewardType.Mix:
            case RewardType.Firework:
            case RewardType.Del:
            case RewardType.Broom:
            case RewardType.Boer:
            case RewardType.Bomb:
            case RewardType.FireworkGame:
                {
                    Anim_PlayComplete();
                    UIUnlockBonusPanel.inst.SetPivot(rewardGetBtn.transform.position);
                    ProcessDelay.Cell(UIUnlockBonusPanel.inst.ShowUnlock, 0.5f, _data.rewardType);
                    break;
                }
        }
    }

    void Anim_PlayComplete()
    {
        if (_animator)
        {
            _animator.Play("complete");
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so _data is still readable below. First-group
    /// rewards hide the panel only while a completed task is pending. Second-group rewards always
    /// hide it, and when a task is pending they first clear canNexLevelFx so the panel's OnHide
    /// skips its new-level check.
    /// </summary>
    void Anim_TaskComplete()
    {
        Destroy(gameObject);

        switch (_data.rewardType)
        {
            case RewardType.None: { break; }
            case RewardType.Life:
            case RewardType.LifeUnlim:
            case RewardType.Coins:
            case RewardType.UnlockChest:
            case RewardType.UnlockRoulette:
                {
                    if (GameTaskManager.inst.taskComplete != null)
                    {
                        UIGameTaskPanel.inst.Hide();
                    }
                    break;
                }
            case RewardType.Steps:
            case RewardType.Twist:
            case RewardType.Mix:
            case RewardType.Firework:
            case RewardType.Del:
            case RewardType.Broom:
            case RewardType.Boer:
            case RewardType.Bomb:
            case RewardType.FireworkGame:
                {
                    if (GameTaskManager.inst.taskComplete != null)
                    {
                        UIGameTaskPanel.canNexLevelFx = false;
                    }
                    UIGameTaskPanel.inst.Hide();
                    break;
                }
        }
    }

    /// <summary>
    /// The panel calls this for the task that has just completed. After 0.3 s the row is selected,
    /// which fires the toggle's value-changed listeners, and the completion animation plays from
    /// its start, unlike the jump to the end in OnEnable.
    /// </summary>
    public void CompleteAnim()
    {
        StartCoroutine(_CompleteAnim());
    }

    IEnumerator _CompleteAnim()
    {
        yield return new WaitForSeconds(0.3f);

        if (_toggle)
        {
            _toggle.isOn = true;
        }

        completeState.SetActive(true);

        var anim = completeState.GetComponent<Animator>();
        if (anim)
        {
            anim.Play("anim");
        }
    }
}
