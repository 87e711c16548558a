/*
 * Looks up sprites and prefabs by name in a serialized list of named entries. Lookups scan the
 * list and take the first entry whose name matches, and the getters return null for an unknown
 * name. SwapData exchanges the sprite and prefab of two entries in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sprites and prefabs by name. SwapData exchanges what two names hold; the same call again swaps
/// them back.
/// </summary>
public class Assets : MonoBehaviour
{
    [Serializable]
    public class Data
    {
        public string name;
        public Sprite sprite;
        public GameObject prefab;
    }

    public List<Data> data = new List<Data>();

    Data Find(string name)
    {
        foreach (var d in data)
        {
            if (d.name == name)
                return d;
        }
        return null;
    }

    public Sprite GetSprite(string name)
    {
        var d = Find(name);
        return d != null ? d.sprite : null;
    }

    public GameObject GetPrefab(string name)
    {
        var d = Find(name);
        return d != null ? d.prefab : null;
    }

    public void SwapData(string key1, string key2)
    {
        var d1 = Find(key1);
        var d2 = Find(key2);
        // If either name is missing, nothing changes. Swapping a name with itself leaves its entry
        // as it was.
        if (d1 == null || d2 == null)
            return;

        var sprite = d1.sprite;
        var prefab = d1.prefab;
        d1.sprite = d2.sprite;
        d1.prefab = d2.prefab;
        d2.sprite = sprite;
        d2.prefab = prefab;
    }
}
