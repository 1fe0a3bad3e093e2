using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Concrete subclass of UnityEvent&lt;string&gt; so the event can be serialized and wired up in the
/// Inspector.
/// </summary>
[System.Serializable]
public class EventPurchased : UnityEvent<string>
{
	
}

namespace CompleteProject
{
	// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
	public class Purchaser : MonoBehaviour, IStoreListener
	{
		public UnityEvent		eventOnConnectStore;
		public UnityEvent		eventOnInitialized;
		public UnityEvent		eventOnInitializeFailed;
		public EventPurchased	eventOnPurchased;
		public UnityEvent		eventOnPurchaseFailed;
		
		/// <summary>
		/// Static, so the store connection outlives this component and is shared by every
		/// Purchaser; Start only initializes when no earlier instance has done it.
		/// </summary>
		private static IStoreController		m_StoreController;
		private static IExtensionProvider	m_StoreExtensionProvider;
		
		void Start()
		{
			Debug.Log("start connect store");
			if (m_StoreController == null)
			{
				InitializePurchasing();
			}
		}
		
		/// <summary>
		/// Not guarded: before OnInitialized has run, m_StoreController is null and this throws.
		/// Callers must also pass an id that was registered with the builder.
		/// </summary>
		public string GetProductPrice(string productId)
		{
			Product p = m_StoreController.products.WithID(productId);
			return p.metadata.localizedPriceString;
		}
		
		public void InitializePurchasing() 
		{
			// A second call after success only re-fires eventOnConnectStore and does not register
			// products again.
			if (IsInitialized())
			{
				eventOnConnectStore.Invoke();
				return;
			}
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			// Add the non-consumable character products.
			foreach(InAppCharacter obj in MonoSingleton<CharacterDB>.instance.list_character)
			{
				// Characters with a null or empty productIdentify are left out of the store
				// catalogue. Every gold package is added as consumable.
				if(!String.IsNullOrEmpty(obj.productIdentify))
				{
					builder.AddProduct(obj.productIdentify, ProductType.NonConsumable);
				}
			}
			foreach(GoldPackage pack in MonoSingleton<GoldPackageDB>.instance.list_goldPackage)
			{
				builder.AddProduct(pack.productIdentify, ProductType.Consumable);
			}
			// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
			// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
			UnityPurchasing.Initialize (this, builder);
			// Fires as soon as the asynchronous call has started, before the store answers.
			// Success or failure arrives later through eventOnInitialized or
			// eventOnInitializeFailed.
			eventOnConnectStore.Invoke();
		}
		
		
		private bool IsInitialized()
		{
			// Only say we are initialized if both the Purchasing references are set.
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}
		
		
		public void BuyConsumable()
		{
		}
		
		
		public void BuyNonConsumable()
		{
		}
		
		
		public void BuySubscription()
		{
		}
		
		
		public void BuyProductID(string productId)
		{
			// If Purchasing has been initialized ...
			Debug.Log("try to buy " + productId);
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection.
				Product product = m_StoreController.products.WithID(productId);
				
				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
					m_StoreController.InitiatePurchase(product);
				}
				// Otherwise ...
				else
				{
					// ... report the product look-up failure situation  
					Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet.
				Debug.Log ("BuyProductID FAIL. Not initialized.");
			}
		}
		
		
		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
		// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
		public void RestorePurchases()
		{
			// If Purchasing has not yet been set up ...
			if (!IsInitialized())
			{
				// ... report the situation and stop restoring.
				Debug.Log ("RestorePurchases FAIL. Not initialized.");
				return;
			}
			
			// If we are running on an Apple device ... 
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				// ... begin restoring purchases
				Debug.Log ("RestorePurchases started ...");
				
				// Fetch the Apple store-specific subsystem.
				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
				// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
				// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
				apple.RestoreTransactions ((result) => {
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			}
			// Otherwise ...
			else
			{
				// We are not running on an Apple device. No work is necessary to restore purchases.
				Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}
		
		
		//  
		// --- IStoreListener
		//
		
		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
			// Purchasing has succeeded initializing. Collect our Purchasing references.
			Debug.Log ("OnInitialized: PASS");
			
			// Overall Purchasing system, configured with products for this application.
			m_StoreController = controller;
			// Store specific subsystem, for accessing device-specific store features.
			m_StoreExtensionProvider = extensions;
			eventOnInitialized.Invoke();
		}
		
		
		public void OnInitializeFailed (InitializationFailureReason error)
		{
			// Purchasing set-up has not succeeded. Check error for reason.
			Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
			eventOnInitializeFailed.Invoke();
		}
		
		
		/// <summary>
		/// Also reached for purchases restored through RestoreTransactions. Listeners receive
		/// definition.id, the id that was registered with the builder.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			eventOnPurchased.Invoke(args.purchasedProduct.definition.id);
			// Complete is returned right after listeners run, so the store treats the transaction
			// as finished; granting must happen synchronously inside eventOnPurchased.
			return PurchaseProcessingResult.Complete;
		}
		
		
		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
			// A product purchase attempt did not succeed. Check failureReason for more detail.
			eventOnPurchaseFailed.Invoke();
			// Logs the store-specific id, which can differ from the definition.id used elsewhere
			// in this class.
			Debug.Log (string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}
	}
}
