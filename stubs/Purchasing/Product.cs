// Stand-in for Unity IAP (UnityEngine.Purchasing.Product, ProductCollection, ProductType): products of the stand-in
// store. Billing answers "not purchased": a product has a receipt only while a test has set it purchased through
// StandIn.StandInStore.
using System;
using System.Linq;
using UnityEngine.Purchasing.StandIn;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public class ProductDefinition
	{
		public string id { get; }

		internal ProductDefinition(string id)
		{
			this.id = id;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		public string localizedTitle { get; }
		public string localizedDescription { get; }

		internal ProductMetadata(string priceString, string title, string description)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get; }

		public bool hasReceipt
		{
			get { return StandInStore.IsPurchased(definition.id); }
		}

		internal Product(string id)
		{
			definition = new ProductDefinition(id);
			metadata = new ProductMetadata("$0.99", id, "Stand-in store product " + id + ".");
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}
}
