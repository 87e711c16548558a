using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bonus choice before the level, as UIBonusTip: the toggle off means taken into the level.
/// </summary>
public class UIBonus : MonoBehaviour
{
    public ItemManager.ItemType itemType;
    public Toggle toggle;
}
