/*
 * Keeps one instance and sets up Unity Purchasing with the premium product as non-consumable. It
 * then turns store callbacks into one listener call per request. BuyNonConsumable and
 * RestorePurchases store the listener. An early failure, ProcessPurchase, OnPurchaseFailed or the
 * restore callback then reaches PurchaseFinished, which clears the listener before calling it.
 * isRestoring decides whether a processed premium purchase ends the request at once or only sets
 * restoredProduct for the restore callback.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys and restores the premium product through Unity Purchasing. Every request ends by telling
/// the waiting listener (RubikGameController, whose purchase coroutine waits) PurchaseSuccess or
/// PurchaseFailed.
/// </summary>
public class RubikIAPManager : MonoBehaviour, IStoreListener {
    public static string premiumProductId = "com.norrira.rubik_cube.premium";

    /// <summary>
    /// Set by the first Awake only; later copies leave it unchanged and skip initialization in
    /// Start.
    /// </summary>
    static private RubikIAPManager instance;
    private IStoreController storeController;
    private IExtensionProvider storeExtensionProvider;

    private IAPPurchaseListener purchaseListener;
    private bool isRestoring = false;
    private bool restoredProduct = false;

    public static RubikIAPManager GetInstance() {
        return instance;
    }

    void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    void Start() {
        if (instance == this && !IsInitialized()) {
            InitializePurchasing();
        }
    }

    private void InitializePurchasing() {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(premiumProductId, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized() {
        return storeController != null && storeExtensionProvider != null;
    }

    public void BuyNonConsumable(IAPPurchaseListener listener) {
        purchaseListener = listener;
        isRestoring = false;
        // UnityPurchasing.Initialize reports through OnInitialized later, so right after this call
        // IsInitialized can still be false and the request ends as failed.
        if (!IsInitialized()) {
            InitializePurchasing();
        }
        Product product = null;
        if (IsInitialized()) {
            product = storeController.products.WithID(premiumProductId);
        }
        if (product == null || !product.availableToPurchase) {
            Debug.Log("BuyNonConsumable: product not available");
            PurchaseFinished(false);
            return;
        }
        storeController.InitiatePurchase(product);
    }

    /// <summary>
    /// Asks the store for the products the player owns. Finding premium calls
    /// RestorePurchaseSuccessful, then PurchaseSuccess; finding nothing calls PurchaseFailed.
    /// </summary>
    public void RestorePurchases() {
        // A restore always reports to RubikGameController, whoever started it.
        purchaseListener = RubikGameController.GetInstance();
        if (!IsInitialized()) {
            InitializePurchasing();
        }
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases: store not initialized");
            PurchaseFinished(false);
            return;
        }
        // Set before restoring, so that ProcessPurchase calls made during the restore only mark
        // the product as found.
        isRestoring = true;
        restoredProduct = false;
        storeExtensionProvider.GetExtension<IGooglePlayStoreExtensions>().RestoreTransactions((bool result) => {
            isRestoring = false;
            Debug.Log("RestorePurchases: " + result + ", premium found: " + restoredProduct);
            // The callback's result is only logged; success depends on whether premium passed
            // through ProcessPurchase.
            if (restoredProduct) {
                RubikGameController.GetInstance().RestorePurchaseSuccessful();
            }
            PurchaseFinished(restoredProduct);
        });
    }

    private void PurchaseFinished(bool success) {
        // The listener is cleared before it is called, so a second callback for the same request
        // reaches nobody.
        IAPPurchaseListener listener = purchaseListener;
        purchaseListener = null;
        if (listener == null) {
            return;
        }
        if (success) {
            listener.PurchaseSuccess();
        } else {
            listener.PurchaseFailed();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        storeController = controller;
        storeExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("Purchasing initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // Other products are completed without ending the waiting request.
        if (args.purchasedProduct.definition.id != premiumProductId) {
            return PurchaseProcessingResult.Complete;
        }
        if (isRestoring) {
            restoredProduct = true;
        } else {
            PurchaseFinished(true);
        }
        // Complete tells the store the purchase is finished, so it is not delivered again as
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
        PurchaseFinished(false);
    }
}
