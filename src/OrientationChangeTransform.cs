/*
 * Scales and moves this object for each orientation reported to OnChangeOrientation. Offsets are
 * added to the local position captured in Start, so they do not pile up across changes. canScale
 * and canPosition switch each part off.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ChangeOrientation))]
public class OrientationChangeTransform : MonoBehaviour
{
	[System.Serializable]
	public class Change
	{
		public Vector3 scale = Vector3.one;
		public Vector3 offset = Vector3.zero;
	}

	public Change Portrait;
	public Change Landscape;

	public Change iPadPortrait;
	public Change iPadLandscape;

	public bool canPosition = true;
	public bool canScale = true;

	Vector3 startPos;


	void Awake()
	{
		if (GetComponent<ChangeOrientation>() == null)
		{
			gameObject.AddComponent<ChangeOrientation>();
		}
	}


	void Start()
	{
		startPos = transform.localPosition;
	}
	


	void OnChangeOrientation(ScreenOrient orientation)
	{
		// A disabled component ignores changes and keeps its last layout.
		if (!enabled)
			return;

		Change c = null;

		switch (orientation)
		{
			case ScreenOrient.Portrait:
				c = Portrait;
				break;
			case ScreenOrient.Landscape:
				c = Landscape;
				break;
			case ScreenOrient.iPadPortrait:
				c = iPadPortrait;
				break;
			case ScreenOrient.iPadLandscape:
				c = iPadLandscape;
				break;
		}

		if (c != null)
		{
			if (canScale)
				transform.localScale = c.scale;
			if (canPosition)
				transform.localPosition = startPos + c.offset;

		}
	}

}
