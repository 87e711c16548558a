// Stand-in for Unity IAP (UnityEngine.Purchasing): a product's price as the store shows it.
namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductMetadata(string priceString, decimal price, string currencyCode)
		{
			localizedPriceString = priceString;
			localizedPrice = price;
			isoCurrencyCode = currencyCode;
		}
	}
}
