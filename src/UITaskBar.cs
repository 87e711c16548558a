/*
 * Fills a container with one UITaskItem per goal, rebuilt in Start and on every later enable.
 * During a level it lists Level.current's requirements with unfinished ones first. Outside a level
 * it lists the selected level data's requirements in a grid. Each item takes its icon from the
 * Assets component on GameController and its number and done state from UITaskItem.Init.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI task bar class.
/// </summary>
public class UITaskBar : MonoBehaviour
{
	[SerializeField]
	private UITaskItem TaskPrefab = null;
	[SerializeField]
	private Transform container = null;

	private Assets assets = null;
	/// <summary>
	/// On first activation OnEnable runs before Start; this flag leaves that first build to Start.
	/// </summary>
	private bool isStart = false;

	private void Awake()
	{
		if(container == null)
		{
			container = transform;
		}
		assets = GameController.inst.GetComponent<Assets>();
	}

	// Use this for initialization
	private void Start ()
	{
		isStart = true;
		Init();
	}

	private void OnEnable()
	{
		if(isStart)
		{
			Init();
		}
	}

	/// <summary>
	/// Init task bar.
	/// </summary>
	private void Init()
	{
		ClearContainer();

		var level = Level.current;
		if(level != null)
		{
			// Each unfinished requirement is inserted at the front, so unfinished ones come first
			// in reverse order and finished ones follow in their own order.
			var reqList = new List<Requirement>();
			foreach(var req in level.requirements)
			{
				if(req.isComplete)
					reqList.Add(req);
				else
					reqList.Insert(0, req);
			}

			foreach(var req in reqList)
			{
				// The score goal is shown only when it is the level's single requirement.
				if(req.statName == "t_score" && level.requirements.Count > 1)
					continue;

				AddItem(req.statName, (int)req.needVal, req.isComplete);
			}
		}
		else
		{
			var grid = container.GetComponent<UnityEngine.UI.GridLayoutGroup>();
			grid.enabled = true;

			var value = LevelManager.inst.selectLevelData;

			foreach(var req in value.requirements)
			{
				// Step limits are never listed, and the stars goal is dropped when there are more
				// than two requirements.
				if(req.stat == "t_steps")
					continue;

				if(req.stat == "t_stars" && value.requirements.Count > 2)
					continue;

				AddItem(req.stat, req.need, false);
			}
		}
	}

	/// <summary>
	/// Waits until the end of the frame so the grid has placed the items, then turns the grid off
	/// and moves the third of exactly three items 65 units right.
	/// </summary>
	System.Collections.IEnumerator ShiftThirdItem() {
		yield return new WaitForEndOfFrame();
		if (container.childCount == 3) {
			var grid = container.GetComponent<UnityEngine.UI.GridLayoutGroup>();
			grid.enabled = false;
			(container.GetChild(2) as RectTransform).anchoredPosition += Vector2.right*65f;
		}
	}

	/// <summary>
	/// Adds the items.
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="statName">Stat name.</param>
	/// <param name="need">Need points.</param>
	/// <param name="isDone">If set to <c>true</c> is done.</param>
	private UITaskItem AddItem(string statName, int need, bool isDone)
	{
		var item = Instantiate(TaskPrefab);

		item.transform.SetParent(container, false);
		item.icon.sprite = assets.GetSprite(statName);
		item.Init(statName, need, isDone);

		if(statName == "t_bag")
		{
			UIRequirement.AddBugIcons(item.icon);
		}

		return item;
	}

	private void ClearContainer()
	{
		// Destroy takes effect at the end of the frame, so childCount stays constant while this
		// loop runs.
		for(int i = 0; i < container.childCount; i++)
		{
			Destroy(container.GetChild(i).gameObject);
		}
	}
}
