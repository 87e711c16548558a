/// <summary>
/// Labels an item count from the player-data entry of itemType; dataName is set before
/// base.OnEnable uses it. A value of zero or less shows "+" when canPlus is set, and otherwise
/// negative values show 0.
/// </summary>
public class UIBonusText : UIPlayerDataText 
{
    public ItemManager.ItemType itemType;

    public bool canPlus = true;

    protected override void OnEnable()
    {
        dataName = ItemManager.ToStr(itemType);
        base.OnEnable();
    }

    protected override void RefreshLabel(float value)
    {
        if ((value <= 0) && canPlus)
        {
            text = "+";
            return;
        }
        else if (value >= 0)
        {
            base.RefreshLabel(value);
            return;
        }

        base.RefreshLabel(0);
    }
}
