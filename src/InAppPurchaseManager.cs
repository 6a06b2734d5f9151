/*
 * Awake claims the single instance and starts Unity IAP initialization. Its callbacks clear
 * isInitializing and, on success, store the controller that every query and purchase checks. Calls
 * made before that answer return null or false, and a purchase attempted then restarts
 * initialization instead of buying. RefreshProducts only sets a flag that the next Update turns
 * into a productsUpdated event. A purchase goes from PurchaseProduct to the store, which calls
 * back ProcessPurchase to raise productPurchased.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's wrapper over Unity IAP. Created on first access and kept across scenes; every product of ProductIDs is
/// registered as a non-consumable. Until the store has answered, nothing is for sale or purchased, and productsUpdated
/// is raised once it has. Whether a product is owned is always read from the store's receipt.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Raised with every product the store knows: once on initialization, and one frame after each
    /// RefreshProducts made while initialized.
    /// </summary>
    public static event Action<Product[]> productsUpdated;
    /// <summary>
    /// Raised from ProcessPurchase with the bought product's id, before the purchase is reported
    /// complete to the store.
    /// </summary>
    public static event Action<string> productPurchased;

    private static InAppPurchaseManager _instance;

    public static InAppPurchaseManager Instance
    {
        get
        {
            // An existing manager in the scene is reused before a new one is made; AddComponent
            // runs Awake at once, which starts store initialization.
            if (_instance == null)
            {
                _instance = FindObjectOfType<InAppPurchaseManager>();
                if (_instance == null)
                {
                    GameObject obj = new GameObject("InAppPurchaseManager");
                    _instance = obj.AddComponent<InAppPurchaseManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Set only by OnInitialized; non-null means the store has answered successfully.
    /// </summary>
    private IStoreController storeController;
    /// <summary>
    /// Guards against a second UnityPurchasing.Initialize while one is in flight; cleared by either
    /// initialization callback.
    /// </summary>
    private bool isInitializing;
    /// <summary>
    /// Set by RefreshProducts and consumed by the next Update.
    /// </summary>
    private bool productsUpdatePending;

    private bool IsInitialized
    {
        get { return storeController != null; }
    }

    //
    // MonoBehaviour
    //
    void Awake()
    {
        // A duplicate destroys its whole GameObject and leaves the existing instance in place.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;
        InitializePurchasing();
    }

    void Update()
    {
        // Refreshes are announced a frame later, so a caller's Start is never re-entered by its own handler.
        if (productsUpdatePending)
        {
            productsUpdatePending = false;
            RaiseProductsUpdated();
        }
    }

    void OnDestroy()
    {
        // Cleared only when this is the registered instance, so a destroyed duplicate does not
        // unset the live one.
        if (_instance == this)
            _instance = null;
    }

    //
    // Public
    //
    public void RefreshProducts()
    {
        if (IsInitialized)
            productsUpdatePending = true;
        else
            InitializePurchasing();     // retries after a failed initialization; OnInitialized announces the products
    }

    public bool IsProductForSale(string productID)
    {
        Product product = DetailsOfProduct(productID);
        return product != null && product.availableToPurchase;
    }

    public bool IsProductPurchased(string productID)
    {
        Product product = DetailsOfProduct(productID);
        return product != null && product.hasReceipt;
    }

    /// <summary>
    /// False for a null or empty set; true as soon as any one id has a receipt.
    /// </summary>
    public bool AreAnyProductsPurchased(HashSet<string> productIDs)
    {
        if (productIDs == null)
            return false;

        foreach (string productID in productIDs)
        {
            if (IsProductPurchased(productID))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Null until the store has initialized, and for an id the store does not know.
    /// </summary>
    public Product DetailsOfProduct(string productID)
    {
        if (!IsInitialized || string.IsNullOrEmpty(productID))
            return null;

        return storeController.products.WithID(productID);
    }

    public void PurchaseProduct(string productID)
    {
        // An early purchase starts initialization instead of buying; the caller has to try again
        // once the store is ready.
        if (!IsInitialized)
        {
            Debug.LogWarning("InAppPurchaseManager: store not initialized, cannot purchase " + productID);
            InitializePurchasing();
            return;
        }

        // Also rejects null or empty ids, since DetailsOfProduct returns null for them.
        if (!IsProductForSale(productID))
        {
            Debug.LogWarning("InAppPurchaseManager: " + productID + " is not for sale");
            return;
        }

        Debug.Log("InAppPurchaseManager: purchasing " + productID);
        storeController.InitiatePurchase(productID);
    }

    //
    // IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        isInitializing = false;
        storeController = controller;

        Debug.Log("InAppPurchaseManager: store initialized with " + controller.products.all.Length + " products");
        RaiseProductsUpdated();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        isInitializing = false;
        Debug.LogWarning("InAppPurchaseManager: store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string productID = e.purchasedProduct.definition.id;
        Debug.Log("InAppPurchaseManager: purchased " + productID);

        // Returning Complete finishes the transaction at once, so subscribers act on the purchase
        // during this event.
        if (productPurchased != null)
            productPurchased(productID);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A null product is logged under a fixed label.
        string productID = (product != null) ? product.definition.id : "unknown product";
        Debug.Log("InAppPurchaseManager: purchase of " + productID + " failed: " + failureReason);
    }

    //
    // Private
    //
    private void InitializePurchasing()
    {
        // Does nothing while ready or while an answer is awaited, so repeated calls from
        // RefreshProducts or PurchaseProduct start at most one initialization.
        if (IsInitialized || isInitializing)
            return;

        isInitializing = true;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productID in AllProductIDs())
            builder.AddProduct(productID, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private static HashSet<string> AllProductIDs()
    {
        // The set keeps an id listed in more than one group from being added twice.
        HashSet<string> productIDs = new HashSet<string>();
        productIDs.Add(ProductIDs.RemoveAds);
        productIDs.Add(ProductIDs.TV_GamesPack);
        productIDs.UnionWith(ProductIDs.BallPacks);
        productIDs.UnionWith(ProductIDs.OldPacks);
        return productIDs;
    }

    private void RaiseProductsUpdated()
    {
        // Reached only after storeController is set: from OnInitialized, or from Update after
        // RefreshProducts, which sets the flag only when initialized.
        if (productsUpdated != null)
            productsUpdated(storeController.products.all);
    }
}
