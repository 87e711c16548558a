using UnityEngine;

/// <summary>
/// Level result. After a win it swaps to the win panel; after a loss it shows itself, the level
/// failed, and its close goes to the map.
/// </summary>
public class UILevelSummaryPanel : UIBasePanel
{
	public UILevelResultWin winPanel;

	public new void Show()
	{
		if (Level.current && Level.current.LeftGoalsTotal <= 0)
		{
			winPanel.ShowSwap();
		}
		else
		{
			base.Show();
		}
	}

	public void OnCloseClick()
	{
		Hide();
		winPanel.Hide();
		GameController.GotoMap();
	}

	protected override void OnKeyBack()
	{
		OnCloseClick();
	}
}
