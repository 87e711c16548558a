/*
 * Toggle for picking an item to start a level with; the toggle being off means the item is picked.
 * Turning it off adds itemType to ItemManager.inst.startItems and turning it on removes it, and
 * Refresh swaps the count badge for a tick while the item is picked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusTip : MonoBehaviour
{
    public ItemManager.ItemType itemType;
    public Toggle toggle;
    public GameObject count;
    public GameObject tick;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        // Set before the listener is added, so this reset does not change startItems.
        toggle.isOn = true;
        toggle.onValueChanged.AddListener(OnSelect);
    }

    void Start()
    {
        Refresh();
    }

    public void OnSelect(bool select)
    {
        if (!select)
        {
            ItemManager.inst.startItems.Add(itemType);
        }
		else
        {
            ItemManager.inst.startItems.Remove(itemType);
        }
        Refresh();
    }

    public int ItemCount
    {
        get { return ItemManager.inst.GetCount(itemType); }
    }

    public void SelectBonus()
    {
        // If the toggle was on, this fires OnSelect(false) through the listener.
        toggle.isOn = false;
    }

    public void Refresh()
    {
        if (!ItemManager.inst)
        {
            return;
        }

        bool isSelect = toggle ? !toggle.isOn : false;
        if (tick)
        {
            tick.SetActive(isSelect);
        }

        if (count)
        {
            count.SetActive(!isSelect);
        }
    }
}
