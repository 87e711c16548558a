/*
 * Shows unlim while GameSave reports unlimited life, and life otherwise. LateUpdate polls every
 * frame but toggles the objects only when the state differs from the last value seen.
 */
using UnityEngine;

public class UILifeBinding : MonoBehaviour
{
    public GameObject unlim;
    public GameObject life;
    bool last;

    void Start()
    {
        last = GameSave.inst.IsUnlimitLife();
        unlim.SetActive(last);
        life.SetActive(!last);
    }

    void LateUpdate()
    {
        var isUnlimLife = GameSave.inst.IsUnlimitLife();
        if (last != isUnlimLife)
        {
            last = isUnlimLife;
            Refresh();
        }
    }

    void Refresh()
    {
        unlim.SetActive(last);
        life.SetActive(!last);
    }
}
