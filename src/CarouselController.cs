using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using Strike;

using QUAVITO.Admob;

/* This component is used to control how a specific carousel is presented
 * As well as what the carousel should do when it's selected (as well as other state transitions)
 * This will also re-apply colours etc. 
 * There is a base controller that supports any carousel, and subclasses can be defined for carousel specific animations 
 * and param
 */ 
public class CarouselController : MonoBehaviour 
{
	public CarouselNavController navController;
	public TiledBackground background;
	
	public CarouselTitle title;
	
	public CarouselUI carouselUI;	
	
	public CarouselItemPanel currentPanel;

	private const string CarouselFirstRunDateKey = "CarouselFirstRunDate";

	private NewItemIDCounter newItemIDCounter;


	/* MONOBEHAVIOUR METHODS */

	static Stack<NavStackCarouselState> _navStackState = new Stack<NavStackCarouselState>();

	private void Awake() 
	{
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//	Put the banner on the top of the screen.
		AdmobController.Instance.BannerPlacement = QUAVITO.Admob.eAdmobBannerPlacement.Top;

		this.newItemIDCounter = this.GetComponent<NewItemIDCounter>();
		this.navController = GetComponent<CarouselNavController>();

		this.navController.ConfigureCarouselItemsVisibility = this.ConfigureCarouselItemsVisibility;
		this.navController.CarouselWillGainFocus = this.CarouselWillGainFocus;
		this.navController.CarouselGainedFocus = this.CarouselGainedFocus;
		this.navController.SelectedItemChanged = this.SelectedItemChanged;

		if(!this.IsFirstRunDateSet())
		{
			this.FirstRunDate = DateTime.UtcNow;
		}

		// Set initial nav stack state
		InitNavStack();
	}

	void InitNavStack()
	{
		// If we're coming from title, discard any existing nav stack
		if (SceneFader.PreviousSceneName() == eSceneID.Title.GetStringValue())
		{	
			_navStackState.Clear();
		}
		// On boxed products, replace navigation state with something sensible for the TV context.
		if (StrikeDevice.IsTV)
		{
			_navStackState.Clear();
			if (InAppPurchaseManager.Instance.IsProductPurchased("com.telnolix.strike.gamepack.tv_games001"))
			{
				var peekState = new NavStackCarouselState {  stageID = eCarouselStageID.Main, childIndex = 0 };
	            _navStackState.Push(peekState);
			}
			else
			{
				var peekState = new NavStackCarouselState {  stageID = eCarouselStageID.TVDemo, childIndex = 0 };
	            _navStackState.Push(peekState);
			}
		}


		navController.SetInitialNavStackState(_navStackState);
	}

	private void Start() 
	{
		#if !UNITY_EDITOR
		InAppPurchaseManager.Instance.RefreshProducts();
		#endif

		CarouselItemPanel[] panels = GameObject.FindObjectsOfType<CarouselItemPanel>();
		foreach (CarouselItemPanel panel in panels) // relies on panels awaking first
		{
			panel.gameObject.SetActive(false);
		}

		SceneFader.FadeIn();

		// A match autosaved when the game last stopped is offered when the lobby opens from the title.
		if (SceneFader.PreviousSceneName() == eSceneID.Title.GetStringValue() && AutoSave.Instance.SavedTournament() != eTournament.INVALID)
		{
			StandardAlertBox.ShowResumeAutoSavedGame((alertBox, buttonIndex) =>
			{
				if (buttonIndex == 1)
				{
					TournamentController.CreateInstance(AutoSave.Instance.SavedTournament().LoadConfig());
					TournamentController.instance.LaunchSavedTournament(AutoSave.Instance.SavedTournamentState());
				}
				else
				{
					AutoSave.Instance.Clear();
				}
			});
		}
	}
	
	private void OnEnable()
	{
		ProfileManager.profileUpdatedEvent += this.OnProfileUpdated;
		InAppPurchaseManager.productsUpdated += this.OnProductsUpdated;
		InAppPurchaseManager.productPurchased += this.OnProductPurchased;
	}

