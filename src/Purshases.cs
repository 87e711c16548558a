/*
 * MonoBehaviour exposing a static, privately settable inst accessor.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class Purshases : MonoBehaviour {
    
    public static Purshases inst { get; private set; }
}
