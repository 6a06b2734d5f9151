// Stand-in for Unity IAP (UnityEngine.Purchasing.ConfigurationBuilder, StandardPurchasingModule): the list of
// products to ask the stand-in store for; no platform store is used.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ProductIds = new List<string>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!ProductIds.Contains(id))
				ProductIds.Add(id);
			return this;
		}
	}
}
