#if UNITY_IOS || UNITY_ANDROID

using System;
using System.Threading;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

namespace QUAVITO.Admob {
    public class AdmobController : MonoBehaviour {
        public static readonly string kAdmobLogTag = "AdmobTag";

        #region Properties

        public static string appID;

        #endregion

        #region Singleton

        static AdmobController _instance;

        public static AdmobController Instance {
            get {
                if (_instance == null) {
                    _instance = GameObject.FindObjectOfType<AdmobController>();
                    if (_instance == null) {
                        GameObject controllerObject = new GameObject ("AdmobController");
                        _instance = controllerObject.AddComponent<AdmobController> ();

                        DontDestroyOnLoad (_instance.gameObject);

                        Canvas myCanvas = controllerObject.AddComponent<Canvas> ();
                        myCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

                        GameObject background = new GameObject ("Background");
                        RawImage bgGraphic = background.AddComponent<RawImage> ();
                        bgGraphic.color = Color.black;
                        bgGraphic.raycastTarget = false;
                        background.transform.SetParent (controllerObject.transform);

                        RectTransform rt = background.GetComponent<RectTransform> ();
                        rt.anchorMin = new Vector2 (0, 0.5f);
                        rt.anchorMax = new Vector2 (1, 0.5f);
                        rt.offsetMin = Vector2.zero;
                        rt.offsetMax = Vector2.zero;

                        background.SetActive (false);
                    }
                }

                return _instance;
            }
        }

		public static void AdmobDebugLog (LogType type, string msg) {
			if (!Debug.isDebugBuild && type <= LogType.Log)
				return;
			
			Debug.unityLogger.LogFormat (type, "AdmobController - {0} Thread {1}({2}) : {3}",
				Thread.CurrentThread.IsBackground ? "BG" : "FG",
				Thread.CurrentThread.Name, Thread.CurrentThread.ManagedThreadId,
				msg);
		}

        #endregion

        #region MonoBehaviour methods

        void Awake () {
            MobileAds.Initialize (appID);

            if (!PlayerPrefs.HasKey (InterstitialAdDisplayDateKey)) {
                AdmobDebugLog (LogType.Log, "Setting interstitial first display date");
				InterstitialAdDisplayDate = DateTime.Now.AddSeconds(InterstitialAdFirstInterval);
            }
            
            AdmobDebugLog (LogType.Log, "Interstitial advert display date = " + InterstitialAdDisplayDate);
        }

        void Update () {
            ProcessActionBackLog ();
        }

        #endregion

		#region Back log

		bool backLogRequiresProcessing;

		List<Action> backLogActions = new List<Action>();
		List<Action> processingActions = new List<Action>();
		readonly object backLogLock = new object();

		void ProcessActionBackLog () {
			if (!backLogRequiresProcessing)
				return;

			lock (backLogLock) {
                List<Action> tmp = processingActions;

                processingActions = backLogActions;
				backLogActions = tmp;
				backLogActions.Clear ();
			}

			foreach (Action action in processingActions)
				action ();

			processingActions.Clear ();
		}

		void ExecuteOnMainThread (Action action) {
			lock (backLogLock) {
				backLogActions.Add (action);
				backLogRequiresProcessing = true;
			}
		}

        #endregion

        #region Utils

		protected string[] TestDeviceIDs {
			get {
				return new string[] {
					AdRequest.TestDeviceSimulator,
					"65AA21FD633E7F3E5FE43845DE78F6CC",
					"7525C7B7556696F61D2A3743E58CAFB8",
					"00B1417EC4209CE33CB5242AA55FCEDF",
					"F00CED57663BF9D041F0AD89CADB1F50",
					"F1179CAE5D64F87E32A4862B1CB9E342",
					"555E34DFEFC69C109768DA168236113D",
					"F4B4F0A053B7F1ED1A888232BAC30148",
					"2F388BFB4AB8EC531B6B86C13A575CC4",
				};
			}
		}

