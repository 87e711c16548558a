using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bucket on the Well controller.
/// </summary>
public class UIWellLogic : MonoBehaviour
{
	/// <summary>
	/// The girl GameObject.
	/// </summary>
	public GameObject girl;
	/// <summary>
	/// The rope RectTransform.
	/// </summary>
	public RectTransform rope;
	/// <summary>
	/// The bucket RectTransform.
	/// </summary>
	public RectTransform bucket;
	/// <summary>
	/// The rope bucket RectTransform.
	/// </summary>
	public RectTransform ropeBucket;

	Vector2 start, end;

	private Vector2 sizeRope;

	private void Awake()
	{
		start = bucket.anchoredPosition;
		end = start;
		// The bucket moves from its placed position down to y = -39.
		end.y = -39;

		sizeRope = ropeBucket.sizeDelta;
	}

	// Use this for initialization
	void Start()
	{
		girl.SetActive(true);
	}

	/// <summary>
	/// Sets the bucket height.
	/// </summary>
	/// <param name="value">Percent bucket height in range of 0..1.</param>
	public void SetHeaght(float value)
	{
		bucket.anchoredPosition = Vector2.Lerp(start, end, value);

		Vector2 size = ropeBucket.sizeDelta;
		// The rope shortens by the distance the bucket moved. For example, with start y 61, a
		// value of 0.5 puts the bucket at y 11 and the rope 50 shorter.
		size.y = sizeRope.y - Vector2.Distance(bucket.anchoredPosition, start);
		ropeBucket.sizeDelta = size;
	}
}
