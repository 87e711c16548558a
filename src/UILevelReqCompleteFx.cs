/*
 * Keeps endFx hidden until the current level raises OnCompleteAllReq, then shows it. It subscribes
 * in Start and unsubscribes on destroy, but only when a level exists.
 */
using UnityEngine;

public class UILevelReqCompleteFx : MonoBehaviour
{
    [SerializeField] GameObject endFx;

    void Awake()
    {
        if (endFx) { endFx.SetActive(false); }
    }

    void Start()
    {
        if (Level.current)
        {
            Level.current.OnCompleteAllReq += OnComplete;
        }
    }

    void OnDestroy()
    {
        if (Level.current)
        {
            Level.current.OnCompleteAllReq -= OnComplete;
        }   
    }

    void OnComplete()
    {
        if (endFx) { endFx.SetActive(true); }
    }
}
