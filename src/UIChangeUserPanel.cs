/*
 * Lets the player pick, create or delete local users. Showing the panel fills a list of
 * UIUserNameItem rows from UsersController and selects a newly created name, or else the current
 * user. It then scrolls to that row on a later update. OK selects the chosen user and closes;
 * closing reloads the save and changes scene only when the saved "UserName" no longer matches the
 * current user.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIChangeUserPanel : UIBasePanel
{
	public Button deleteBtn;
	public Button createBtn;

	public ScrollRect scroll;
	public Transform users;
	
	[HideInInspector]
	public static string newUserName = string.Empty;

	private string _selectUser;

	public void OnClickCreatePlayerBtn()
	{
		// Creation is checked with the name "N"; the actual name is typed in the enter-name panel.
		if (UsersController.CanCreate("N"))
		{
			UIEnterNamePanel.inst.ShowQueue();
		}

	}

	public void OnClickDeletePlayerBtn()
	{
		// Without a confirm panel named "DeleteUserConfirmPanel", the user is deleted at once.
		UIConfirmPanel panel = PanelManager.GetPanel("DeleteUserConfirmPanel") as UIConfirmPanel;
		if (panel)
		{
			panel.SetBody(_selectUser);
			panel.ShowConfirm(OnDeleteUserConfirm);
		}
		else
		{
			OnDeleteUserConfirm();
		}
	}

	private void OnDeleteUserConfirm()
	{
		// Deleting the user whose data is loaded clears that save before the user record is
		// removed.
		if (GameSave.GetData("UserName", string.Empty) == _selectUser)
		{
			GameSave.inst.ResetSave();
		}
		UsersController.DeleteUser(_selectUser);
		_selectUser = string.Empty;
		RefreshUsers();
		ShowSwap();
	}

	public void OnClickCloseBtn()
	{
		Hide();
		// A different saved name means another user was chosen. Map statics are reset and that
		// user's save is loaded before going to the comics or the map.
		if (GameSave.GetData("UserName", string.Empty) != UsersController.currentUserName)
		{
			MapUI.ResetStatic();
			GameSave.inst.LoadLocal();
			if (GameSave.inst.canShowStartComics)
			{
				GameController.GotoStartComics();
			}
			else
			{
				GameController.GotoMap();
			}
		}
	}

	protected override void OnKeyBack()
	{
		OnClickCloseBtn();
	}

	public void OnClickOkBtn()
	{
		UsersController.SelectUser(_selectUser);
		OnClickCloseBtn();
	}

	public void OnSelectUser(string userName)
	{
		_selectUser = userName;
		RefreshBtns();
		Debug.Log("OnSelectUser - " + userName);
	}

	protected override void OnShow()
	{
		base.OnShow();
		_selectUser = string.Empty;

		RefreshUsers();
		RefreshBtns();
		// Invoked with zero delay, so it runs on a later update rather than inside OnShow.
		Invoke("SetStartPosScroll", 0);
	}

	private void RefreshBtns()
	{
		deleteBtn.interactable = UsersController.CanDelete(_selectUser);
		createBtn.interactable = UsersController.CanCreate("N");
	}

	private void RefreshUsers()
	{
		List<string> usersNames = UsersController.GetUsersList();

		// Rows are cloned from the first child, which must exist; surplus rows are hidden, not
		// destroyed.
		if (users.childCount < usersNames.Count)
		{
			var prefab = users.GetChild(0);
			// imax is fixed before the loop because each clone raises users.childCount.
			for (int i = 0, imax =  usersNames.Count - users.childCount; i < imax; ++i)
			{
				var obj = Instantiate(prefab);
				obj.SetParent(users, false);
			}
		}

		for (int i = 0; i < users.childCount; ++i)
		{
			var user = users.GetChild(i).GetComponent<UIUserNameItem>();
			user.gameObject.SetActive(i < usersNames.Count);
			if (i < usersNames.Count)
			{
				user.textName.text = usersNames[i];
				user.toggle.isOn = false;
			}
		}
		// newUserName is used once and then cleared, so the next show falls back to the current
		// user.
		if (!string.IsNullOrEmpty(newUserName))
		{
			_selectUser = newUserName;
			newUserName  = string.Empty;
		}
		else
		{
			_selectUser = UsersController.currentUserName;
		}

		for (int i = 0; i < users.childCount; ++i)
		{
			var user = users.GetChild(i).GetComponent<UIUserNameItem>();
			// Only the first row with a matching name is switched on.
			if (user.textName.text == _selectUser)
			{
				user.toggle.isOn = user.textName.text == _selectUser;
				break;
			}
		}
    }

	private void SetStartPosScroll()
	{
		for (int i = 0; i < users.childCount; ++i)
		{
			var user = users.GetChild(i).GetComponent<UIUserNameItem>();
			if (user.textName.text == _selectUser)
			{
				// The first three rows keep the list scrolled to the top.
				if (i < 3)
				{
					scroll.verticalNormalizedPosition = 1;
				}
				else
				{
					// Lower rows scroll by their share of the shown rows: row 5 of 10 gives
					// 1 - 6/10 = 0.4.
					scroll.verticalNormalizedPosition = 1 - ((float)i + 1) / UsersController.GetUsersList().Count;
				}
				break;
			}
		}
	}

}
