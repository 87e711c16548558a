using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bonus choice before the level, as UIBonusTip: the toggle off means taken into the level.
/// </summary>
public class UIBonus : MonoBehaviour
{
    public ItemManager.ItemType itemType;
    public Toggle toggle;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.isOn = true;
        toggle.onValueChanged.AddListener(OnSelect);
    }

    public void OnSelect(bool select)
    {
        if (!select)
            ItemManager.inst.startItems.Add(itemType);
        else
            ItemManager.inst.startItems.Remove(itemType);
    }
}
