/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroyObject : MonoBehaviour
{
	static DontDestroyObject inst;

	void Awake()
	{
		if( inst == null )
		{
			inst = this;

			DontDestroyOnLoad( gameObject );
		}
		else
		{
			Destroy( gameObject );
		}
	}
}
