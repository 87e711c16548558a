using UnityEngine;
using Match3;
using Fx;

/// <summary>
/// A jewel on the board: an Element whose prefab ("Jewel0".."Jewel9") is its look.
/// </summary>
public class Jewel : Element
{
    [SerializeField]
    GameObject graphics = null;

    [HideInInspector]
    public bool isSpecial = false;

    /// <summary> The root of the type graphics; mode parts pick one of its children </summary>
    public GameObject GetGraphics()
    {
        return graphics;
    }

    /// <summary>
    /// Back to a fresh jewel: effects dropped, transform reset (the position too), bonus and
    /// special look from the current values, and Reset sent so the parts pick their graphics.
    /// </summary>
    public void Release()
    {
        FxManager.GetEffectProc(gameObject).ClearEffects();
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;

        if (!isSpecial)
        {
            Transform sfx = transform.Find("SpecialFx");
            if (sfx)
                Destroy(sfx.gameObject);
        }

        SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
    }
}
