// Stand-in for Unity Purchasing's initialisation and store: UnityPurchasing.Initialize answers OnInitialized at the
// next frame with the configured products; every purchase answers OnPurchaseFailed(PaymentDeclined) (unpaid), unless
// a test called StandardPurchasingModule.TestApprovesNextPurchase(): then it gets a receipt and goes to ProcessPurchase.
// Nothing is restored from a store (no receipts exist before a purchase).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	/// <summary>
	/// Unity's controller also has payload overloads of InitiatePurchase and
	/// FetchAdditionalProducts; only these four members exist here.
	/// </summary>
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	/// <summary>
	/// Empty in this stub, while Unity's IExtensionProvider offers GetExtension&lt;T&gt; for
	/// store-specific extensions, so no extension can be fetched.
	/// </summary>
	public interface IExtensionProvider { }

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder);
			PluginCallbacks.NextFrame(() =>
			{
				if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				else listener.OnInitialized(store, store);
			});
		}

		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;
			readonly List<Product> pending = new List<Product>();
			bool purchasing;
			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, ConfigurationBuilder builder)
			{
				this.listener = listener;
				var list = new List<Product>();
				foreach (var def in builder.products) list.Add(new Product(def));
				products = new ProductCollection(list);
			}

			public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

			public void InitiatePurchase(Product product)
			{
				if (product == null || !product.availableToPurchase) { PluginCallbacks.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable)); return; }
				if (purchasing || pending.Contains(product)) { PluginCallbacks.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending)); return; }
				purchasing = true;
				PluginCallbacks.NextFrame(() =>
				{
					purchasing = false;
					if (StandardPurchasingModule.approvals <= 0) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
					StandardPurchasingModule.approvals--;
					product.transactionID = Guid.NewGuid().ToString("N");
					// The receipt uses the Store, TransactionID and Payload keys of Unity's
					// unified receipt, but its payload is fixed text rather than a store's signed
					// receipt.
					product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"test-approved\"}";
					if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending) pending.Add(product);
					else Finish(product);
				});
			}

			public void ConfirmPendingPurchase(Product product)
			{
				if (pending.Remove(product)) Finish(product);
			}

			// A consumable's receipt is gone once the purchase is finished; a non-consumable keeps it.
			void Finish(Product product)
			{
				if (product.definition.type == ProductType.Consumable) product.receipt = null;
			}
		}
	}
}
