/*
 * Shows the bonus button for one item type: locked or active art, a count badge when the player
 * owns some, or a plus sign when none. It listens to the player-data entry named by
 * ItemManager.ToStr(itemType), and a tap on an unlocked button opens the buy panel.
 */
using UnityEngine;

public class UIBonusInfo : MonoBehaviour 
{
    public ItemManager.ItemType itemType;

    public GameObject count;
    public GameObject plus;

    [Space(10)]
    public GameObject ActiveGr;
    public GameObject LockGr;


    void Start () 
    {
        Exp.PlayerData.Register(ItemManager.ToStr(itemType), Refresh);
        Refresh(ItemManager.inst.GetCount(itemType));
    }

    void OnDestroy()
    {
        // Removes the callback registered in Start, using the same key and handler.
        Exp.PlayerData.Unregister(ItemManager.ToStr(itemType), Refresh);
    }

    void Refresh(float itemCount)
    {
        bool isLock = ItemManager.inst.IsLock(itemType);

        ActiveGr.SetActive(!isLock);
        LockGr.SetActive(isLock);

        if (count)
        {
            count.SetActive(itemCount > 0);
        }

        if (plus)
        {
            plus.SetActive(itemCount == 0);
        }
    }

    public void OnClick()
    {
        if (ActiveGr.activeSelf)
        {
            UIBuyBonusPanel.inst.Show(itemType);
        }
    }
}