	private void OnDisable()
	{
		ProfileManager.profileUpdatedEvent -= this.OnProfileUpdated;
		InAppPurchaseManager.productsUpdated -= this.OnProductsUpdated;
		InAppPurchaseManager.productPurchased -= this.OnProductPurchased;
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		if(hasFocus)
		{
			InAppPurchaseManager.Instance.RefreshProducts();
		}
	}

	private void OnDestroy()
	{
		_navStackState = this.navController.CalcNavStackState();
	}
	
	/* PRIVATE */

	private DateTime FirstRunDate
	{
		set 
		{ 
			string dateTimeString = value.ToString("o");
			PlayerPrefs.SetString(CarouselFirstRunDateKey,dateTimeString);
		}

		get 
		{
			if(PlayerPrefs.HasKey(CarouselFirstRunDateKey))
			{
				string dateTimeString = PlayerPrefs.GetString(CarouselFirstRunDateKey);
				DateTime dateTime;
				if(DateTime.TryParse(dateTimeString,out dateTime))
				{
					return dateTime;
				}
				Debug.Log("Failed to parse first run date string, resetting");
				PlayerPrefs.DeleteKey(CarouselFirstRunDateKey);
			}

			return DateTime.Now;
		}
	}

	private bool IsFirstRunDateSet()
	{
		return PlayerPrefs.HasKey(CarouselFirstRunDateKey);
	}

	private void ConfigureCarouselItemsVisibility(Carousel carousel)
	{
		iMainProfile mainProfile = ProfileManager.mainProfile;
		if(mainProfile == null)
		{
			return;
		}

		iCarouselItem[] items = carousel.GetComponentsInChildren<iCarouselItem>(true);
		foreach(iCarouselItem item in items)
		{
			ProShopItem shopItem = item as ProShopItem;
			if(shopItem != null)
			{
				if(shopItem.productID == "com.telnolix.strike.gamepack.tv_games001")
				{
					//	The boxed product is only offered until it has been bought.
					bool purchased = InAppPurchaseManager.Instance.IsProductPurchased(shopItem.productID);
					shopItem.gameObject.SetActive(!purchased);
					shopItem.ConfigureSoldStatus(purchased);
				}
				else
				{
					bool forSale = false;
					bool sold = false;
					InAppPurchaseManager purchaseManager = InAppPurchaseManager.Instance;
					if(purchaseManager.IsProductForSale(shopItem.productID))
					{
						forSale = true;

						//	Any of these products counts as owning the item.
						HashSet<string> ownedIDs = new HashSet<string>();
						ownedIDs.Add(shopItem.productID);
						if(!string.IsNullOrEmpty(shopItem.oldProductID))
						{
							ownedIDs.Add(shopItem.oldProductID);
						}
						if(shopItem.productID == "com.telnolix.com.strike.remove_adverts")
						{
							ownedIDs.UnionWith(ProductIDs.IDsThatRemoveAds);
						}
						sold = purchaseManager.AreAnyProductsPurchased(ownedIDs);
					}
					shopItem.gameObject.SetActive(forSale);
					shopItem.ConfigureSoldStatus(sold);
				}
			}
			else if(item is BallCarouselItem)
			{
				//	The free balls, and the balls of each pack bought.
				BallCarouselItem ballItem = (BallCarouselItem)item;
				ballItem.gameObject.SetActive(IsBallOwned(ballItem.ballConfig.ballID));
			}
			else if(item.ItemID != eCarouselItemID.UNKNOWN)
			{
				MonoBehaviour itemBehaviour = item as MonoBehaviour;
				if(itemBehaviour != null)
				{
					itemBehaviour.gameObject.SetActive(item.ItemID.IsAvailableForProfile(mainProfile));
				}
			}
		}
		carousel.ClearCachedChildren();
	}

	private static bool IsBallOwned(eBallID ballID)
	{
		if(eBallIDExtension.FreeBalls.Contains(ballID))
		{
			return true;
		}
		InAppPurchaseManager purchaseManager = InAppPurchaseManager.Instance;
		foreach(BlisterPack pack in BallBlisterPacks.Instance.ballPacks)
		{
			if(pack.ContainsBall(ballID) && (purchaseManager.IsProductPurchased(pack.productID) || purchaseManager.IsProductPurchased(pack.oldProductID)))
			{
				return true;
			}
		}
		return false;
	}

