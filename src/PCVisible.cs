using UnityEngine;

public class PCVisible : MonoBehaviour
{
	public bool visible;

	void Awake()
	{		
		// Active when visible is true.
		gameObject.SetActive( visible );
	}
}
