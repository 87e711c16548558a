// Stand-in for Unity IAP (UnityEngine.Purchasing): a product the store offers.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }

		public Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
		}
	}
}
