// Stand-in for Unity IAP (UnityEngine.Purchasing): the products the store lists.
namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		public Product[] all { get; private set; }

		public ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product WithID(string id)
		{
			foreach (var p in all)
			{
				if (p.definition.id == id)
					return p;
			}
			return null;
		}
	}
}
