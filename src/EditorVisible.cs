/*
 * Deactivates its GameObject on Awake, with no condition.
 */
using UnityEngine;

public class EditorVisible : MonoBehaviour
{
	void Awake()
	{		
		gameObject.SetActive( false );
	}
}
