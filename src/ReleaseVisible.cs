/*
 * Sets its GameObject active or inactive on Awake from the visible field.
 */
using UnityEngine;

public class ReleaseVisible : MonoBehaviour
{
	public bool visible;

	void Awake()
	{		
		gameObject.SetActive( visible );
	}
}
