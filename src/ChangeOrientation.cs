using UnityEngine;

/// <summary>
/// Hands ScreenOrientationsController.OnChangeOrientation on to its object as the message
/// OnChangeOrientation(ScreenOrient), and once after Start with the current orientation.
/// </summary>
public class ChangeOrientation : MonoBehaviour
{
	void OnEnable()
	{
		ScreenOrientationsController.OnChangeOrientation += OnChange;
	}

	void OnDisable()
	{
		ScreenOrientationsController.OnChangeOrientation -= OnChange;
	}

	void Start()
	{
		OnChange(ScreenOrientationsController.curScreenOrientation);
	}

	void OnChange(ScreenOrient orientation)
	{
		SendMessage("OnChangeOrientation", orientation, SendMessageOptions.DontRequireReceiver);
	}
}
