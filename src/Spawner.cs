using UnityEngine;

/// <summary>
/// Makes the board's objects from the prefabs of the Assets beside it. It lives in the level's
/// scene, so the mode swaps of its Assets end with the level.
/// </summary>
public class Spawner : MonoBehaviour
{
    public static Spawner inst { get; private set; }

    public Assets assets
    {
        get { return GetComponent<Assets>(); }
    }

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        if (inst == this)
            inst = null;
    }

    public static GameObject Instantiate(string prefabName, Transform parent)
    {
        GameObject go = Object.Instantiate(inst.assets.GetPrefab(prefabName), parent, false);
        go.SetActive(true);
        return go;
    }

    public static void Destroy(GameObject go)
    {
        Object.Destroy(go);
    }
}
