/*
 * Main title screen. Awake turns all three Admob ad types off if any remove-ads product is owned.
 * Start shows the main panel and version label and fades in, and the buttons move to the carousel,
 * toggle credits or open the privacy policy. For pad input, this object is made the selected
 * object, so its submit and play/pause handlers receive those events. They forward them as submits
 * to the start and privacy-policy buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TitleController : MonoBehaviour, ISubmitHandler, ITVPlayPauseHandler
{
    public const string privacyPolicyURL = "https://www.iubenda.com/privacy-policy/324735";

    public StrikeUIController mainUIController;
    public StrikeUIController creditsUIController;
    public GameObject         startButton;
    public GameObject         privacyPolicyButton;
    public Text               versionLabel;
    public GameObject         resetProfileButton;
    

    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;

        // If we own ads block, hide all the ads stuff.
        bool anyProductsPurchased = InAppPurchaseManager.Instance.AreAnyProductsPurchased(ProductIDs.IDsThatRemoveAds);

        // All three flags follow the same check: owning any ID in ProductIDs.IDsThatRemoveAds
        // turns banners, interstitials and rewarded video off together.
        QUAVITO.Admob.AdmobController.Instance.IsBannerAdsEnabled       = !anyProductsPurchased;
        QUAVITO.Admob.AdmobController.Instance.IsInterstitialAdsEnabled = !anyProductsPurchased;
        QUAVITO.Admob.AdmobController.Instance.IsRewardedVideoEnabled   = !anyProductsPurchased;
        QUAVITO.Admob.AdmobController.Instance.BannerPlacement          = QUAVITO.Admob.eAdmobBannerPlacement.Top;
    }

    // Use this for initialization
    void Start()
    {
        if (StrikeDevice.IsControllerInput == true)
        {
            EventSystem.current.sendNavigationEvents = true;
            // Selecting this object routes submit and play/pause events to OnSubmit and
            // OnTVPlayPause below.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
        
        // Hide the reset button.
        if (resetProfileButton != null)
            resetProfileButton.SetActive(false);
        
        if (mainUIController != null)
            mainUIController.Show();
        
        if (creditsUIController != null)
            creditsUIController.Hide();
        
        versionLabel.text = VersionDetails.Description();

        SceneFader.FadeIn();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonUp("Android Back"))
        {
            // Back first returns from credits to the main panel, and quits only when credits are
            // not showing.
            if (creditsUIController.isShowing())
                CreditsButtonPushed();
            else
                Application.Quit();
        }
    }
    
    //
    // Pads + Controller Support
    //
    public void OnSubmit(BaseEventData eventData)
    {
        // Forwarding with null event data runs the start button's own submit handler, just as a
        // press on it would.
        ExecuteEvents.Execute(startButton, null, ExecuteEvents.submitHandler);
    }

    public void OnTVPlayPause(BaseEventData eventData)
    {
        ExecuteEvents.Execute(privacyPolicyButton, null, ExecuteEvents.submitHandler);
    }
    
    //
    // Buttons
    //
	public void StartButtonPushed()
    {
        SceneFader.FadeOutAndLoadScene(Strike.eSceneID.Carousel);
    }

    public void CreditsButtonPushed()
    {
        if (mainUIController.isShowing())
        {
            mainUIController.HideAnimated();
            creditsUIController.ShowAnimated();
        }
        else
        {
            mainUIController.ShowAnimated();
            creditsUIController.HideAnimated();
        }
    }
    
    // Opens the privacy policy
    public void PrivacyPolicyButtonPushed()
    {
        if (StrikeDevice.IsTV)
        {
            // On TV the policy is shown in an alert box, and its close callback does nothing.
            StandardAlertBox.ShowPrivacyPolicy( delegate (StandardAlertBox alertBox, int buttonIndex) {} );
        }
        
        // These are two separate checks, so a device reported as neither TV nor mobile gets no
        // action.
        if (StrikeDevice.IsMobile)
            StartCoroutine(CarouselItemPanel.LaunchURLAfterDelay(privacyPolicyURL));
    }
    
    public void ResetProfileButtonPushed()
    {
    }
}
