// Stand-in for Unity IAP: a local store answering on later frames; it declines payment unless a test makes it pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreListener {
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class ProductDefinition { public string id, storeSpecificId; }
	/// <summary>
	/// Here the metadata holds only the price string; Unity IAP's also has a title, a description,
	/// a currency code and a decimal price.
	/// </summary>
	public class ProductMetadata { public string localizedPriceString; }
	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
	}
	public class ProductCollection {
		internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
		public Product WithID(string id) => byId.TryGetValue(id, out var p) ? p : null;
	}
	public class PurchaseEventArgs {
		public readonly Product purchasedProduct;
		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder {
		internal readonly ProductCollection products = new ProductCollection();
		public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type) {
			products.byId[id] = new Product {
				definition = new ProductDefinition { id = id, storeSpecificId = id },
				metadata = new ProductMetadata { localizedPriceString = "$" + (int)type + ".99" },
				availableToPurchase = true
			};
			return this;
		}
	}

	public static class UnityPurchasing {
		public static bool testPays, failInit;
		public static void Reset() => testPays = failInit = false;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) => Later(() => {
			if (failInit) listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
			else if (builder.products.byId.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
			else { var store = new Store(listener, builder.products); listener.OnInitialized(store, store); }
		});

		// The real service answers asynchronously: answer on a later frame.
		internal static void Later(Action answer) {
			int ticks = 0;
			Engine.EveryFrame(() => { if (ticks++ == 0) return true; answer(); return false; });
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions {
		readonly IStoreListener listener;
		public ProductCollection products { get; }
		public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

		public void InitiatePurchase(Product product) => UnityPurchasing.Later(() => {
			// ProcessPurchase's result is ignored here; in Unity IAP a Pending result leaves the
			// purchase to be confirmed later through ConfirmPendingPurchase.
			if (UnityPurchasing.testPays) listener.ProcessPurchase(new PurchaseEventArgs(product));
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		});

		public T GetExtension<T>() where T : IStoreExtension => this is T ext ? ext : default;

		// This store keeps no purchase history, so there is nothing to restore.
		public void RestoreTransactions(Action<bool> callback) => UnityPurchasing.Later(() => callback(true));
	}
}
