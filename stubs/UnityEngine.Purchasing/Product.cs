// Stand-in for Unity Purchasing's products: Product, ProductDefinition, ProductMetadata, ProductCollection, ProductType.
// The store gives no live price or text (metadata is blank); a receipt exists only after a paid purchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
		public override bool Equals(object obj) { return obj is ProductDefinition d && d.id == id; }
		public override int GetHashCode() { return id.GetHashCode(); }
	}

	/// <summary>
	/// Only these two texts exist here; Unity's ProductMetadata also carries a localized title, an
	/// ISO currency code and a decimal price.
	/// </summary>
	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";
		public string localizedDescription { get; internal set; } = "";
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Every configured product starts purchasable here, whereas in Unity the store sets this
		/// from what it offers.
		/// </summary>
		public bool availableToPurchase { get; internal set; } = true;
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		readonly List<Product> products;
		internal ProductCollection(List<Product> products) { this.products = products; }

		public Product[] all { get { return products.ToArray(); } }
		public HashSet<Product> set { get { return new HashSet<Product>(products); } }

		public Product WithID(string id) { return products.Find(p => p.definition.id == id) ?? WithStoreSpecificID(id); }
		public Product WithStoreSpecificID(string id) { return products.Find(p => p.definition.storeSpecificId == id); }
	}
}
