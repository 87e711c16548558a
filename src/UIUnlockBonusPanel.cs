/*
 * Shows the unlock picture for a reward type by activating the child of bonuses named like the
 * enum value, with separate animator speeds for showing and hiding. On hide it opens the game task
 * panel, or checks for a new level when a task is complete.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockBonusPanel : UIBasePanel
{
	private static UIUnlockBonusPanel _inst;
	/// <summary>
	/// Falls back to a scene search when Awake has not run yet.
	/// </summary>
	public static UIUnlockBonusPanel inst { get { if(_inst == null) _inst = FindObjectOfType<UIUnlockBonusPanel>(); return _inst; } }
	public Transform bonuses;

	public float showSpeed = 0.5f;
	public float hideSpeed = 0.75f;

	protected override void Awake()
	{
		base.Awake();
		_inst = this;
	}

	public void ShowUnlock(RewardType type)
	{
		if(bonuses)
		{
			string typeName = type.ToString();
			foreach(Transform child in bonuses)
			{
				child.gameObject.SetActive(child.name == typeName);
			}
		}
		Show();
	}

    protected override void OnShow()
    {
    	_animator.speed = showSpeed;
        base.OnShow();
	}

    protected override void OnHide()
    {
    	_animator.speed = hideSpeed;
        base.OnHide();

        ResetPivot();

        if(GameTaskManager.inst.taskComplete == null)
        {
            UIGameTaskPanel.inst.Show();
        }
        else
        {
        	UIGameTaskPanel.CheckNewLevelByTaskComplete();
        }
	}
}
