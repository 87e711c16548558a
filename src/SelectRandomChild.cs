/*
 * Each time it is enabled, activates one random child and deactivates every other child.
 */
using UnityEngine;

public class SelectRandomChild : MonoBehaviour
{
	void OnEnable()
	{
		int idx = Random.Range( 0, transform.childCount );

		for( int i = 0; i < transform.childCount; ++i )
		{
			transform.GetChild( i ).gameObject.SetActive( i == idx );		
		}
	}
}
