using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update UI text with users name
/// </summary>
public class UITextUserName : MonoBehaviour
{
	/// <summary>
	/// The text.
	/// </summary>
	public Text text;

	/// <summary>
	/// Set component.
	/// </summary>
	private void Awake()
	{
		if(text == null)
		{
			text = GetComponent<Text>();
		}
	}

	/// <summary>
	/// Subscribe Change user event.
	/// </summary>
	void OnEnable()
	{
		UsersController.OnChangeUserEvent += OnChangeUserName;
	}

	/// <summary>
	/// Unsubscribe Change user event
	/// </summary>
	private void OnDisable()
	{
		UsersController.OnChangeUserEvent -= OnChangeUserName;
	}

	// Use this for initialization
	void Start()
	{
		// The event reports only changes, so the current name is set here once. A change made
		// while disabled shows only after the next change event.
		OnChangeUserName(UsersController.currentUserName);
	}

	/// <summary>
	/// On name changed callback.
	/// </summary>
	/// <param name="userName">User name.</param>
	void OnChangeUserName(string userName)
	{
		if(text != null)
			text.text = userName;
	}
}
