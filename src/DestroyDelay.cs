/*
 * Destroys its own GameObject delay seconds after Start.
 */
using UnityEngine;

public class DestroyDelay : MonoBehaviour {

    public float delay = 0;

    void Start()
    {
        Destroy( gameObject, delay );
    }
}