		protected AdRequest CreateAdRequest () {
			AdRequest.Builder adBuilder = new AdRequest.Builder ();

			foreach (var testDeviceID in TestDeviceIDs) {
				adBuilder.AddTestDevice (testDeviceID);
			}

			return adBuilder.Build ();
		}

		#endregion

		#region Banner ads

		public static event Action OnAdmobBannerStateChanged;

		protected string BannerAdUnitID {
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? iOS_BannerAdUnitID : android_BannerAdUnitID; }
		}

        public static string android_BannerAdUnitID;
        public static string iOS_BannerAdUnitID;

        UnityEngine.UI.Graphic _background;

        UnityEngine.UI.Graphic background {
            get {
                if (_background == null)
                    _background = GetComponentInChildren<Graphic> (true);

                return _background;
            }
        }

        AdPosition curBannerPosition = AdPosition.Top;
        bool isBannerAdsEnabled;
        BannerView bannerView;

        public bool IsBannerAdsEnabled {
            get { return isBannerAdsEnabled; }
            set {
                AdmobDebugLog (LogType.Log, value ? "Enabling Banner ads" : "Disabling Banner ads");
                isBannerAdsEnabled = value;

                if (isBannerAdsEnabled) {
                    LayoutBanner (bannerPlacement);
                } else {
                    LayoutBanner (eAdmobBannerPlacement.Hidden);
                }
            }
        }

        eAdmobBannerPlacement bannerPlacement = eAdmobBannerPlacement.Hidden;

        public eAdmobBannerPlacement BannerPlacement {
            get { return bannerPlacement; }
            set {
                AdmobDebugLog (LogType.Log, "Setting banner placement: " + value);
                bannerPlacement = value;

                if (IsBannerAdsEnabled) {
                    LayoutBanner (bannerPlacement);
                } else {
                    LayoutBanner (eAdmobBannerPlacement.Hidden);
                }
            }
        }

        public Vector2 BannerPixelSize () {
            return new Vector2 (bannerView.GetWidthInPixels (), bannerView.GetHeightInPixels ());
        }

        private void LayoutBanner (eAdmobBannerPlacement placement) {
            if (placement != eAdmobBannerPlacement.Hidden) {
                AdPosition newPos = (placement == eAdmobBannerPlacement.Top) ? AdPosition.Top : AdPosition.Bottom;

                if (bannerView != null) {
                    if (newPos == curBannerPosition)
                        return;

                    bannerView.SetPosition (newPos);
                    curBannerPosition = newPos;
                } else {
                    bannerView = new BannerView (BannerAdUnitID, AdSize.SmartBanner, newPos);
                    curBannerPosition = newPos;
                    bannerView.LoadAd (CreateAdRequest ());
                }

                if (background != null) {
                    background.gameObject.SetActive (true);

                    RectTransform rt = background.GetComponent<RectTransform> ();
					rt.SetInsetAndSizeFromParentEdge ((newPos == AdPosition.Top) ? RectTransform.Edge.Top : RectTransform.Edge.Bottom, 0, BannerPixelSize ().y);
                }
            }
            else {
                // Destroy any banner view 
                if (bannerView == null)
                    return;
                
                bannerView.Hide ();
                bannerView.Destroy ();
                bannerView = null;

                if (background != null) {
                    background.gameObject.SetActive (false);
                }
            }

            if (OnAdmobBannerStateChanged != null)
                OnAdmobBannerStateChanged ();
        }

        #region Banner events

