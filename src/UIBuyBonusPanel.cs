/*
 * Sells one item type. Show loads the item's data and fills in the name, description, price and
 * pack size. The panel then grants the item either for premium currency or as one item per
 * rewarded video. Both paths send analytics with the current level, or -1 and zeros outside a
 * level, and then hide the panel. While open, the panel also shows the player panel if that was
 * hidden, and hides it again on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBuyBonusPanel : UIBasePanel
{
    public static UIBuyBonusPanel inst { get; private set; }
    public Text textName;
    public Text textDesc;
    public Text textPrice;
    public Text textCount;
    public Image icon;

    private ItemManager.ItemData curItem;
    private bool canPlayerHide = false;

    protected override void Awake()
    {
        base.Awake();
        inst = this;
    }

    public void Show(ItemManager.ItemType itemType)
    {
        curItem = ItemManager.inst.GetItemData(itemType);
        // For an unknown item type the panel stays closed and curItem is null, so the buy and
        // video handlers do nothing.
        if (curItem != null)
        {
            ShowQueue();
            textName.GetComponent<I2.Loc.Localize>().Term = curItem.name;
            textDesc.GetComponent<I2.Loc.Localize>().Term = curItem.description;
            textPrice.text = curItem.price.ToString();
            textCount.text = "x" + curItem.buyCount;
            icon.sprite = curItem.icon;
        }
    }

    public void OnClickBuy()
    {
        if (curItem != null)
        {
            if (GameSave.inst.TrySpendPrem(curItem.price))
            {
                if (TutorialMan.inst)
                {
                    TutorialMan.inst.Notify(TutorialMan.Event.BuyStartBonus);
                }

                if (Level.current)
                {
                    GameAnalytics.SendBuyBonus(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, curItem.type.ToString(), curItem.buyCount, curItem.price, false);
                }
                else
                {
                    GameAnalytics.SendBuyBonus(-1, 0, 0, curItem.type.ToString(), curItem.buyCount, curItem.price, false);
                }
                // Grants the whole pack of buyCount items at once.
                ItemManager.inst.AddItem(curItem.type, curItem.buyCount);
                Hide();
            }
            else
            {
                // When there is not enough currency, the coin shop opens and this panel stays
                // open.
                UICoinsShopPanel.current.ShowQueue();
            }
        }
    }

    public void OnClickPlayVideo()
    {
        // A false return means no video was shown, so an error message is queued; without an
        // ADManager nothing happens.
        if (ADManager.inst && !ADManager.inst.ShowRewardedVideo(OnAdVideoComplete))
        {
            if (UIMsgPanel.inst)
            {
                UIMsgPanel.inst.Set("title_error", "msg_no_reward");
                UIMsgPanel.inst.ShowQueue();
            }
        }
    }

    private void OnAdVideoComplete()
    {
        if (curItem != null)
        {
            if (Level.current)
            {
                GameAnalytics.SendBuyBonus(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, curItem.type.ToString(), 1, 0, true);
            }
            else
            {
                GameAnalytics.SendBuyBonus(-1, 0, 0, curItem.type.ToString(), 1, 0, true);
            }
            // A video gives one item, logged with price 0 and the reward flag set.
            ItemManager.inst.AddItem(curItem.type, 1);
            Hide();
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (UIPlayerPanel.current)
        {
            // Remembers whether this panel was the one that showed the player panel, so OnHide
            // hides it only in that case.
            canPlayerHide = !UIPlayerPanel.current.visible;
            if (canPlayerHide)
            {
                UIPlayerPanel.current.Show();
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        if (UIPlayerPanel.current && canPlayerHide)
        {
            UIPlayerPanel.current.Hide();
        }
    }
}
