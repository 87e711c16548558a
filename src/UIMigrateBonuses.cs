/*
 * Collects the UIStartBonus children once at Start, inactive ones included. Refresh and
 * RefreshBonusTip mirror a selection panel's bonuses. They first hide every start bonus. Then each
 * source bonus whose toggle is off sends every start bonus of its type flying in from its
 * position, and the source bonus is hidden. Apply hands a delay to the start bonus matching a type
 * and returns its position.
 */
using UnityEngine;
using System.Collections.Generic;

using Fx;

public class UIMigrateBonuses : MonoBehaviour 
{
    public static UIMigrateBonuses inst { get; private set; }
    private List<UIStartBonus> startBonuses = new List<UIStartBonus>();

	// Use this for initialization
	void Start () 
    {
        // inst is set in Start, so a second instance keeps an empty list.
        if(inst!=null)
            return;
        inst = this;

        GetComponentsInChildren<UIStartBonus>(true, startBonuses);
        UnactiveAll();
	}

	public void UnactiveAll()
    {
        foreach(UIStartBonus bonus in startBonuses)
        {
            bonus.gameObject.SetActive(false);
        }
    }

    public Vector3 Apply(ItemManager.ItemType itemType, float delay)
    {
        foreach(UIStartBonus bonus in startBonuses)
        {
            if(bonus.itemType == itemType)
            {
                // Only the first matching start bonus is applied.
                return bonus.Apply(delay);
            }
        }
        // With no match, the step counter's position is returned as the target.
        return UIStepsCounter.inst.transform.position;
    }

    public void Refresh(RectTransform bonusesContainer)
    {
        UnactiveAll();

        UIBonus[] bonuses = bonusesContainer.GetComponentsInChildren<UIBonus>();
        
        foreach(UIBonus bonus in bonuses)
        {
            // Bonuses whose toggle is on stay where they are and are not mirrored.
            if(bonus.toggle.isOn)
                continue;
            foreach(UIStartBonus bonusTmp in startBonuses)
            {
                if(bonusTmp.itemType == bonus.itemType)
                {
                    bonusTmp.MoveFrom(bonus.transform);
                }
            }
            // The source bonus is hidden even when no start bonus matched its type.
            bonus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as Refresh, applied to UIBonusTip entries.
    /// </summary>
    public void RefreshBonusTip(RectTransform bonusesContainer)
    {
        UnactiveAll();

        UIBonusTip[] bonuses = bonusesContainer.GetComponentsInChildren<UIBonusTip>();
        
        foreach(UIBonusTip bonus in bonuses)
        {
            if(bonus.toggle.isOn)
                continue;
            foreach(UIStartBonus bonusTmp in startBonuses)
            {
                if(bonusTmp.itemType == bonus.itemType)
                {
                    bonusTmp.MoveFrom(bonus.transform);
                }
            }
            bonus.gameObject.SetActive(false);
        }
    }
}
