/*
 * Title screen for the SkillzCrossPlatform build. Awake sets up banner ads for whichever of two
 * app identifiers is running. Start shows the main panel and the version label, and the credits
 * button switches between the main and credits panels. Starting play fades the scene out and, once
 * the fade completes, hands control over through SkillzCrossPlatform.LaunchSkillz. The link and
 * email buttons run coroutines that wait 0.3 seconds before leaving the app.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkillzTitleController : MonoBehaviour
{
    public const string privacyPolicyURL = "http://corp.skillz.com/privacy-policy";

    public StrikeUIController mainUIController;
    public StrikeUIController creditsUIController;
    public Text               versionLabel;


    void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        
        // Set the admob parameters for the two different applications.
        if (Application.identifier == "com.telnolix.strikeskillz")
        {
            // The ad IDs are chosen by the running app's bundle identifier, so one build serves
            // both apps. These static IDs are set before the Instance settings below.
            QUAVITO.Admob.AdmobController.appID = "YOUR_ADMOB_APP_ID_1";
            QUAVITO.Admob.AdmobController.android_BannerAdUnitID = "YOUR_ANDROID_BANNER_AD_UNIT_ID_1";
            QUAVITO.Admob.AdmobController.iOS_BannerAdUnitID = "YOUR_IOS_BANNER_AD_UNIT_ID_1";
        }
        else if (Application.identifier == "com.telnolix.esportscandlepin")
        {
            QUAVITO.Admob.AdmobController.appID = "YOUR_ADMOB_APP_ID_2";
            QUAVITO.Admob.AdmobController.android_BannerAdUnitID = "YOUR_ANDROID_BANNER_AD_UNIT_ID_2";
            QUAVITO.Admob.AdmobController.iOS_BannerAdUnitID = "YOUR_IOS_BANNER_AD_UNIT_ID_2";
        }
        else
        {
            // An unrecognised identifier leaves the IDs unset, logs an error and calls
            // Application.Quit. The lines after this branch still run in the current frame.
            Debug.LogErrorFormat("Unknown app id {0}, can't set up admob", Application.identifier);
            Application.Quit();
        }
        
        // Banner ads are enabled but placed Hidden, so no banner shows on this screen.
        QUAVITO.Admob.AdmobController.Instance.BannerPlacement = QUAVITO.Admob.eAdmobBannerPlacement.Hidden;
        QUAVITO.Admob.AdmobController.Instance.IsBannerAdsEnabled = true;
    }
    
    // Use this for initialization
    void Start()
    {
        if (mainUIController != null)
            mainUIController.Show();
        
        if (creditsUIController != null)
            creditsUIController.Hide();
        
        versionLabel.text = VersionDetails.Description();
    }
    
    // Update is called once per frame
    void Update()
    {
        // Android Back goes back to the main panel if credits are showing, since
        // CreditsButtonPushed toggles between the two; otherwise it quits the app.
        if (Input.GetButtonUp("Android Back"))
        {
            if (creditsUIController.isShowing())
                CreditsButtonPushed();
            else
                Application.Quit();
        }
    }
    
	public void LaunchSkillzButtonPushed()
    {
        // Launching waits for the fade-out. SceneFadedOut is the completion callback, and it
        // starts the session with a new StrikeSkillzController.
        SceneFader.FadeOutWithCompletion(SceneFadedOut);
    }
    
    public void NewsButtonPushed()
    {
        StartCoroutine(LaunchURLAfterDelay("http://www.telnolix.example"));
    }
    
    public void ContactUsButtonPushed()
    {
        StartCoroutine(LaunchEmailAfterDelay("help@telnolix.example"));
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

    public void PrivacyPolicyButtonPushed()
    {
        // On non-mobile devices this button does nothing.
        if (StrikeDevice.IsMobile)
            StartCoroutine(CarouselItemPanel.LaunchURLAfterDelay(privacyPolicyURL));
    }

    private void SceneFadedOut()
    {
        SkillzCrossPlatform.LaunchSkillz(new StrikeSkillzController());
    }

    public static IEnumerator LaunchURLAfterDelay(string url)
    {
        // Opening waits 0.3 seconds after the press; the email coroutine below uses the same wait.
        yield return new WaitForSeconds(0.3f);
        
        Application.OpenURL(url);
    }
    
    public static IEnumerator LaunchEmailAfterDelay(string emailAddress)
    {
        yield return new WaitForSeconds(0.3f);

        // The membership ID is always null here, and the third argument is an empty string.
        string membershipID = null;
        QUAVITO.EmailComposer.ComposeHelpEmail(membershipID, emailAddress, string.Empty);
    }
}
