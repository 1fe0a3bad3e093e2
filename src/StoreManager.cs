/*
 * Singleton that links the shop UI, the purchaser and the native widgets from NativeSingleton.
 * Store start-up shows a loader. OnStoreInited then copies price strings from purchaser into the
 * character and gold-package databases and sets isConnected, which TitleControl reads, while
 * OnStoreInitFailed shows the time-out dialog. A purchase keeps the requesting GameObject and
 * shows a loader until OnIOSPurchaseCompleted or OnIOSPurchaseFailed closes it and messages that
 * object. The Select methods must run before the matching OnOkToBuy methods, which read
 * _selectedProduct.
 */
using UnityEngine;
using UnityEngine.Purchasing;

///<summary>
///For Store System
///</summary>
public class StoreManager : MonoSingleton<StoreManager> 
{
    public CompleteProject.Purchaser purchaser;
    
    /// <summary>
    /// Both the diamond flow and the gold flow use this field, so the latest Select call wins for
    /// either OK handler.
    /// </summary>
    Wing.WingCurrencyProduct _selectedProduct;
    
    public bool isConnected;
    const float timeOutInSeconds = 12.0f;
    
    const string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
    const string fbProductUrl = "http://products.example/Monodev1/FB/Products/{0}.html";
    
    /// <summary>
    /// Holds the object that started the latest purchase. Each new purchase overwrites it and
    /// nothing clears it, so result messages go to the most recent requester.
    /// </summary>
    private GameObject requestObject;
    
    public void OnStartConnectStore()
    {
        MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("LOADING", gameObject, float.MaxValue, "RequestTimeOut");
    }
    
        public void OnStoreInited()
        {
            foreach(InAppCharacter tc in MonoSingleton<CharacterDB>.instance.list_character)
            {
                // A character without a product id gets an empty cost string instead of a store
                // lookup.
                if(!string.IsNullOrEmpty(tc.productIdentify))
                {
                    tc.unlockCost = purchaser.GetProductPrice(tc.productIdentify); 
                }else{
                    tc.unlockCost = string.Empty; 
                }
            }    
            foreach(GoldPackage tg in MonoSingleton<GoldPackageDB>.instance.list_goldPackage)
            {
                // Gold packages are looked up with no empty-id check.
                tg.price_diamon = purchaser.GetProductPrice(tg.productIdentify);
            }    
            // This is set only after both databases have their prices, and nothing in this class
            // sets it back to false.
            isConnected = true;
            MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        }
    
        public void OnStoreInitFailed()
        {  
            MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
            // On failure, the loader closes and the time-out dialog is shown.
            RequestTimeOut();
        }
    
    private void RequestTimeOut()
    {
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Connection time out.", null, string.Empty);
    }
    
    public void SelectStoreItem(Wing.WingCurrencyProduct product)
    {
        _selectedProduct = product;
    } 
    
    //============================Android==============================//
    
    public void AndroidPurchase(string productId, GameObject req)
    {
        // These are the same steps as IOSPurchase: the loader opens and the requester is stored
        // before BuyProductID, so a result callback can find it.
        MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Connecting to server. Please wait", gameObject, float.MaxValue, "RequestTimeOut");
        requestObject = req;
        purchaser.BuyProductID(productId);
    }
    
    //============================iOS==============================//
    public void IOSPurchase(string productId, GameObject req)
    {
        MonoSingleton<NativeSingleton>.instance.CreateLoaderInSceneWidget("Connecting to server. Please wait", gameObject, float.MaxValue, "RequestTimeOut");
        requestObject = req;
        purchaser.BuyProductID(productId);
    }
    //============================iOS==============================//
    public void OnOkToBuy()
    {
        Purchase(_selectedProduct.resultCurrency.diamond, _selectedProduct.productNameUnique);
    }
    
    public void OnCancelToBuy()
    {
    }
    
    public void SelectGoldStoreItem(Wing.WingCurrencyProduct product)
    {
        _selectedProduct = product;
    }
    
    public void OnOkToBuyGold()
    {
        PurchaseGold(_selectedProduct.resultCurrency.gold, _selectedProduct.productNameUnique);
    }
    
    public void OnCancelToBuyGold()
    {
    }
    
    public void OnIOSPurchaseCompleted(string productId)
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        // requestObject is optional; when it is null, only the loader closes.
        if(requestObject!=null)
            requestObject.SendMessage("OnPurchaseSuccess", productId);
    }
    
    public void OnIOSPurchaseFailed()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        if(requestObject!=null)
            requestObject.SendMessage("OnPurchaseFailed", "error");
        // After the failure is reported, the confirm widget's OK calls OnOkToCloseLoader by name,
        // which closes the loader again.
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Restore failed.", gameObject, "OnOkToCloseLoader");
    }
    
    private void OnOkToCloseLoader()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
    }
    
    private void Purchase(int amount, string productId)
    {
        Debug.LogError("Purchase" + amount + " " + productId);
    }
    
    private void OnPurchaseComplete()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.UpdateUserProfileWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy completed", null, string.Empty);
    }
    
    private void OnPurchaseFail()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy failed", null, string.Empty);
    }
    
    private void PurchaseGold(int amount, string productId)
    {
        Debug.LogError("PurchaseGold " + amount + " " + productId);
    }
    
    private void OnPurchaseGoldComplete()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.UpdateUserProfileWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy completed", null, string.Empty);
    } 
    
    private void OnPurchaseGoldFail()
    {
        MonoSingleton<NativeSingleton>.instance.CloseLoaderInSceneWidget();
        MonoSingleton<NativeSingleton>.instance.CreateConfirmWidget("Buy failed", null, string.Empty);
    }
}