        void BannerAdLoaded (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "BannerAdLoaded");
        }

        void BannerAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
            AdmobDebugLog (LogType.Error, "BannerAdFailedToLoad: " + args.Message);		
        }

        void BannerAdOpening (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "BannerAdOpening");
        }

        void BannerAdClosed (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "BannerAdClosed");
        }

        void BannerAdLeavingApplication (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "BannerAdLeavingApplication");
        }

        #endregion

        #endregion

        #region Interstitial ads

		const float InterstitialAdFirstInterval = 60 * 60 * 36;
		const float InterstitialAdInterval = 60 * 5;

        public static string android_InterstitialAdUnitID;
        public static string iOS_InterstitialAdUnitID;

        bool isInterstitialAdsEnabled;
        InterstitialAd interstitialAd;
		const string InterstitialAdDisplayDateKey = "InterstitialAdDisplayDate";

        public System.Action InterstitialFinished;

        public string InterstitialAdUnitID {
            get { return Application.platform == RuntimePlatform.IPhonePlayer ? iOS_InterstitialAdUnitID : android_InterstitialAdUnitID; }
        }

        public DateTime InterstitialAdDisplayDate {
			get {
				string text = PlayerPrefs.GetString(InterstitialAdDisplayDateKey);

				return DateTime.FromBinary(Convert.ToInt64(text));
			}

			set {
				PlayerPrefs.SetString(InterstitialAdDisplayDateKey, value.ToBinary().ToString());
				PlayerPrefs.Save();
			}
        }

        void LoadInterstitialAd () {
            AdmobDebugLog (LogType.Log, "Loading Interstitial Ad");
               
            if (interstitialAd != null)
                return;

            // Initialize an InterstitialAd.
            interstitialAd = new InterstitialAd (InterstitialAdUnitID);

            // Register for ad events.
            interstitialAd.OnAdLoaded += InterstitialAdLoaded;
            interstitialAd.OnAdFailedToLoad += InterstitialAdFailedToLoad;
            interstitialAd.OnAdOpening += InterstitialAdOpening;
            interstitialAd.OnAdClosed += InterstitialAdClosed;
            interstitialAd.OnAdLeavingApplication += InterstitialAdLeavingApplication;

            // Load an interstitial ad
            interstitialAd.LoadAd (CreateAdRequest ());
        }

        void UnloadInterstitialAd () {
            if (interstitialAd == null)
                return;

            interstitialAd.Destroy ();
            interstitialAd = null;
        }

        public bool IsInterstitialAdsEnabled {
            get { return isInterstitialAdsEnabled; }
            set {
                if (isInterstitialAdsEnabled == value)
                    return;

                isInterstitialAdsEnabled = value;
                if (isInterstitialAdsEnabled)
                    LoadInterstitialAd ();
                else
                    UnloadInterstitialAd ();
            }
        }

        public bool IsReadyToShowInterstitialAdvert () {
            if (!IsInterstitialAdsEnabled)
                return false;

            if (interstitialAd == null) {
                AdmobDebugLog (LogType.Warning, "IsReadyToShowInterstitialAdvert - ad not loaded yet, attempting to load one now");
                LoadInterstitialAd ();
                return false;
            }

            // Is enough time now past the display date?
            if (DateTime.Now.CompareTo (InterstitialAdDisplayDate) < 0) {
                AdmobDebugLog (LogType.Log, "IsReadyToShowInterstitialAdvert - Display date is after now so not showing advert, date = " + InterstitialAdDisplayDate);
                return false;
            }

            return interstitialAd.IsLoaded ();
        }

        bool _isInterstitialAdOpened;

        public bool IsShowingInterstitialAd {
            get {
                if (interstitialAd == null)
                    return false;

                if (!interstitialAd.IsLoaded ())
                    return false;

                return _isInterstitialAdOpened;
            }
        }

        public void ShowInterstitialAd (System.Action completion) {
            InterstitialFinished = completion;

            if (!IsReadyToShowInterstitialAdvert ()) {
                AdmobDebugLog (LogType.Log, "ShowInterstitialAd - Advert not ready.  Jumping to next part");
                InterstitialFinished ();
                InterstitialFinished = null;
                return;
            }

            interstitialAd.Show ();
        }


        #region Interstitial events

        void InterstitialAdLoaded (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "InterstitialAdLoaded");
        }

        void InterstitialAdFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
            AdmobDebugLog (LogType.Error, "InterstitialAdFailedToLoad: " + args.Message);
            ExecuteOnMainThread (Process_InterstitialAdFailedToLoad);
        }

        void InterstitialAdOpening (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "InterstitialAdOpened");
            ExecuteOnMainThread (Process_InterstitialAdOpening);
        }

        void InterstitialAdClosing (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "InterstitialAdClosing");
        }

        void InterstitialAdClosed (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "InterstitialAdClosed");
            ExecuteOnMainThread (Process_InterstitialAdClosed);
        }

        void InterstitialAdLeavingApplication (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "InterstitialAdLeftApplication");
        }

        void Process_InterstitialAdFailedToLoad () {
            AdmobDebugLog (LogType.Log, "Process_InterstitialAdFailedToLoad");
            _isInterstitialAdOpened = false;
            UnloadInterstitialAd ();
        }

        void Process_InterstitialAdOpening () {
            AdmobDebugLog (LogType.Log, "Process_InterstitialAdOpening");
            _isInterstitialAdOpened = true;
        }

        void Process_InterstitialAdClosed () {
            AdmobDebugLog (LogType.Log, "Process_InterstitialAdClosed");
            _isInterstitialAdOpened = false;

            if (InterstitialFinished != null) {
                InterstitialFinished ();
                InterstitialFinished = null;
            }

			InterstitialAdDisplayDate = DateTime.Now.AddSeconds (InterstitialAdInterval);
			AdmobDebugLog (LogType.Log, "InterstitialAdDisplayDate set to " + InterstitialAdDisplayDate);

            UnloadInterstitialAd ();

            if (IsInterstitialAdsEnabled)
                LoadInterstitialAd ();
        }

        #endregion

        #endregion


		#region Rewarded Videos

		string RewardedVideoUnitID {
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? iOS_RewardedVideoID : android_RewardedVideoID; }
		}

		const int kMaxLoadAttempts = 5;

        public static string android_RewardedVideoID;
        public static string iOS_RewardedVideoID;

        int loadAttemptsCount;

        bool _isRewardedVideoEnabled;
        public bool IsRewardedVideoEnabled {
            get { return _isRewardedVideoEnabled; }
            set {
                if (_isRewardedVideoEnabled == value)
                    return;

                _isRewardedVideoEnabled = value;

                RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;

                if (_isRewardedVideoEnabled) {
                    instance.OnAdLoaded += RewardBasedVideoLoaded;
                    instance.OnAdFailedToLoad += RewardBasedVideoFailedToLoad;
                    instance.OnAdOpening += RewardBasedVideoOpened;
                    instance.OnAdStarted += RewardBasedVideoStarted;
                    instance.OnAdRewarded += RewardBasedVideoRewarded;
                    instance.OnAdClosed += RewardBasedVideoClosed;
                    instance.OnAdLeavingApplication += RewardBasedVideoLeftApplication;
                }
                else {
                    instance.OnAdLoaded -= RewardBasedVideoLoaded;
                    instance.OnAdFailedToLoad -= RewardBasedVideoFailedToLoad;
                    instance.OnAdOpening -= RewardBasedVideoOpened;
                    instance.OnAdStarted -= RewardBasedVideoStarted;
                    instance.OnAdRewarded -= RewardBasedVideoRewarded;
                    instance.OnAdClosed -= RewardBasedVideoClosed;
                    instance.OnAdLeavingApplication -= RewardBasedVideoLeftApplication;
                }
            }
        }

        /// <summary>
        /// Loads a rewarded video, observer receives when loaded or failed
        /// </summary>
        public void LoadRewardedVideo () {
            if (!IsRewardedVideoEnabled) {
                Debug.Log ("LoadRewardedVideo(), rewarded video disabled - ignoring...");
                return;
            }

            AdmobDebugLog (LogType.Log, "Loading Rewarded Video");
            loadAttemptsCount = 1;

            RewardBasedVideoAd.Instance.LoadAd (CreateAdRequest (), RewardedVideoUnitID);
        }

        void ReloadRewardedVideo () {
            if (!IsRewardedVideoEnabled) {
                Debug.Log ("ReloadRewardedVideo(), rewarded video disabled - ignoring...");
                return;
            }

            AdmobDebugLog (LogType.Log, "Reloading Rewarded Video");

            ++loadAttemptsCount;
            RewardBasedVideoAd.Instance.LoadAd (CreateAdRequest (), RewardedVideoUnitID);
        }

        public bool IsRewardedVideoReady () {
            if (!IsRewardedVideoEnabled)
                return false;

            return RewardBasedVideoAd.Instance.IsLoaded ();
        }

        iRewardedVideoObserver rewardVideoObserver;

        bool _isPlayingVideo;
        public void PlayRewardedVideo (iRewardedVideoObserver observer) {
            rewardVideoObserver = observer;

            if (RewardBasedVideoAd.Instance.IsLoaded ()) {
                _isPlayingVideo = true;
                RewardBasedVideoAd.Instance.Show ();
            }
            else {
                AdmobDebugLog (LogType.Warning, "No rewarded video loaded to play, jumping to RewardedVideoClosed");
                observer.RewardedVideoClosed ();
            }
        }

        public bool IsPlayingRewardedVideo {
            get { return _isPlayingVideo; }
        }

        Reward _lastVideoReward;

        #region Rewarded Video Events

        void RewardBasedVideoLoaded (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoLoaded(), Video loaded successfully, args = " + args);
            ExecuteOnMainThread (Process_RewardBasedVideoLoaded);
        }

        void RewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoFailedToLoad(), Message: " + args.Message);
            ExecuteOnMainThread (Process_RewardBasedVideoFailedToLoad);
        }

        void RewardBasedVideoOpened (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoOpened()");
        }

        void RewardBasedVideoStarted (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoStarted()");
        }

        void RewardBasedVideoRewarded (object sender, Reward reward) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoRewarded(), Reward = " + reward.Amount + " " + reward.Type);

            Reward rewardCopy = new Reward ();
            rewardCopy.Type = reward.Type;
            rewardCopy.Amount = reward.Amount;

            if (_lastVideoReward != null) {
                lock (_lastVideoReward) {
                    _lastVideoReward = rewardCopy;
                }
            }
            else {
                _lastVideoReward = rewardCopy;
            }

            ExecuteOnMainThread (Process_RewardBasedVideoRewarded);
        }

        void RewardBasedVideoClosed (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoClosed()");
            ExecuteOnMainThread (Process_RewardBasedVideoClosed);
        }

        void RewardBasedVideoLeftApplication (object sender, EventArgs args) {
            AdmobDebugLog (LogType.Log, "RewardBasedVideoLeftApplication event received");
        }


        public void Process_RewardBasedVideoLoaded () {
            AdmobDebugLog (LogType.Log, "Process_RewardBasedVideoLoaded() - Video loaded successfully()");
            _isPlayingVideo = false;
            loadAttemptsCount = 0;
        }

        public void Process_RewardBasedVideoFailedToLoad () {
            _isPlayingVideo = false;

            AdmobDebugLog (LogType.Log, "Process_RewardBasedVideoFailedToLoad(), attempts count = " + loadAttemptsCount);

            if (loadAttemptsCount < kMaxLoadAttempts) {
                AdmobDebugLog (LogType.Log, "Process_RewardBasedVideoFailedToLoad(), trying to load video again...");
                ReloadRewardedVideo ();
            }
        }

        public void Process_RewardBasedVideoRewarded () {
            AdmobDebugLog (LogType.Log, "Process_RewardBasedVideoRewarded()");

            if (rewardVideoObserver != null)
                rewardVideoObserver.RewardedVideoPrizeAwarded (_lastVideoReward);
        }

        public void Process_RewardBasedVideoClosed () {
            AdmobDebugLog (LogType.Log, "Process_RewardBasedVideoClosed()");

            _isPlayingVideo = false;

            if (rewardVideoObserver != null) {
                rewardVideoObserver.RewardedVideoClosed ();
                rewardVideoObserver = null;
            }
        }

        #endregion

        #endregion
    }
}

#endif
