using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The sphinx on the Sfinks controller: one child per piece, hidden until its piece is collected.
/// </summary>
public class UISfinksLogic : MonoBehaviour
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
			tr.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Flies piece partIndex in from the collected jewel; an index past the end shows the last piece.
	/// </summary>
	public void ShowNext(Vector3 pos, int partIndex)
	{
		var tr = container.GetChild(Mathf.Min(partIndex, container.childCount - 1));

		Fx.FxManager.PartFlyTo(tr.gameObject, pos);
	}
}
