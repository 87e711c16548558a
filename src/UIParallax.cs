/*
 * Each frame this copies the target's scale and moves halfway toward the target position times
 * parallax. With parallax 0.5 and a target at 100, the position goes 25, 37.5 and so on, settling
 * at 50.
 */
using UnityEngine;

public class UIParallax : MonoBehaviour
{
	public RectTransform target;
	private RectTransform thisTransform;

	public float parallax = 0.5f;

	void Awake()
	{
		thisTransform = transform as RectTransform;
		thisTransform.localScale = target.localScale;
	}

	void Update()
	{
		if (target)
		{
			thisTransform.localScale = target.localScale;
			thisTransform.anchoredPosition = (thisTransform.anchoredPosition + target.anchoredPosition * parallax) / 2f;
		}
	}
}
