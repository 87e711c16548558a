using UnityEngine;
using Match3;
using Fx;

/// <summary>
/// A jewel on the board. Its prefab ("Jewel0".."Jewel9") is its look; a bonus shows through the
/// child of bonusGr named after the BonusType, as Element does.
/// </summary>
public class Jewel : MonoBehaviour
{
    [SerializeField]
    GameObject graphics = null;
    [SerializeField]
    GameObject bonusGr = null;

    [HideInInspector]
    public int type = -1;
    [HideInInspector]
    public bool isSpecial = false;

    BonusType _bonusType = BonusType.None;

    #region Properties
    public BonusType bonusType
    {
        get { return _bonusType; }
        set
        {
            if (_bonusType == value)
                return;
            _bonusType = value;

            RefreshBonus();
        }
    }
    #endregion

    void Awake()
    {
        RefreshBonus();
    }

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

        RefreshBonus();
        SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
    }

    void RefreshBonus()
    {
        if (bonusGr == null)
            return;

        bonusGr.SetActive(bonusType != BonusType.None);
        if (!bonusGr.activeSelf)
            return;

        for (int i = 0; i < bonusGr.transform.childCount; i++)
        {
            bonusGr.transform.GetChild(i).gameObject.SetActive(false);
        }

        Transform tr = bonusGr.transform.Find(bonusType.ToString());
        if (tr)
        {
            tr.gameObject.SetActive(true);
        }
    }
}
