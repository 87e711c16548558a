/*
 * Runs the map scene end to end: one button per level showing stars and the current level,
 * selection opening the start panel or the lives-out panel, a just-won level unlocking after a
 * delay, the end comics after the last level, a language kept across launches, and task items
 * reused between lists. OpenMap rebuilds the persistent managers with a save where levels 1 and 2
 * are won and index 2 is current. It then loads the map and runs three frames so setup is done
 * before anything is asserted.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
	// The persistent managers with a save of two levels done (3 and 1 stars), then the map.
	static void OpenMap(int lifesLost = 0, int newLevel = -1)
	{
		EngineHost.Reset();
		Scenes.RegisterAll();
		Scenes.Persistent();
		// MapUI keeps static state such as lastCurrentLevel across loads. It is cleared so that an
		// earlier test's map does not carry over.
		MapUI.ResetStatic();
		GameSave.inst.Debug_SetCurrLevel(2);
		GameSave.inst.GetResultLevelData(0).st = 3;
		GameSave.inst.GetResultLevelData(1).st = 1;
		// Each RobLife takes one life. Five leave none, which is what the lives-out case needs.
		for (int i = 0; i < lifesLost; i++)
			GameSave.inst.RobLife();
		// newLevel marks a just-won level, which the map unlocks after a delay. The default of -1
		// skips this.
		if (newLevel > 0)
		{
			GameSave.inst.Debug_SetCurrLevel(newLevel);
			GameSave.inst.newLevelIndex = newLevel;
		}
		SceneManager.LoadScene("Map");
		EngineHost.Frames(3);
	}

	static UIMapLevel Btn(int level)
	{
		return MapUI.current.GetLevelBtn(level);
	}

	[Fact]
	public void MapShowsAButtonPerLevelWithStarsAndTheCurrentLevel()
	{
		OpenMap();
		// Counts every UIMapLevel under the levels container, which must equal the number of
		// levels.
		Assert.Equal(LevelManager.inst.countLevels, MapUI.current.levels.GetComponentsInChildren<UIMapLevel>().Length);
		Assert.True(Btn(0).star3.activeSelf);
		Assert.True(Btn(1).star1.activeSelf && !Btn(1).star3.activeSelf);
		Assert.True(Btn(2).current.activeSelf && !Btn(2).disabled.activeSelf && Btn(2).enabledLevel);
		// Index 3 is past current index 2, so it is locked.
		Assert.True(Btn(3).disabled.activeSelf && !Btn(3).enabledLevel);
		// Labels count from 1, so index 2 shows "3".
		Assert.Equal("3", Btn(2).numLabel.text);
		// the map opens on the current level
		Assert.Equal(-Btn(2).transform.localPosition.y, MapUI.current.levels.localPosition.y);
		Assert.True(UIMapMainPanel.inst.LandscapeGO.activeSelf);
	}

	[Fact]
	public void SelectingALevelOpensItsStartPanelOrLivesOut()
	{
		OpenMap();
		Program.Run("click Map/Levels/Level2");
		EngineHost.Frames(2);
		var start = PanelManager.GetPanel("StartLevelPanel");
		// The Level2 button selects index 1.
		Assert.Equal(1, LevelManager.inst.selectLevel);
		Assert.Same(start, PanelManager.focus);
		var goal = start.GetComponentInChildren<UITaskItem>();
		var req = LevelManager.inst.selectLevelData.requirements.Find(r => r.stat != "t_steps");
		// The goal item shows the need of the first requirement that is not the step limit.
		Assert.Equal(req.need.ToString(), goal.num.text);
		// a locked level does nothing
		start.Hide();
		EngineHost.Frames(2);
		Program.Run("click Map/Levels/Level4");
		Assert.False(PanelManager.haveFocus);

		// With no lives left, even the current level opens the lives-out panel and not the start
		// panel.
		OpenMap(lifesLost: 5);
		Program.Run("click Map/Levels/Level3");
		EngineHost.Frames(2);
		Assert.Same(UILifesOutPanel.current, PanelManager.focus);
		Assert.False(PanelManager.GetPanel("StartLevelPanel").visible);
	}

	[Fact]
	public void AWonLevelUnlocksOnceOnTheMap()
	{
		OpenMap(newLevel: 3);
		// The map uses up newLevelIndex when it loads and sets it back to -1, so the unlock plays
		// only once.
		Assert.Equal(-1, GameSave.inst.newLevelIndex);
		Assert.False(Btn(3).enabledLevel);
		// The button turns enabled only after the unlock has played, within three seconds here.
		EngineHost.Seconds(3f);
		Assert.True(Btn(3).enabledLevel && Btn(3).current.activeSelf);
		Assert.Equal(3, MapUI.lastCurrentLevel);
	}

	[Fact]
	public void WinningTheLastLevelOpensTheEndComicsOnceTheMapHasLoaded()
	{
		OpenMap();
		// A newLevelIndex equal to countLevels is one past the last level.
		GameSave.inst.newLevelIndex = LevelManager.inst.countLevels;
		GameController.GotoMap();
		EngineHost.Seconds(6f);
		Assert.Equal("ComicsEnd", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TheLanguageTurnedOnInSettingsIsShownAtTheNextLaunch()
	{
		EngineHost.Reset();
		Program.Boot("Map");
		Program.Run("click Map/MainPanel/MobileLandscape/Settings");
		Program.Run("toggle Map/Panels/SettingsPanel/Languages/German on");
		// The second boot points at the first run's data folder, so German can only come from the
		// stored settings.
		Program.Run("quit");

		string folder = Application.persistentDataPath;
		EngineHost.Reset();
		EngineHost.persistentDataPath = folder;
		Program.Boot("Map");
		Program.Run("frames 2");
		Assert.Equal("German", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void ReusedTaskItemsShowTheProgressOfStatTasksAndTheSelectedTaskMarksItsLevel()
	{
		OpenMap();
		Program.Run("click Map/MainPanel/MobileLandscape/Tasks");
		Program.Run("wait 1");
		Program.Run("click Map/Panels/GameTaskPanel/Close");
		Program.Run("wait 1");
		// the social tasks come in after the login, into the items the first list used
		Program.Run("click Map/PlayerPanel/Facebook/Login");
		Program.Run("click Map/MainPanel/MobileLandscape/Tasks");
		Program.Run("wait 1");
		var tasks = GameTaskManager.inst.GetTaskList(GameSave.inst.currentLevel);
		var items = UIGameTaskPanel.inst.Container;
		// At least one open stat task is needed, or the progress check below would prove nothing.
		Assert.Contains(tasks, t => t.isStatTask && !t.isComplete);
		for (int i = 0; i < tasks.Count; i++)
			Assert.Equal(tasks[i].isStatTask, items.GetChild(i + 1).GetComponent<UIGameTaskItem>().progress.gameObject.activeSelf);

		int level = tasks.FindIndex(t => t.isLevelTask && !t.isComplete);
		// Switching on the toggle of the first open level task puts a mark image on the screen.
		items.GetChild(level + 1).GetComponent<Toggle>().isOn = true;
		Assert.Contains("/TaskLevelMark [image]", Program.Run("screen"));
	}
}
