/*
 * Shows the warn object while GameTaskManager reports isNotify. It refreshes on start and on each
 * RefreshTaskEvent, and unsubscribes when destroyed.
 */
using UnityEngine;

public class UIGameTaskWarn : MonoBehaviour
{
    public GameObject warn;

    void Start()
    {
        if (GameTaskManager.inst)
        {
            GameTaskManager.inst.RefreshTaskEvent += Refresh;
        }
        Refresh();
    }

    void OnDestroy()
    {
        if (GameTaskManager.inst)
        {
            GameTaskManager.inst.RefreshTaskEvent -= Refresh;
        }
    }

    void Refresh()
    {
        if (warn && GameTaskManager.inst)
        {
            warn.SetActive(GameTaskManager.inst.isNotify);
        }
    }
}
