using System.Collections.Generic;
using UnityEngine;

using Fx;

/// <summary>
/// Map scene controller. It makes a button per level, keeps the map on the current level and opens
/// what is due when the map opens: lives out, the completed task, the new level, rate and gift offer.
/// </summary>
public class MapUI : MonoBehaviour
{
	public static MapUI current { get; private set; }

	/// <summary>
	/// The level the map was last centred on; -1 until the map has opened.
	/// </summary>
	public static int lastCurrentLevel = -1;
	/// <summary>
	/// Set before going to the map after the lives ran out, so the map opens the lives-out panel.
	/// </summary>
	public static bool isLifesOut;

	public event System.Action<int> OnNewLevelTriger;

	public UIMapLevel levelPrefab;
	public Transform levels;
	/// <summary>
	/// Distance between two level buttons on the map.
	/// </summary>
	public Vector2 levelStep = new Vector2(150f, 200f);
	public GameObject taskLevelMark;

	public UIGameTaskPanel taskPanel;
	public UITipBonusPanel startLevelPanel;

	private Dictionary<int, UIMapLevel> _levelBtns = new Dictionary<int, UIMapLevel>();

	public static void ResetStatic()
	{
		lastCurrentLevel = -1;
		isLifesOut = false;
	}

	void Awake()
	{
		current = this;
	}

	void Start()
	{
		int countLevels = LevelManager.inst.countLevels;
		if (lastCurrentLevel < 0)
		{
			// A level just unlocked is moved to by its unlock, so the map starts on the one before.
			int level = GameSave.inst.newLevelIndex > 0 ? GameSave.inst.newLevelIndex - 1 : GameSave.inst.currentLevel;
			lastCurrentLevel = Mathf.Min(level, countLevels - 1);
		}

		// The buttons go up the map in a zigzag of three columns.
		for (int i = 0; i < countLevels; i++)
		{
			UIMapLevel btn = Instantiate<UIMapLevel>(levelPrefab, levels, false);
			btn.name = "Level" + (i + 1);
			btn.transform.localPosition = new Vector3((i % 4 == 1 ? 1 : i % 4 == 3 ? -1 : 0) * levelStep.x, i * levelStep.y, 0f);
			btn.SetLevelIndex(i);
		}
		if (taskLevelMark)
		{
			taskLevelMark.SetActive(false);
		}

		UIRatePanel.checkLevel = GameSave.inst.currentLevel;

		// One thing at a time; the completed task panel checks the new level once it closes.
		if (isLifesOut)
		{
			isLifesOut = false;
			UILifesOutPanel.current.Show();
		}
		else if (GameTaskManager.inst.taskComplete != null)
		{
			taskPanel.Show();
		}
		else if (GameSave.inst.newLevelIndex > 0)
		{
			// after every map script's Start, so that the unlock's listeners (UIMapCookiesFx) have subscribed
			Invoke("CheckNewLevel", 0f);
		}
		else if (UIRatePanel.Check())
		{
			UIRatePanel.inst.Show();
		}
		else if (UIGiftOfferPanel.inst.Check())
		{
			UIGiftOfferPanel.inst.Show();
		}
	}

	void LateUpdate()
	{
		// The main menu comes back once no panel is open (it refuses while one has the focus).
		if (!PanelManager.haveFocus)
		{
			UIMapMainPanel.inst.Show();
		}
	}

	public void AddLevelBtn(UIMapLevel btn)
	{
		_levelBtns[btn.indexLevel] = btn;
	}

	public UIMapLevel GetLevelBtn(int levelIndex)
	{
		UIMapLevel btn;
		_levelBtns.TryGetValue(levelIndex, out btn);
		return btn;
	}

	/// <summary>
	/// Moves the map so that the level's button is in the middle; with delay the move waits for the
	/// new level fx delay first.
	/// </summary>
	public void RePosByCurLevel(int levelIndex, bool animate, bool delay)
	{
		UIMapLevel btn = GetLevelBtn(levelIndex);
		if (btn == null)
			return;

		Vector3 pos = levels.localPosition;
		pos.y = -btn.transform.localPosition.y;

		EffectProc ep = FxManager.GetEffectProc(levels.gameObject);
		ep.ClearEffects();
		if (!animate)
		{
			levels.localPosition = pos;
			return;
		}
		if (delay)
		{
			ep.AddEffect(new Effect(null, Params.inst.newLevelFxDelay));
		}
		ep.AddEffect(new FxMoveTo(levels.gameObject, Params.inst.mapMoveFxTime) { to = pos, isLocal = true, transitionFunction = Transitions.easeInOut });
	}

	/// <summary>
	/// Marks the level of the selected task and moves the map to it; -1 clears the mark.
	/// </summary>
	public void TaskSelectLevel(int levelIndex)
	{
		UIMapLevel btn = GetLevelBtn(levelIndex);
		taskLevelMark.SetActive(btn != null);
		if (btn)
		{
			taskLevelMark.transform.SetParent(btn.transform, false);
			RePosByCurLevel(levelIndex, true, false);
		}
	}

	/// <summary>
	/// Plays the unlock of the level won just now, once. After the last level the end comics follow.
	/// </summary>
	public void CheckNewLevel()
	{
		int level = GameSave.inst.newLevelIndex;
		if (level <= 0)
			return;

		GameSave.inst.newLevelIndex = -1;
		if (level >= LevelManager.inst.countLevels)
		{
			// after the map's own load has ended, whose end would wipe a load started now
			ProcessDelay.Cell(GameController.GotoEndComics, Params.inst.newLevelFxDelay);
			return;
		}
		if (OnNewLevelTriger != null)
		{
			OnNewLevelTriger(level);
		}
	}

	/// <summary>
	/// Opens the level's start panel (its goals and boosters), or lives out with no life to play.
	/// </summary>
	public void SelectLevel(int levelIndex, Transform levelBtn)
	{
		LevelManager.inst.selectLevel = levelIndex;
		if (!GameSave.inst.canPlay && !GameSave.inst.IsUnlimitLife())
		{
			UILifesOutPanel.current.ShowQueue();
			return;
		}
		startLevelPanel.SetPivot(levelBtn.position);
		startLevelPanel.ShowQueue();
	}
}
