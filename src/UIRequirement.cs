/*
 * Goal widget for one level requirement. Init binds it to a Requirement, picks its icon (a set of
 * bug icons for t_bag), subscribes to the change and completion events, and shows the current
 * state right away. A change rewrites the label as either the remaining amount or value / needed
 * and plays a Jump animation. Completion either destroys the widget or swaps the label for a tick.
 * OnDestroy removes the subscriptions.
 */
using UnityEngine;

public class UIRequirement : MonoBehaviour 
{
    public GameObject PrefabFx;
    [SerializeField]
	private UnityEngine.UI.Text label;
    [SerializeField]
	private UnityEngine.UI.Image icon;
	private bool destroyOnComplete;

	public bool isResidue;

	public GameObject tick;

	public Requirement requirement;

	Animator animator;

	public void Init(Requirement req, bool destroyOnComplete)
	{		
		requirement = req;
		if (icon) 
		{
			var assets = GameController.inst.GetComponent<Assets>();
			if (req != null && req.statName == "t_bag") {
				AddBugIcons(icon);
			} else {
				icon.sprite = assets.GetSprite (req.statName);
			}
		}
		this.destroyOnComplete = destroyOnComplete;
		if (requirement != null) 
		{
			requirement.OnChange += OnChangeStat;
			requirement.OnComplete += OnComplete;
		}

		if (tick != null) 
		{
			tick.SetActive(false);
		}

		if (label == null)
		{			
			label = GetComponent<UnityEngine.UI.Text>();
		}

		Refresh ();

		// The animator is fetched after the first Refresh, so filling the label initially plays no
		// Jump animation.
		animator = GetComponent<Animator> ();

		// A requirement that is already met is handled immediately, without waiting for an event.
		if (requirement != null && requirement.isComplete) 
		{
            OnComplete(requirement);
		}
	}

	void OnDestroy()
	{
		if (requirement != null) 
		{			
			requirement.OnChange -= OnChangeStat;
			requirement.OnComplete -= OnComplete;
		}
	}

	void OnChangeStat(Requirement req)
	{
		if (label != null && req != null) 
		{
			if (isResidue) 
			{
				label.text = string.Format("{0}", req.leftVal);
			} 
			else 
			{
				label.text = string.Format("{0} / {1}", req.val, req.needVal);
			}
		}
		if (animator != null) 
		{
			animator.Play ("Jump");
		}
	}

	void OnComplete(Requirement req)
	{
		if (destroyOnComplete) 
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		if (tick != null) 
		{
			label.gameObject.SetActive(false);
			tick.SetActive(true);
		}
	}

	public void Refresh()
	{
		OnChangeStat (requirement);
	}

	public static void AddBugIcons(UnityEngine.UI.Image icon)
	{
		var assets = GameController.inst.GetComponent<Assets>();

        // The single icon is hidden and replaced by an instantiated icon set placed under it with
        // local layout kept.
        icon.enabled = false;
		
		var iconsObj = GameObject.Instantiate(assets.GetPrefab("BugTaskIcons"));
		iconsObj.transform.SetParent(icon.transform, false);

		var types = new System.Collections.Generic.List<int>();
		// Bug types come from the selected level as a semicolon-separated list of integers; 3;1
		// becomes 1, 3 after sorting.
		if (!string.IsNullOrEmpty(LevelManager.inst.selectLevelData.bugs.types)) 
		{
			string[] arr = LevelManager.inst.selectLevelData.bugs.types.Split(';');
			foreach (var itr in arr) 
			{
				types.Add(int.Parse(itr));
			}
			types.Sort();
		}

		// Only the first types.Count slots are shown, each using the sprite BugIcon plus its type.
		// With types 1 and 3, slot 0 gets BugIcon1 and slot 1 gets BugIcon3.
		for (int i = 0; i < iconsObj.transform.childCount; i++) 
		{
			var tr = iconsObj.transform.GetChild(i);
			tr.gameObject.SetActive(i < types.Count);
			if (tr.gameObject.activeSelf) {
				var img = tr.GetComponent<UnityEngine.UI.Image>();
				if (img) {
					img.sprite = assets.GetSprite("BugIcon" + types[i]);
				}
			}
		}		
	}
}
