/*
 * Pre-level panel offering start bonuses. On show it keeps at most three UIBonusTip entries,
 * selects them and prices the ones the player owns none of. Play spends premium currency on those,
 * adds them to ItemManager and starts the game. If the spend fails, the coin shop opens and the
 * panel stays. Close clears startItems and starts the game without bonuses.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UITipBonusPanel : UIBasePanel
{
	[SerializeField] private GameObject[] bonusesElems;

	public RectTransform bonuses;

	[SerializeField] private Text _priceText;

	private List<UIBonusTip> _bonusesList = new List<UIBonusTip>();

	protected override void Awake()
	{
		base.Awake();

		// Inactive children are included because RefreshBonuses hides and shows them.
		GetComponentsInChildren<UIBonusTip>(true, _bonusesList);
	}

	protected override void OnShow()
	{
		RefreshBonuses();

		base.OnShow();
		ResetStartElems(bonusesElems);
		SelectAllBonuses();
		RefreshPrice();
    }

    protected override void OnHideComplete() {
        base.OnHideComplete();
    }

    protected override void OnShowComplete()
	{
		var startTime = ShowStartElements(bonusesElems, 0f, "bonus_select_key_popup");
		ShowStartElements(showElements, startTime, "button_draw");
	}

	private void SelectAllBonuses()
	{
		foreach(var bonusTip in _bonusesList)
		{
			if(!bonusTip.gameObject.activeSelf) continue;

			bonusTip.SelectBonus();
		}
	}

	private void RefreshBonuses()
	{
		List<UIBonusTip> btList = new List<UIBonusTip>();
		for(int i = 0; i < _bonusesList.Count; i++)
		{
			UIBonusTip bt = _bonusesList[i];
			// Tips with a negative ItemCount are never offered.
			if(bt.ItemCount >= 0)
			{
				btList.Add(bt);
			}
			bt.gameObject.SetActive(false);
		}
		if(btList.Count > 3)
		{
			// Seeding with the selected level number makes a level drop the same tips for the same
			// candidate list; the global Random state is saved and restored so other random use is
			// unaffected.
			var state = Random.state;
			Random.InitState(LevelManager.inst.selectLevel);
			while(btList.Count > 3)
			{
				int ind = Random.Range(0, btList.Count);
				btList.RemoveAt(ind);
			}
			Random.state = state;
		}
		foreach(var bt in btList)
		{
			bt.gameObject.SetActive(true);
		}
	}

	public void RefreshPrice()
	{
		int price = GetPriceBySelectBonus(GetNeedBuyBonusList());
		// A zero total hides the price label.
		_priceText.gameObject.SetActive(price > 0);
		_priceText.text = price.ToString();
	}

	public int GetPriceBySelectBonus(List<ItemManager.ItemType> itemsList)
	{
		int summ = 0;
		foreach(var item in itemsList)
		{
			ItemManager.ItemData itemData = ItemManager.inst.GetItemData(item);
			if(itemData != null)
			{
				summ += itemData.priceAtOne;
			}
		}
		return summ;
	}

	public List<ItemManager.ItemType> GetNeedBuyBonusList()
	{
		List<ItemManager.ItemType> buyList = new List<ItemManager.ItemType>();
		foreach(var bonusTip in _bonusesList)
		{
			// Only visible tips with no owned items and their toggle off are added to the
			// purchase.
			if(bonusTip.gameObject.activeSelf && !bonusTip.toggle.isOn && bonusTip.ItemCount == 0)
			{
				buyList.Add(bonusTip.itemType);
			}
		}
		return buyList;
	}

	protected override void OnKeyBack()
	{
		OnCloseClick();
	}

    public void OnCloseClick()
	{
		Hide();
		ItemManager.inst.startItems.Clear();
        GameController.GotoGame();
    }

	public void OnPlayClick()
	{
		List<ItemManager.ItemType> buyList = GetNeedBuyBonusList();
		int price = GetPriceBySelectBonus(buyList);
		if(price > 0)
		{
			if(GameSave.inst.TrySpendPrem(price))
			{
				ItemManager.inst.AddItems(buyList);
			}
			else
			{
				UICoinsShopPanel.current.ShowQueue();
				return;
			}
		}
		UIMigrateBonuses.inst.RefreshBonusTip(bonuses);
		Hide();

        GameController.GotoGame();
    }
}
