/*
 * Shop entry for a coin pack that has both a normal and a sale product. It fills the price and
 * coin texts from the purchase catalog whenever the purchase system reports successful
 * initialization. A click buys the sale product or the normal one, depending on isSale.
 */
using UnityEngine;

public class UIPurchaseCoinsItem : MonoBehaviour 
{
	public string purchaseID;
	public string purchaseSaleID;
    public UnityEngine.UI.Text textPrise;
    public UnityEngine.UI.Text textCoins;
    public UnityEngine.UI.Text textCoinsSale;
    public UnityEngine.UI.Text textCoinsOld;

    public GameObject groupSale;
	public bool isSale;
    
	void OnEnable()
	{
        InAppPurchase.OnInitializeSuccessEvent += Refresh;
	}

	void OnDisable()
	{
        InAppPurchase.OnInitializeSuccessEvent -= Refresh;
	}

	public void Refresh()
	{
        if (InAppPurchase.inst == null) return;

		var item = InAppPurchase.inst.GetItemByProductName (purchaseID);
        // Both products must be found; if either is missing, no text is updated.
        if (item == null) return;

		var itemSale = InAppPurchase.inst.GetItemByProductName (purchaseSaleID);
        if (itemSale == null) return;

        if (textPrise) {
			textPrise.text = isSale ? itemSale.priceStr : item.priceStr;
        }
        if (textCoins)
        {
			// In sale mode the plain coin text is hidden and the sale group shown. The
			// isActiveAndEnabled checks skip texts that are currently inactive.
			textCoins.gameObject.SetActive(!isSale);
            if (textCoins.isActiveAndEnabled) {
                textCoins.text = item.value.ToString();
            }
        }
        if (groupSale) {
            groupSale.SetActive(isSale);
        }       
        if (textCoinsSale && textCoinsSale.isActiveAndEnabled)
        {
            textCoinsSale.text = itemSale.value.ToString();
        }
        if (textCoinsOld && textCoinsOld.isActiveAndEnabled)
        {
            textCoinsOld.text = item.value.ToString();
        }
    }

	public void OnClickBuyBtn()
	{
		if (InAppPurchase.inst == null) return;

		// A wait panel is shown while the store handles the purchase; nothing in this class hides
		// it again.
		if (UIWaitPanel.inst) {
			UIWaitPanel.inst.Show ();
		}
		InAppPurchase.inst.BuyItem (isSale ? purchaseSaleID : purchaseID);
	}
}
