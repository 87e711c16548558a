/*
 * Destroys the object once its particle system and all of that system's children are no longer
 * alive.
 */
using UnityEngine;

public class DestroyByPSComplete : MonoBehaviour 
{
	[SerializeField]
	private ParticleSystem ps;

	void Start()
	{
		if( ps == null )
			ps = GetComponent<ParticleSystem>();
	}
	
    void Update() {
		if( ps != null && !ps.IsAlive( true ) ) 
		{
			Destroy( gameObject );
        }
    }
}
