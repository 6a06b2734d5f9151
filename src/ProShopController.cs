using Strike;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the shop carousel, showing only products that are for sale and marking items sold out
/// once any product that grants them has been bought.
/// </summary>
public class ProShopController : MonoBehaviour
{
    public CarouselNavController navController;
    public CarouselItem          soldOutItem;
    public TiledBackground       background;
    public CarouselTitle         title;
    public CarouselUI            carouselUI;
    
    private CarouselItemPanel currentPanel;
    
    
    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        QUAVITO.Admob.AdmobController.Instance.BannerPlacement = QUAVITO.Admob.eAdmobBannerPlacement.Top;
        
        // Overwrites any inspector value; the nav controller must sit on this same object or the
        // callback wiring below throws.
        navController = GetComponent<CarouselNavController>();
        // The callbacks are wired in Awake so they are in place before any Start runs and the
        // carousel first asks for visibility.
        navController.ConfigureCarouselItemsVisibility = ConfigureCarouselItemsVisibility;
        navController.CarouselWillGainFocus = CarouselWillGainFocus;
        navController.CarouselGainedFocus = CarouselGainedFocus;
        navController.SelectedItemChanged = SelectedItemChanged;
    }
    
    // Use this for initialization
    void Start()
    {
        // Product details can arrive later; OnProductsUpdated then refreshes the top carousel.
        InAppPurchaseManager.Instance.RefreshProducts();
        
        // Hide all the ui on start. We'll let the carousel item switch on the right one.
        CarouselItemPanel[] itemPanels = FindObjectsOfType<CarouselItemPanel>();
        // Inactive panels are not returned by FindObjectsOfType, so only panels that start active
        // are hidden here.
        foreach (CarouselItemPanel itemPanel in itemPanels)
            itemPanel.gameObject.SetActive(false);
        
        SceneFader.FadeIn();
    }
    
    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps the static events from
        // calling into a destroyed controller.
        InAppPurchaseManager.productsUpdated += OnProductsUpdated;
        InAppPurchaseManager.productPurchased += OnProductPurchased;
    }

    void OnDisable()
    {
        InAppPurchaseManager.productsUpdated -= OnProductsUpdated;
        InAppPurchaseManager.productPurchased -= OnProductPurchased;
    }

    void Update()
    {
        // The shop has a single carousel, so the carousel UI's back never leaves it; Android Back
        // returns to the lobby as the back button does.
        if (Input.GetButtonUp("Android Back"))
            BackButtonPushed();
    }

    /// <summary>
    /// Returns to the lobby.
    /// </summary>
    public void BackButtonPushed()
    {
        SceneFader.FadeOutAndLoadScene(eSceneID.Carousel);
    }

    /// <summary>
    /// Refreshing on regained focus picks up purchases or price changes made while the app was in
    /// the background.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
            InAppPurchaseManager.Instance.RefreshProducts();
    }
    
    /// <summary>
    /// Sets which carousel items are active; with no main profile nothing is changed.
    /// </summary>
    private void ConfigureCarouselItemsVisibility(Carousel carousel)
    {
        var mainProfile = ProfileManager.mainProfile;
        if (mainProfile == null)
            return;

        int    itemCount = 0;
        // Passing true includes inactive children, so items hidden earlier can be shown again.
        var allItems     = carousel.GetComponentsInChildren<iCarouselItem>(true);
        foreach (var carouselItem in allItems)
        {
            ProShopItem proShopItem = carouselItem as ProShopItem;
            if (proShopItem != null)
            {
                bool shouldBeAvailable = false;
                bool willBeSoldOut     = false;
                var  manager = InAppPurchaseManager.Instance;
                if (manager.IsProductForSale(proShopItem.productID))
                {
                    shouldBeAvailable = true;
                    
                    // A set lets the current and the old product ID be checked together; owning
                    // either marks the item sold out.
                    HashSet<string> productIDs = new HashSet<string>();
                    productIDs.Add(proShopItem.productID);
                    if (!string.IsNullOrEmpty(proShopItem.oldProductID))
                        productIDs.Add(proShopItem.oldProductID);
                    
                    // Special case - if the item is non-consumable remove ads, we need to check for other IAPs that remove ads, as well as this one.
                    if (proShopItem.productID == "com.telnolix.com.strike.remove_adverts")
                        productIDs.UnionWith(ProductIDs.IDsThatRemoveAds);
                    
                    // Sold out is only worked out for items on sale; items not on sale are hidden
                    // and marked not sold.
                    willBeSoldOut = manager.AreAnyProductsPurchased(productIDs);
                }
                
                proShopItem.gameObject.SetActive(shouldBeAvailable);
                proShopItem.ConfigureSoldStatus(willBeSoldOut);
                
                // Only shop items count; other carousel items never affect the sold-out
                // placeholder.
                if (shouldBeAvailable == true)
                    itemCount++;
            }
            else
            {
                MonoBehaviour behaviour = carouselItem as MonoBehaviour;
                if (behaviour != null)
                    behaviour.gameObject.SetActive(carouselItem.ItemID.IsAvailableForProfile(mainProfile));
            }
        }
        // The active children have just changed, so the carousel's cached list has to be rebuilt.
        carousel.ClearCachedChildren();
        
        // The sold-out placeholder shows only when no shop item is for sale.
        if (soldOutItem != null)
            soldOutItem.gameObject.SetActive(itemCount == 0);
    }
    
    private void CarouselWillGainFocus(Carousel carousel)
    {
        ConfigureBackgroundForCarousel(carousel);
    }
    
    private void CarouselGainedFocus(Carousel carousel)
    {
        // If we use the controller, when the active carousel is changed, set the selcted game object
        // so it can use the controller to manipulate the carousel.
        if (StrikeDevice.IsControllerInput == true)
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(carouselUI.gameObject);
    }

    /// <summary>
    /// A null item means nothing is selected, so the title and panel are hidden.
    /// </summary>
    private void SelectedItemChanged(Carousel carousel, iCarouselItem newItem)
    {
        if (newItem != null)
        {
            ConfigureUIWithItem(carousel, newItem);
            ShowUI();
        }
        else
        {
            HideUI();
        }
    }
    
    private void OnProductsUpdated(UnityEngine.Purchasing.Product[] products)
    {
        navController.RefreshTopCarousel();
    }

    private void OnProductPurchased(string productID)
    {
        navController.RefreshTopCarousel();
    }
    
    private void ConfigureBackgroundForCarousel(Carousel carousel)
    {
        TiledBackgroundConfig config = carousel.GetComponent<TiledBackgroundConfig>();
        if (config != null)
            background.Configure(config);
    }

    private void ConfigureUIWithItem(Carousel carousel, iCarouselItem item)
    {
        title.ConfigureWithItem(item);
        
        carouselUI.Configure(carousel);
        
        // The panel is kept so HideUI can later hide the one that was shown.
        currentPanel = item.Panel;
        
        if (currentPanel != null)
            currentPanel.ConfigureWithItem(item);
    }

    private void ShowUI()
    {
        title.Show();
        
        if (currentPanel != null)
        {
            // Ensure the canvas group alpha is 0 BEFORE activating it, because it's common for the pattern/background color 
            // of the panel to muck around. This is particularly an issue the very first time we show the panel (when the game
            // starts), since it can sometimes display for a single frame before it's animated.
            CanvasGroup group = currentPanel.GetComponent<CanvasGroup>();
            if (group != null)
                group.alpha = 0.0f;
            
            // Activating after the alpha is zeroed keeps the panel from showing for a frame before
            // Show animates it in.
            currentPanel.gameObject.SetActive(true);
            currentPanel.Show();
        }
    }
    
    private void HideUI()
    {
        title.Hide();

        if (currentPanel != null)
            currentPanel.Hide();
    }
}
