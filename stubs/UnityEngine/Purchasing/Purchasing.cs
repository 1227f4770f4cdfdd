// Stand-in for Unity IAP (UnityEngine.Purchasing): billing is not rebuilt. Initialize lists the configured products (no prices),
// and every purchase fails unpaid (OnPurchaseFailed, PaymentDeclined). Only a test may approve one, by setting UnityPurchasing.testApprove.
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
		public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";
		public string localizedTitle { get; internal set; } = "";
		public string localizedDescription { get; internal set; } = "";
		public string isoCurrencyCode { get; internal set; } = "";
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; }
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; } = new ProductMetadata();
		public bool availableToPurchase { get { return true; } }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product[] all { get { return list.ToArray(); } }
		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
		public Product WithStoreSpecificID(string id) { return list.Find(p => p.definition.storeSpecificId == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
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
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
	}

	public static class UnityPurchasing
	{
		// Test hook: given a product id, answers whether that purchase is paid. Unset, every purchase is unpaid.
		public static Func<string, bool> testApprove;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener);
			foreach (var d in builder.products) store.products.list.Add(new Product(d));
			if (store.products.list.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else listener.OnInitialized(store, store);
		}

		sealed class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;
			int transactions;
			public Store(IStoreListener listener) { this.listener = listener; }
			public ProductCollection products { get; } = new ProductCollection();
			public T GetExtension<T>() where T : IStoreExtension { return default(T); }
			public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
			public void InitiatePurchase(Product product)
			{
				if (product == null) return;
				if (testApprove == null || !testApprove(product.definition.id)) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
				product.transactionID = "test-" + (++transactions);
				product.receipt = "{\"Store\":\"test\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			public void ConfirmPendingPurchase(Product product) { }
		}
	}
}
