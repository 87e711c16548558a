// Stand-in for Unity IAP (UnityEngine.Purchasing): the list of products the game asks the store for.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class ConfigurationBuilder
	{
		public readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}
}
