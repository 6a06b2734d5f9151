/*
 * Runs the upsell scene for the TV game pack and decides when it is due. The due time is kept in
 * PlayerPrefs as a DateTime in ToBinary form. The first read seeds it 600 seconds ahead, and each
 * time the scene wakes it is pushed to 240 seconds past now. Callers check IsTimeToShowTVAdvert,
 * then call ShowAdvert with a handler kept in a static field across the scene load. Leaving
 * without buying runs that handler once, or loads the title scene if none was given, while
 * purchase events refresh the price button or leave the scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TVAdvertController : MonoBehaviour, ISelectHandler, ISubmitHandler
{
    private const string DisplayDateKey = "TVAdvertDisplayDate";
    private const float FirstShowInterval = 600; // 10 minutes
    private const float ShowInterval      = 240; // 4 minutes

    public Animator             advertAnimator;
    public GameObject           notNowButton;
    public CarouselPurchaseButton purchaseButton;
    
    /// <summary>
    /// Static so it survives the scene load started by ShowAdvert; ExitAdvert clears it after one
    /// call.
    /// </summary>
    public static System.Action _completionHandler;
    
    
    // TVAdvertDisplayDate key isn't set -> set display time.
    // TVAdvertDisplayDate key in past -> show advert.
    // TVAdvertDisplayDate key in future -> don't show advert yet.
    private static System.DateTime TVAdvertDisplayDate
    {
        get
        {
            // A missing key is seeded through the setter before reading, so the very first check
            // gets a time 600 seconds ahead and the advert is not due yet.
            if (PlayerPrefs.HasKey(DisplayDateKey) == false)
            {
                Debug.Log("Setting tv advert first display date");
                TVAdvertDisplayDate = System.DateTime.Now.AddSeconds(FirstShowInterval);
            }
            
            string displayDateString = PlayerPrefs.GetString(DisplayDateKey);

            // The stored string is the Int64 from DateTime.ToBinary, which keeps the Kind, so
            // FromBinary restores the same local time.
            long marshalDate = System.Convert.ToInt64(displayDateString);
            System.DateTime t = System.DateTime.FromBinary(marshalDate);

            Debug.Log("Getting display date = " + t);
            return t;
        }
        
        set
        {
            Debug.Log("Setting display date = " + value );
            System.DateTime dt = value;
            System.Int64 marshalDate = dt.ToBinary();

            PlayerPrefs.SetString(DisplayDateKey, marshalDate.ToString());
            // Saving at once writes the date to storage instead of waiting for PlayerPrefs' own
            // save.
            PlayerPrefs.Save();
        }
    }
    
    
    public static bool IsTimeToShowTVAdvert()
    {
        // Shouldn't be here if the user already has the pack
        var manager = InAppPurchaseManager.Instance;
        // Owning the pack stops the advert for good, whatever the stored date.
        bool purchased = manager.IsProductPurchased("com.telnolix.strike.gamepack.tv_games001");
        if (purchased == true)
            return false;
        
        // CompareTo gives 0 or more once now equals or passes the stored date, so a date seeded
        // 600 seconds ago is due now.
        return (System.DateTime.Now.CompareTo(TVAdvertDisplayDate) >= 0);
    }
    
    public static void ShowAdvert(System.Action completionHandler)
    {
        _completionHandler = completionHandler;
        SceneFader.FadeOutAndLoadScene(Strike.eSceneID.TVAdvert);
    }

    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Rescheduling on every wake makes the next showing due 240 seconds later, whether or not
        // the player buys.
        TVAdvertDisplayDate = System.DateTime.Now.AddSeconds(ShowInterval);
    }
    
    // Use this for initialization
    void Start()
    {
        if (StrikeDevice.IsControllerInput == true)
            EventSystem.current.SetSelectedGameObject(gameObject);

        ConfigurePurchaseUI();
        
        SceneFader.FadeIn();
    }

    void OnEnable()
    {
        InAppPurchaseManager.productsUpdated += OnProductsUpdated;
        InAppPurchaseManager.productPurchased += OnProductPurchased;
    }
    
    void OnDisable()
    {
        InAppPurchaseManager.productsUpdated -= OnProductsUpdated;
        InAppPurchaseManager.productPurchased -= OnProductPurchased;
    }

    private void ConfigurePurchaseUI()
    {
        var product = InAppPurchaseManager.Instance.DetailsOfProduct("com.telnolix.strike.gamepack.tv_games001");
        
        purchaseButton.ConfigureWithProduct(product);
    }
    
    private void ExitAdvert()
    {
        if (_completionHandler != null)
        {
            // The handler is cleared after its call so it can't run a second time.
            _completionHandler();
            _completionHandler = null;
        }
        else
        {
            SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Title);
        }
    }

    //
    // PC/PAD
    //
    public void OnSelect(BaseEventData eventData)
    {
    }
    
    public void OnSubmit(BaseEventData eventData)
    {
        // Submit from a pad doubles the animator speed to hurry the advert along; it does not
        // leave the scene.
        advertAnimator.speed = 2.0f;
    }
    
    //
    // Buttons
    //
	public void PurchaseButtonPushed()
    {
        InAppPurchaseManager.Instance.PurchaseProduct("com.telnolix.strike.gamepack.tv_games001");
    }

    public void NotNowButtonPushed()
    {
        ExitAdvert();
    }
    
    //
    // Animation Events
    //
    public void SummaryDisplayed()
    {
        // Animation event: for controller input, focus moves to the purchase button once the
        // summary is on screen.
        if (StrikeDevice.IsControllerInput == true)
            EventSystem.current.SetSelectedGameObject(purchaseButton.gameObject);
    }
    
    //
    // Notifications
    //
    private void OnProductsUpdated(UnityEngine.Purchasing.Product[] products)
    {
        ConfigurePurchaseUI();
    }

    private void OnProductPurchased(string productID)
    {
        // Buying the pack goes straight to the carousel without running the stored handler; any
        // other purchase exits through ExitAdvert.
        if (productID == "com.telnolix.strike.gamepack.tv_games001")
            SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Carousel);
        else
            ExitAdvert();
    }
}
