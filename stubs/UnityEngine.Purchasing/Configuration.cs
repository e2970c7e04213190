// Stand-in for Unity Purchasing's configuration: StandardPurchasingModule (with the test-only approval hook),
// ConfigurationBuilder, IDs and the store names. Billing is not rebuilt.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		internal static int approvals;

		public static StandardPurchasingModule Instance() { return instance; }

		/// <summary>Test hook, never called by the game: the next InitiatePurchase is paid and goes to ProcessPurchase.</summary>
		public static void TestApprovesNextPurchase() { approvals++; }
	}

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	/// <summary>Store-specific product ids, by store name.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		internal string For(string store) { return byStore.TryGetValue(store, out var id) ? id : null; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }

		/// <summary>The app runs as the Android build, so the Google Play id (if any) is the store-specific one.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string storeId = storeIDs == null ? null : storeIDs.For(GooglePlay.Name);
			var def = new ProductDefinition(id, string.IsNullOrEmpty(storeId) ? id : storeId, type);
			products.Remove(def);
			products.Add(def);
			return this;
		}
	}
}
