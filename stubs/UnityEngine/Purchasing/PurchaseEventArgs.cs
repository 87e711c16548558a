// Stand-in for Unity IAP (UnityEngine.Purchasing): a purchase the store reports as paid.
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}
}
