/*
 * Set of child images used as a fill-up indicator. All children start hidden. Init shows a leading
 * share of them, ShowNext flies the first hidden child into place with a new sprite, and ShowLast
 * flies the final child.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPyramid : MonoBehaviour 
{
	[SerializeField]
	private Transform container;

	void Awake()
	{
		if (container == null)
		{
			container = transform;
		}
		foreach (Transform tr in container) 
		{
			tr.gameObject.SetActive (false);
		}
	}

	public void Init(int count, float coef = 1f)
	{
		// With 10 children, coef 0.8 and count 3, there are 8 usable slots and 5 are shown,
		// leaving 3 for ShowNext. A negative result shows none.
		int numActive = (int)(container.childCount * coef);

		int numShown = numActive - count;
        for (int i = 0; i < container.childCount; i++)
		{
			container.GetChild(i).gameObject.SetActive (i < numShown);
		}
	}

	public void ShowNext(Vector3 pos, Sprite sprite)
	{
		foreach (Transform tr in container) 
		{
			if (tr.gameObject.activeSelf) continue;

			tr.GetComponent<UnityEngine.UI.Image> ().sprite = sprite;

            Fx.FxManager.PartFlyTo(tr.gameObject, pos);

			break;
		}		
	}

    public void ShowLast(Vector3 pos)
    {
        var tr = container.GetChild(container.childCount - 1);

        Fx.FxManager.PartFlyTo(tr.gameObject, pos);
    }
}
