using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial progress: remembers which tutorial events the player has seen (in the save data) and
/// reports the step of each one to analytics the first time it happens.
/// </summary>
public class TutorialMan : MonoBehaviour
{
	public static TutorialMan inst { get; private set; }

	/// <summary>
	/// The steps in tutorial order; the step number is the value plus one.
	/// </summary>
	public enum Event
	{
		EnterMap,
		ShowTasks,
		BuyStartBonus,
		UseBoost,
	}

	const string kKey = "tutor_";

	List<Event> _seen = new List<Event>();

	void Awake()
	{
		if (inst != null)
			return;

		inst = this;
		// GameSave may have loaded before this woke.
		Load();
	}

	public void Notify(Event e)
	{
		if (_seen.Contains(e))
			return;

		_seen.Add(e);
		GameSave.inst.DirtSave();
		GameAnalytics.d2dCompleteTutorial((int)e + 1);
	}

	public void Load()
	{
		_seen.Clear();
		foreach (Event e in System.Enum.GetValues(typeof(Event)))
		{
			if (GameSave.GetData(kKey + e, false))
				_seen.Add(e);
		}
	}

	public void Save()
	{
		foreach (var e in _seen)
		{
			GameSave.SetData(kKey + e, true);
		}
	}

	public void Reset()
	{
		_seen.Clear();
	}
}
