/*
 * At Start, builds one requirement widget per goal of the current level and parents each under
 * this bar. None of them is set to be destroyed on completion.
 */
using UnityEngine;

public class UIRequirementBar : MonoBehaviour 
{
	public UIRequirement ReqItemPrefab;

	void Start()
	{
		Level level = Level.current;
		
		if (level == null) 
		{
	        Debug.LogError("UIRequirementBar.Start() - level == null");
	        return;
	    }

		foreach (var req in level.requirements) 
		{
			// The score goal is skipped whenever the level has other goals, so it shows only when
			// it is the level's sole requirement.
			if (req.statName == "t_score" && level.requirements.Count > 1) continue;
			
			AddRequirementItem(req, ReqItemPrefab);
		}
	}

	UIRequirement AddRequirementItem(Requirement req, UIRequirement Prefab)
	{
		var item = Instantiate (Prefab);
		item.transform.SetParent (this.transform, false);
		item.Init(req, false);
		return item;
	}
}
