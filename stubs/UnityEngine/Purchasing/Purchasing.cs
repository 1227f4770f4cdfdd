// Stand-in for Unity IAP (UnityEngine.Purchasing), as 005's Purchaser calls it: billing is not rebuilt. Initialize lists
// the configured products (without prices) and every purchase fails unpaid (PaymentDeclined); only a test's own
// UnityPurchasing.testApprove may approve one.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; } = new ProductDefinition();
		public ProductMetadata metadata { get; } = new ProductMetadata();
		/// <summary>
		/// Always true in this stub, whereas in Unity it depends on what the store reports for the
		/// product.
		/// </summary>
		public bool availableToPurchase => true;
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product[] all => list.ToArray();
		public Product WithID(string id) => list.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> ids = new List<string>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) { ids.Add(id); return this; }
	}

	public static class UnityPurchasing
	{
		// Test hook: given a product id, answers whether that purchase is paid. Unset, every purchase is unpaid.
		public static Func<string, bool> testApprove;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store { listener = listener };
			foreach (var id in builder.ids) { var p = new Product(); p.definition.id = id; store.products.list.Add(p); }
			// This stub calls the listener before Initialize returns, whereas Unity calls back
			// later, once the store has answered.
			if (store.products.list.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else listener.OnInitialized(store, store);
		}

		sealed class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			int transactions;
			public ProductCollection products { get; } = new ProductCollection();
			/// <summary>
			/// This stub does nothing here and ignores the result of ProcessPurchase, so a purchase
			/// answered with Pending is never held back, whereas Unity keeps it pending until it is
			/// confirmed.
			/// </summary>
			public void ConfirmPendingPurchase(Product product) { }
			public void InitiatePurchase(Product product)
			{
				if (testApprove == null || !testApprove(product.definition.id)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				product.receipt = "{\"Store\":\"test\",\"TransactionID\":\"test-" + (++transactions) + "\"}";
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}
		}
	}
}