	private void CarouselWillGainFocus(Carousel carousel)
	{
		//	Configure the tiled background.
		ConfigureBackgroundForCarousel(carousel);
	}

	private void CarouselGainedFocus(Carousel carousel)
	{
		//	This is the only time where the carousel is likely to display items from the active
		//	profile.
		if(this.newItemIDCounter != null)
		{
			this.newItemIDCounter.RefreshNewIDs();
			foreach(iCarouselItem item in carousel.GetComponentsInChildren<iCarouselItem>(true))
			{
				iCarouselItemMessages.ShowNewBadge(item, this.newItemIDCounter.IsNewItemID(item.ItemID));
			}
		}

		//	A ball of a newly owned pack is new until it is selected.
		NewBallIDCounter newBallIDCounter = carousel.GetComponent<NewBallIDCounter>();
		if(newBallIDCounter != null)
		{
			newBallIDCounter.RefreshNewIDs();
			foreach(BallCarouselItem item in carousel.GetComponentsInChildren<BallCarouselItem>(true))
			{
				iCarouselItemMessages.ShowNewBadge(item, newBallIDCounter.IsNewItemID(item.ballConfig.ballID));
			}
		}

		//	Ensure the item related stuff only happens when controller input is used.
		if(StrikeDevice.IsControllerInput)
		{
			//	Select the game object that holds the navigation buttons.
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(carouselUI.gameObject);
		}
	}

	private void SelectedItemChanged(Carousel carousel, iCarouselItem newItem)
	{
		if (newItem != null)
		{
			ConfigureUIWithItem(carousel,newItem);
			ShowUI();

			//	Increment the count of selected items.
			if(this.newItemIDCounter != null)
			{
				this.newItemIDCounter.ItemSelected(newItem.ItemID);
				iCarouselItemMessages.ShowNewBadge(newItem, false);
			}
		}
		else
		{
			HideUI();
		}
	}

	private void OnProfileUpdated(object sender, System.EventArgs e)
	{
		this.navController.RefreshTopCarousel();
	}

	private void OnProductsUpdated(UnityEngine.Purchasing.Product[] products)
	{
		this.navController.RefreshTopCarousel();
	}

	private void OnProductPurchased(string productID)
	{
		if(productID == "com.telnolix.strike.gamepack.tv_games001")
		{
			// Re-enter the scene to swap to content.
			SceneFader.FadeOutAndLoadScene(eSceneID.Carousel);
		}
		else
		{
			this.navController.RefreshTopCarousel();
		}
	}
	
	/* CONFIGURING */
	
	//	Update the tiled background with a new one if needed.
	private void ConfigureBackgroundForCarousel(Carousel carousel)
	{
		TiledBackgroundConfig config = carousel.GetComponent<TiledBackgroundConfig>();
		if(config != null)
		{
			background.Configure(config);
		}
	}

	private void ConfigureUIWithItem(Carousel carousel, iCarouselItem item)
	{
		//	The UI must be configured using the carousel.  The configuration of the list
		//	of spines is dependent on the carousel being displayed.
		carouselUI.Configure(carousel);

		title.ConfigureWithItem(item);
		//	Configure the select panel if present.
		if(item.SelectPanel != null)
		{
			item.SelectPanel.ConfigureWithItem(item);
		}
		
		//	Configure the panel if present - this is normally the ui that is visible once the item
		// 	is selected.
		if(item.Panel != null)
		{
			item.Panel.ConfigureWithItem(item);
		}
		
		//	Use the select panel if present otherwise use the panel.  This means carousel items
		//	that do not use the select panel function needn't know such a panel exists.
		if(item.SelectPanel != null)
		{
			currentPanel = item.SelectPanel;
		}
		else
		{
			currentPanel = item.Panel;
		}
	}

	private void ShowUI()
	{
		title.Show();
		
		if(currentPanel != null)
		{
			CanvasGroup canvasGroup = currentPanel.GetComponent<CanvasGroup>();
			if(canvasGroup != null)
			{
				canvasGroup.alpha = 0;
			}
			
			
			currentPanel.gameObject.SetActive(true);
			currentPanel.Show();
		}
	}

