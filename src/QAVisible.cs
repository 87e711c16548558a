/*
 * On Awake, deactivates its GameObject when visible is set and activates it otherwise.
 */
using UnityEngine;

public class QAVisible : MonoBehaviour
{
	public bool visible;

	void Awake()
	{		
		gameObject.SetActive( !visible );
	}
}
