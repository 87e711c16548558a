using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rope and counterweight on the Rock controller.
/// </summary>
public class UIRockLogic : MonoBehaviour
{
	/// <summary>
	/// The girl GameObject.
	/// </summary>
	public GameObject girl;
	/// <summary>
	/// The rope RectTransform, stretched down to the rock on the field.
	/// </summary>
	public RectTransform rope;
	/// <summary>
	/// The counterweight RectTransform.
	/// </summary>
	public RectTransform weight;
	/// <summary>
	/// The counterweight rope RectTransform.
	/// </summary>
	public RectTransform ropeWeight;

	Vector2 start, end;

	private Vector2 sizeRope;

	private void Awake()
	{
		start = weight.anchoredPosition;
		end = start;
		// The counterweight rises from its placed position up to y = 61, as the rock goes down.
		end.y = 61;

		sizeRope = ropeWeight.sizeDelta;
	}

	// Use this for initialization
	void Start()
	{
		girl.SetActive(true);
	}

	/// <summary>
	/// Sets the rock height.
	/// </summary>
	/// <param name="value">Percent rock height in range of 0..1, 1 at the bottom.</param>
	public void SetHeaght(float value)
	{
		weight.anchoredPosition = Vector2.Lerp(start, end, value);

		Vector2 size = ropeWeight.sizeDelta;
		// The counterweight's rope shortens by the distance it rose.
		size.y = sizeRope.y - Vector2.Distance(weight.anchoredPosition, start);
		ropeWeight.sizeDelta = size;
	}
}
