/*
 * Takes the name for a new user. The panel opens with a localized default name and enables OK only
 * for names UsersController accepts. OK creates the user and hands the name to UIChangeUserPanel
 * for selection. After the first user is created, the tutorial receives EnterMap once the hide
 * finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnterNamePanel : UIBasePanel
{
	public InputField input;
	public Button closeBtn;
	public Button okBtn;

	public static UIEnterNamePanel inst { get; private set; }

	private bool _canTutorNotify;

    protected override void Awake()
	{
		base.Awake();
		inst = this;
	}

	public void OnClickBtnOk()
	{
		// Presses count only while okBtn is interactable and animatorIsShowing is true.
		if (!okBtn.interactable || !animatorIsShowing)
		{
			return;
		}
		Hide();

		if (UsersController.CanCreate(input.text))
		{
            UsersController.CreateUser(input.text);
			UIChangeUserPanel.newUserName = input.text;
			if (UsersController.usersCount == 1)
			{
				_canTutorNotify = true;
			}
		}
	}

	protected override void OnHideComplete()
	{
		base.OnHideComplete();
		if (_canTutorNotify)
		{
			_canTutorNotify = false;
			TutorialMan.inst.Notify(TutorialMan.Event.EnterMap);
		}
	}


	public void OnNameChanged(string text)
	{
		okBtn.interactable = UsersController.CanCreate(text);
	}

	protected override void OnShow()
	{
		base.OnShow();
		input.text = I2.Loc.LocalizationManager.GetTermTranslation("UserNameDef");
		if (closeBtn)
		{
			// With no users yet, the panel cannot be closed without creating one.
			closeBtn.gameObject.SetActive(UsersController.usersCount != 0);
		}
		OnNameChanged(input.text);
		input.Select();
	}
}
