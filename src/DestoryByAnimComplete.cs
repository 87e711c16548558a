/*
 * Destroys its own GameObject when OnAnimComplete is invoked on it.
 */
using UnityEngine;

public class DestoryByAnimComplete : MonoBehaviour
{
    void OnAnimComplete()
    {
        Destroy( gameObject );
    }
}