	private void HideUI()
	{		
		title.Hide();
		
		if(currentPanel != null)
		{
			currentPanel.Hide();
		}
	}

	/* BUTTON PUSH HANDLING */

	//	Used when you select a folder to drill into.
	public void OpenFolderButtonPushed()
	{
		FolderCarouselItem folderItem = navController.SelectedItem as FolderCarouselItem;
		if(folderItem != null)
		{
			navController.NavigateToCarousel(folderItem.NextStageID, -1);
		}
	}
	
	public void SelectGameButtonPushed()
	{
		if(currentPanel == null) { return; }
		
		iCarouselItem item = navController.SelectedItem;
		if(item == null) { return; }

		currentPanel.Hide();
		currentPanel = item.Panel;
		
		if(currentPanel != null)
		{
			currentPanel.gameObject.SetActive(true);
			currentPanel.Show();
			
			if(StrikeDevice.IsControllerInput)
			{
				//	Select the game object that holds the navigation buttons.
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(currentPanel.gameObject);
			}
		}
	}
	
	public void EditProfileButtonPushed()
	{
		// Connect silently in the background
		// And attempt to show profile editing box
		PlayFabConnectionAlertBox.ValidateConnection(() => 
		{
			PlayFabMainProfile loggedInProfile = ProfileManager.mainProfile as PlayFabMainProfile;
			ProfileNameAlertBox.Show(loggedInProfile, null);
		});
	}
	
	public void CreateBackUpAccountButtonPushed()
	{
	}

	public void WebLinkButtonPushed()
	{
		WebLinkCarouselItem webLinkItem = navController.SelectedItem as WebLinkCarouselItem;
		if (webLinkItem != null)
		{
			StartCoroutine(CarouselItemPanel.LaunchURLAfterDelay(webLinkItem.WebLink()));
		}
	}

	public void ContactUsButtonPushed()
	{
		EmailCarouselItem emailItem = navController.SelectedItem as EmailCarouselItem;
		if (emailItem != null)
		{
			StartCoroutine(CarouselItemPanel.LaunchEmailAfterDelay(emailItem.emailAddress));
		}
	}


	public void GetButtonPushed()
	{
		iCarouselItem selectedItem = navController.SelectedItem;
		if (selectedItem==null)
		{
			return;
		}

		var selectedPack = selectedItem as GetTVPackItem;
		if (selectedPack == null || String.IsNullOrEmpty(selectedPack.productID))
		{
			Debug.LogError("Expect pack details on selected child '" + selectedItem + "'");
			return;
		}

		int itemIndex;
        eCarouselStageID carouselStageID;
		var packItem = navController.FindItemWithProductID(selectedPack.productID, out carouselStageID, out itemIndex);
		if(packItem == null)
		{
			Debug.LogError("Can't find product '" + selectedPack.productID + "' to focus on");
			return;
		}
		navController.NavigateToCarousel(carouselStageID, itemIndex);
	}

	public void HowToPlayButtonPushed()
	{
		HowToPlayTutorial.Play();
	}
	
	public void SelectLocationButtonPushed()
	{
		LocationCarouselItem item = navController.SelectedItem as LocationCarouselItem;
		if (item != null)
		{
			TournamentController controller = TournamentController.instance;
			controller.config.location = item.locationConfig.location;
			controller.LaunchNewTournament();
		}
	}

	public void ProShopButtonPushed()
	{
		SceneFader.FadeOutAndLoadScene(eSceneID.ProShop);
	}

	public void SelectBallButtonPushed()
	{
		BallCarouselItem item = navController.SelectedItem as BallCarouselItem;
		if (item != null)
		{
			ProfileManager.mainProfile.ballIDs = new eBallID[]{ item.ballConfig.ballID };
			TournamentController controller = TournamentController.instance;
			if (controller.config.onlineRequired)
			{
				OnlineMatchUpAlertBox.Show(null);
			}
			else
			{
				controller.LaunchNewTournament();
			}
		}
	}
	
	public void ImportGameCenterDataButtonPushed()
	{
		GameCenterAlertBox.Show();
	}

}
