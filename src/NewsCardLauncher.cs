/*
 * Shows the newest feed story as a news flash card, but only after a delay that starts on the
 * first run. The first read of firstDisplayDate stores now plus firstCheckInterval in PlayerPrefs,
 * and later reads return that stored date. While the component is enabled it listens to the
 * sibling feed checker's NewStoryAvailable event. When a story arrives after that date, the first
 * feed item is shown, and closing the card records the read time on the checker. On TV devices
 * without the purchased game pack, the object destroys itself in Awake.
 */
using UnityEngine;
using CorruptedSmileStudio.Feeds;
using Strike;
using QUAVITO.Feeds;
using UnityEngine.SceneManagement;

public class NewsCardLauncher : MonoBehaviour
{

    #region Private Propertis

    private QUAVITOFeedChecker _feedChecker;
    /// <summary>
    /// In seconds, so the first flash waits an hour after the date is first stored.
    /// </summary>
    private float firstCheckInterval = 3600f;

    private string firstCheckDateKey = "FirstCheckDate";
    #endregion

    #region Getter And Setter

    private System.DateTime firstDisplayDate
    {
        get
        {
            if (PlayerPrefs.HasKey(firstCheckDateKey))
            {
                var storedDate = PlayerPrefs.GetString(firstCheckDateKey);
                System.DateTime result = System.DateTime.Now; 
                // If the stored text fails to parse, control falls through and a fresh date
                // overwrites it, which restarts the delay.
                if (System.DateTime.TryParse(storedDate,out result))
                {

                    return result;
                }
            }

            var newDate = System.DateTime.Now.AddSeconds(firstCheckInterval);
            var newStr = newDate.ToString();

            PlayerPrefs.SetString(firstCheckDateKey,newStr);
            PlayerPrefs.Save();

            return newDate;
        }
    }
    QUAVITO.Feeds.QUAVITOFeedChecker feedChecker
    {

        get
        {

            if (_feedChecker == null)
            {
                _feedChecker = GetComponent<QUAVITO.Feeds.QUAVITOFeedChecker>();
            }

            return _feedChecker;

        }
    }

    #endregion

   


    private void Awake()
    {
        if (StrikeDevice.IsTV && !InAppPurchaseManager.Instance.IsProductPurchased("com.telnolix.strike.gamepack.tv_games001"))
        {
            // demo version, no news
            Debug.LogFormat("Disabling news flash for demo version");
            Destroy(gameObject);
            return;
        }
           
        // Reading the property here writes the date on the first run, so the delay counts from
        // launch and not from the first story.
        Debug.LogFormat("NewsCardLauncher, first display date = {0}", firstDisplayDate.ToString());
    }

    void OnEnable ()
    {
        feedChecker.NewStoryAvailable += OnNewStoryAvailable;
        
    }

    private void OnDisable()
    {
        
        feedChecker.NewStoryAvailable -= OnNewStoryAvailable;
    }

    private void OnNewStoryAvailable(object sender, System.EventArgs e)
    {
        if(System.DateTime.Now> firstDisplayDate)
        {
            var item = feedChecker.feed.Items[0];
            CardAlertBox.ShowNewsFlash(item, () => {

                feedChecker.LastReadStoryDate = System.DateTime.Now;

            });
        }
            
    }
}
