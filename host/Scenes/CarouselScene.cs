// Stand-in for the Mobile_Carousel scene, the lobby: the carousel controller and its navigation, title and background,
// one carousel per eCarouselStageID with its animator states, the items of each carousel, and the panels that the
// controller shows for them with the buttons that call its handlers. The news feed comes from the STRIKE_NEWS_FEED
// setting (a URL or a file; by default the news.rss beside the host).
using System;
using System.IO;
using QUAVITO.Data;
using QUAVITO.Feeds;
using Strike;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
	/// <summary>
	/// Builds the lobby. The static controller and canvas are set by Build and then read by Panel
	/// and the other builders, so Build must run before any of them. A second Build replaces both
	/// fields.
	/// </summary>
	public static class CarouselScene
	{
		/// <summary>
		/// Every button that Panel makes calls this controller, so it has to be set before the
		/// first Panel call. Otherwise the persistent listeners get a null target.
		/// </summary>
		static CarouselController controller;
		/// <summary>
		/// The lobby canvas. It is the parent of the title, the navigation and every item panel
		/// made by Panel, GamePanels and BuildTVDemo.
		/// </summary>
		static Transform canvas;

		public static void Build()
		{
			Scenes.Build.InputEventSystem();
			canvas = Scenes.Build.Canvas("Canvas").transform;
			canvas.gameObject.AddComponent<CanvasScaler>();
			canvas.gameObject.AddComponent<CanvasScaleAdjuster>();

			GameObject root = Scenes.Build.Object("CarouselController");
			root.tag = "CarouselController";
			CarouselNavController nav = root.AddComponent<CarouselNavController>();
			root.AddComponent<NewItemIDCounter>();
			// This is assigned before GamePanels and the Build* calls below, because each of them
			// ends up in Panel, which targets this controller.
			controller = root.AddComponent<CarouselController>();
			root.AddComponent<MainProfileValidator>();

			controller.background = Scenes.Build.Object<TiledBackground>("Background", canvas);
			controller.title = Title(canvas);
			// The back button's name is passed in so that other callers of Navigation can give
			// their back button a different name.
			controller.carouselUI = Navigation(canvas, nav, "BackButton");

			MusicToggleButton music = Scenes.Build.Object<Button>("MusicToggle", canvas).gameObject.AddComponent<MusicToggleButton>();
			// Both music buttons call the same ButtonPushed on the toggle; the toggle's fields are
			// all that tell the on button from the off button.
			music.onButton = Scenes.Build.Button("MusicOnButton", music.transform, music, "ButtonPushed", "Music On");
			music.offButton = Scenes.Build.Button("MusicOffButton", music.transform, music, "ButtonPushed", "Music Off");

			GameObject feed = Scenes.Build.Object("FeedChecker");
			// If the STRIKE_NEWS_FEED variable is set, it is used as the feed URL. When it is
			// null, the URL falls back to news.rss in the application's base directory.
			feed.AddComponent<QUAVITOFeedChecker>().feedURL = Environment.GetEnvironmentVariable("STRIKE_NEWS_FEED") ?? Path.Combine(AppContext.BaseDirectory, "news.rss");
			feed.AddComponent<NewsCardLauncher>();

			// Each slot is indexed by a stage's integer value, and the loop runs up to but not
			// including Unknown. Unknown's value is the array length, and no carousel is built for
			// it.
			nav.carousels = new Carousel[(int)eCarouselStageID.Unknown];
			for (eCarouselStageID stage = eCarouselStageID.Main; stage < eCarouselStageID.Unknown; stage++)
				nav.carousels[(int)stage] = Carousel(stage.ToString());

			// GamePanels must run before BuildTVDemo and BuildGames. GameItem copies
			// gameSelectPanel and gameLevelsPanel into each item, and those would still be null
			// before this call.
			GamePanels(nav);
			BuildMain(nav.carousels[(int)eCarouselStageID.Main].transform);
			BuildTVDemo(nav.carousels[(int)eCarouselStageID.TVDemo].transform);
			BuildGames(nav.carousels[(int)eCarouselStageID.Games].transform);
			// Locations, balls and trophies receive the Carousel itself rather than its transform,
			// because their builders add components (builders, counters) to the carousel's own
			// object.
			BuildLocations(nav.carousels[(int)eCarouselStageID.Locations]);
			BuildBalls(nav.carousels[(int)eCarouselStageID.Balls]);
			BuildTrophies(nav.carousels[(int)eCarouselStageID.Trophies]);
		}

		/// <summary>The title, subtitle and description of the selected item (the lobby's and the pro shop's).</summary>
		internal static CarouselTitle Title(Transform canvas)
		{
			CarouselTitle title = Scenes.Build.Object<CarouselTitle>("CarouselTitle", canvas);
			title.titleLabel = Scenes.Build.Text("TitleLabel", title.transform);
			title.subTitleLabel = Scenes.Build.Text("SubTitleLabel", title.transform);
			title.descriptionLabel = Scenes.Build.Text("DescriptionLabel", title.transform);
			return title;
		}

		/// <summary>The previous, next and back-out-of-a-folder buttons.</summary>
		internal static CarouselUI Navigation(Transform canvas, CarouselNavController nav, string backButtonName)
		{
			CarouselUI carouselUI = Scenes.Build.Object<CarouselUI>("CarouselUI", canvas);
			carouselUI.navController = nav;
			Scenes.Build.Button("PrevButton", carouselUI.transform, carouselUI, "PrevButtonPushed", "<");
			Scenes.Build.Button("NextButton", carouselUI.transform, carouselUI, "NextButtonPushed", ">");
			carouselUI.backButton = Scenes.Build.Button(backButtonName, carouselUI.transform, carouselUI, "BackButtonPushed", "Back");
			return carouselUI;
		}

		/// <summary>
		/// Each carousel object is named after its stage plus "Carousel". Its animator gets six
		/// states: the three focus or unhide or deselect states raise AnimControllerEvent_InFocus,
		/// and the three out-of-view or select or hide states raise AnimControllerEvent_OutOfView.
		/// </summary>
		static Carousel Carousel(string name)
		{
			GameObject go = Scenes.Build.Object(name + "Carousel");
			go.AddComponent<TiledBackgroundConfig>();
			Animator animator = go.AddComponent<Animator>();
			foreach (string state in new[] { "carousel_in_focus", "carousel_unhiding", "carousel_deselecting" })
				animator.AddState(state, 0.3f, "AnimControllerEvent_InFocus");
			foreach (string state in new[] { "carousel_out_of_view", "carousel_selecting", "carousel_hiding" })
				animator.AddState(state, 0.3f, "AnimControllerEvent_OutOfView");
			return go.AddComponent<Carousel>();
		}

		/// <summary>A panel of the canvas with one button per handler of the carousel controller; its button is the one
		/// that the remote's select presses.</summary>
		static CarouselItemPanel Panel(string name, params string[] handlers)
		{
			// The button name is the handler with "Pushed" removed, e.g. "OpenFolderButtonPushed"
			// gives "OpenFolderButton". defaultButton is overwritten on each pass, so it ends up
			// as the last handler's button, and it stays unset when no handlers are given (as for
			// SoldPanel or LocationLockedPanel).
			CarouselItemPanel panel = Scenes.Build.Object<CarouselItemPanel>(name, canvas);
			foreach (string handler in handlers)
				panel.defaultButton = Scenes.Build.Button(handler.Replace("Pushed", ""), panel.transform, controller, handler);
			return panel;
		}

		/// <summary>
		/// A plain lobby item carries a CarouselItemUI, its id, title and panel, and a "New" badge.
		/// The badge is tagged NewBadge and starts inactive.
		/// </summary>
		static T Item<T>(Transform carousel, string name, eCarouselItemID id, string title, CarouselItemPanel panel) where T : CarouselItem
		{
			T item = Scenes.Build.Object<T>(name, carousel);
			item.gameObject.AddComponent<CarouselItemUI>();
			item.itemID = id;
			item.title = title;
			item.panel = panel;
			Text newBadge = Scenes.Build.Text(name + "NewBadge", item.transform, "New");
			newBadge.tag = "NewBadge";
			newBadge.gameObject.SetActive(false);
			return item;
		}

		static void BuildMain(Transform main)
		{
			CarouselItemPanel folderPanel = Panel("FolderPanel", "OpenFolderButtonPushed");
			// Both folder items share one folder panel; only nextStageID decides which carousel
			// opening the folder leads to.
			Item<FolderCarouselItem>(main, "GamesFolder", eCarouselItemID.Games, "Games", folderPanel).nextStageID = eCarouselStageID.Games;

			// The news item and the Restore item get a null panel, so no panel is linked to them.
			NewsCarouselItem news = Item<NewsCarouselItem>(main, "News", eCarouselItemID.News, "News", null);
			NewsCard card = Scenes.Build.Object<NewsCard>("NewsCard", news.transform);
			card.titleLabel = Scenes.Build.Text("NewsTitleLabel", card.transform);
			card.dateLabel = Scenes.Build.Text("NewsDateLabel", card.transform);
			card.bodyLabel = Scenes.Build.Text("NewsBodyLabel", card.transform);

			CarouselItem playerItem = Item<CarouselItem>(main, "PlayerCard", eCarouselItemID.PlayerCard, "Player Card", Panel("PlayerCardPanel", "EditProfileButtonPushed"));
			PlayerCard(playerItem.transform);

			Item<FolderCarouselItem>(main, "AchievementsFolder", eCarouselItemID.Achievements, "Trophies", folderPanel).nextStageID = eCarouselStageID.Trophies;
			Item<CarouselItem>(main, "ProShop", eCarouselItemID.ProShop, "Pro Shop", Panel("ProShopPanel", "ProShopButtonPushed"));
			Item<CarouselItem>(main, "HowToPlay", eCarouselItemID.HowToPlay, "How To Play", Panel("HowToPlayPanel", "HowToPlayButtonPushed"));
			Item<EmailCarouselItem>(main, "HelpEmail", eCarouselItemID.HelpEmail, "Help", Panel("HelpEmailPanel", "ContactUsButtonPushed")).emailAddress = "help@telnolix.example";
			Item<WebLinkCarouselItem>(main, "WebSite", eCarouselItemID.UNKNOWN, "Web Site", Panel("WebLinkPanel", "WebLinkButtonPushed")).webLink = "http://www.telnolix.example";

			// The app-link panel is built by hand rather than through Panel. Its button targets
			// the panel itself instead of the controller, and its label sits under that button so
			// the panel can reach it through buttonLabel.
			AppLinkCarouselItemPanel appPanel = Scenes.Build.Object<AppLinkCarouselItemPanel>("AppLinkPanel", canvas);
			appPanel.defaultButton = Scenes.Build.Button("LaunchAppButton", appPanel.transform, appPanel, "LaunchAppButtonPushed");
			appPanel.buttonLabel = Scenes.Build.Text("LaunchAppButtonLabel", appPanel.defaultButton.transform);
			AppLinkCarouselItem esports = Item<AppLinkCarouselItem>(main, "eSportsApp", eCarouselItemID.StrikeESportsApp, "eSports", appPanel);
			esports.bundleID = BundleIDs.esports_bundleID;
			// The store link is the fixed store URL with the bundle ID appended, so both fields
			// follow BundleIDs.esports_bundleID.
			esports.appLink = "https://play.google.com/store/apps/details?id=" + BundleIDs.esports_bundleID;

			Item<CarouselItem>(main, "ImportGameCenter", eCarouselItemID.ImportGameCenter, "Import Game Center", Panel("ImportGameCenterPanel", "ImportGameCenterDataButtonPushed"));
			Item<CarouselItem>(main, "Restore", eCarouselItemID.Restore, "Restore", null);
		}

		static void PlayerCard(Transform parent)
		{
			PlayerCard card = Scenes.Build.Object<PlayerCard>("Card", parent);
			card.displayNameLabel = Scenes.Build.Text("DisplayNameLabel", card.transform);
			card.membershipNoLabel = Scenes.Build.Text("MembershipNoLabel", card.transform);
			card.joinDateLabel = Scenes.Build.Text("JoinDateLabel", card.transform);
			card.rankingName = Scenes.Build.Text("RankingName", card.transform);
			// The ranking stars are a one-element array holding a single star image.
			card.rankingStars = new[] { Scenes.Build.Object<Image>("RankingStar", card.transform) };
			card.ballIcon = Scenes.Build.Object<Image>("BallIcon", card.transform).gameObject.AddComponent<BallIcon>();
			card.ballIcon.nameLabel = Scenes.Build.Text("BallNameLabel", card.transform);
			card.statsUI = Scenes.Build.Object<OnlineStatsUI>("Stats", card.transform);
			card.statsUI.matchWinsLabel = Scenes.Build.Text("MatchWinsLabel", card.statsUI.transform);
			card.statsUI.matchLossesLabel = Scenes.Build.Text("MatchLossesLabel", card.statsUI.transform);
			card.statsUI.matchDrawsLabel = Scenes.Build.Text("MatchDrawsLabel", card.statsUI.transform);
			card.statsUI.matchesPlayedLabel = Scenes.Build.Text("MatchesPlayedLabel", card.statsUI.transform);
			card.statsUI.matchWinRateLabel = Scenes.Build.Text("MatchWinRateLabel", card.statsUI.transform);
			card.statsUI.bestGameScoreLabel = Scenes.Build.Text("BestGameScoreLabel", card.statsUI.transform);
			card.statsUI.bowlingAverageLabel = Scenes.Build.Text("BowlingAverageLabel", card.statsUI.transform);
			card.statsUI.forfeitsLabel = Scenes.Build.Text("ForfeitsLabel", card.statsUI.transform);
		}

		static void BuildTVDemo(Transform demo)
		{
			GameItem(demo, eCarouselItemID.MiniGameTaster, eTournament.MiniGame_Taster);

			// The TV pack item is made directly rather than through Item, so it gets no new badge
			// and no itemID or title. Its single tournament config is the classic ten-pin single
			// game.
			GetTVPackItem pack = Scenes.Build.Object<GetTVPackItem>("GetTVPack", demo);
			pack.gameObject.AddComponent<CarouselItemUI>();
			pack.singleTournamentConfig = eTournament.ClassicTenPin_Single.LoadConfig();
			pack.panel = Panel("GetTVPackPanel", "GetButtonPushed");

			ProShopItem shopItem = Scenes.Build.Object<ProShopItem>("TVGamesPack", demo);
			shopItem.gameObject.AddComponent<CarouselItemUI>();
			// The product ID is copied from the pack at build time, so it takes whatever value the
			// pack holds at that moment.
			shopItem.productID = pack.productID;
			shopItem.soldObject = Scenes.Build.Object("Sold", shopItem.transform);
			// A panel with no handlers, so it has no buttons and no default button.
			shopItem.soldPanel = Panel("SoldPanel");
			shopItem.purchaseItemPanel = Scenes.Build.Object<PurchaseCarouselItemPanel>("PurchasePanel", canvas);
			Button button = Scenes.Build.Object<Button>("PurchaseButton", shopItem.purchaseItemPanel.transform);
			shopItem.purchaseItemPanel.defaultButton = button.gameObject;
			shopItem.purchaseItemPanel.purchaseButton = button.gameObject.AddComponent<CarouselPurchaseButton>();
			shopItem.purchaseItemPanel.purchaseButton.priceLabel = Scenes.Build.Text("PriceLabel", button.transform);
			// The listener is added by hand because its target, the CarouselPurchaseButton, only
			// exists after the button is created. Build.Button needs its target before it makes
			// the button.
			button.onClick.AddPersistentListener(shopItem.purchaseItemPanel.purchaseButton, "PurchaseButtonPushed");
		}

		static void BuildGames(Transform games)
		{
			GameItem(games, eCarouselItemID.ClassicTenPinTaster, eTournament.ClassicTenPin_Taster);
			// Only some games pass a versus tournament. The others fall back to INVALID, and
			// whatever INVALID.LoadConfig returns is stored as their versus config.
			GameItem(games, eCarouselItemID.ClassicTenPinSingle, eTournament.ClassicTenPin_Single, eTournament.ClassicTenPin_Vs_HotSwap);
			GameItem(games, eCarouselItemID.ClassicTenPinSeries, eTournament.ClassicTenPin_Series);
			GameItem(games, eCarouselItemID.MiniGameTaster, eTournament.MiniGame_Taster);
			GameItem(games, eCarouselItemID.MiniGameSpares, eTournament.MiniGame_Spares);
			GameItem(games, eCarouselItemID.MiniGameSplits, eTournament.MiniGame_Splits);
			GameItem(games, eCarouselItemID.MiniGameKingPin, eTournament.MiniGame_KingPin);
			GameItem(games, eCarouselItemID.MiniGameMegaLane, eTournament.MiniGame_MegaLane);
			GameItem(games, eCarouselItemID.DuckPinBowling, eTournament.DuckPinBowling, eTournament.DuckPinBowling_Vs_HotSwap);
			GameItem(games, eCarouselItemID.RubberBandDuckPinBowling, eTournament.RubberBand_DuckPinBowling, eTournament.RubberBank_DuckPinBowling_Vs_HotSwap);
			GameItem(games, eCarouselItemID.CandlePinBowling, eTournament.CandlePinBowling, eTournament.CandlePinBowling_Vs_HotSwap);
			GameItem(games, eCarouselItemID.OnlineVersus, eTournament.ClassicTenPin_Vs_Online);
		}

		/// <summary>
		/// Both panels are shared by every game item, in the TV demo and in the games carousel
		/// alike; GamePanels sets them.
		/// </summary>
		static CarouselItemPanel gameSelectPanel;
		static GameCarouselItemPanel gameLevelsPanel;

		static void GamePanels(CarouselNavController nav)
		{
			gameSelectPanel = Panel("GameSelectPanel", "SelectGameButtonPushed");
			gameLevelsPanel = Scenes.Build.Object<GameCarouselItemPanel>("GameLevelsPanel", canvas);
			gameLevelsPanel.navController = nav;
			// A single game button, with its title, best score, padlock and medal, is kept on the
			// levels panel as gameButtonTemplate.
			CarouselGameButton button = Scenes.Build.Object<Button>("GameButton", gameLevelsPanel.transform).gameObject.AddComponent<CarouselGameButton>();
			button.titleText = Scenes.Build.Text("GameButtonTitle", button.transform);
			button.bestScoreText = Scenes.Build.Text("GameButtonBestScore", button.transform);
			button.padlockImage = Scenes.Build.Object<Image>("Padlock", button.transform);
			button.medalImage = Scenes.Build.Object<Image>("Medal", button.transform);
			gameLevelsPanel.gameButtonTemplate = button;
		}

		static void GameItem(Transform carousel, eCarouselItemID id, eTournament single, eTournament versus = eTournament.INVALID)
		{
			// A game item's object is named from its item id. The Games and TVDemo carousels each
			// call this with MiniGameTaster, so each holds an item of that name.
			GameCarouselItem item = Scenes.Build.Object<GameCarouselItem>(id.ToString(), carousel);
			item.gameObject.AddComponent<CarouselItemUI>();
			item.itemID = id;
			item.singleTournamentConfig = single.LoadConfig();
			item.versusTournamentConfig = versus.LoadConfig();
			item.selectPanel = gameSelectPanel;
			item.primaryPanel = gameLevelsPanel;
		}

		/// <summary>The item that a carousel builder copies once per location or trophy, with its lockable icon.</summary>
		static T Template<T>(Carousel carousel, string name) where T : MonoBehaviour
		{
			GameObject template = Scenes.Build.Object(name, carousel.transform);
			template.AddComponent<CarouselItemUI>();
			T item = template.AddComponent<T>();
			template.AddComponent<IconLockConfigurator>();
			return item;
		}

		static void BuildLocations(Carousel carousel)
		{
			LocationCarouselItem item = Template<LocationCarouselItem>(carousel, "LocationTemplate");
			item.iconRootObject = Scenes.Build.Object("Icon", item.transform);
			item.locationObject = Scenes.Build.Object("Model", item.iconRootObject.transform);
			item.lockedStarsObject = Scenes.Build.Object("LockedStars", item.transform);
			// The locked stars carry a RankStarNumber whose numberObject is a child of the stars.
			item.lockedStarsObject.AddComponent<RankStarNumber>().numberObject = Scenes.Build.Object("Number", item.lockedStarsObject.transform);
			item.panel = Panel("LocationPanel", "SelectLocationButtonPushed");
			// The locked panel has no handlers and therefore no buttons.
			item.lockedPanel = Panel("LocationLockedPanel");
			carousel.gameObject.AddComponent<LocationCarouselBuilder>().templateObject = item.gameObject;
		}

		static void BuildBalls(Carousel carousel)
		{
			// The ball carousel gets its own new-ball counter. One BallPanel is shared by every
			// ball item.
			carousel.gameObject.AddComponent<NewBallIDCounter>();
			CarouselItemPanel panel = Panel("BallPanel", "SelectBallButtonPushed");
			foreach (eBallID ballID in Enum.GetValues(typeof(eBallID)))
			{
				BallConfig config = ballID.LoadConfig();
				// Balls whose config loads as null are skipped, so only balls with a config get an
				// item. Each item is named after its eBallID, takes its title from the config and
				// has the UNKNOWN item id.
				if (config == null)
					continue;
				BallCarouselItem item = Item<BallCarouselItem>(carousel.transform, ballID.ToString(), eCarouselItemID.UNKNOWN, config.title, panel);
				item.ballConfig = config;
			}
		}

		static void BuildTrophies(Carousel carousel)
		{
			TrophyCarouselItem item = Template<TrophyCarouselItem>(carousel, "TrophyTemplate");
			item.iconRootObject = Scenes.Build.Object("Icon", item.transform);
			item.lockedPanel = Panel("TrophyLockedPanel");
			// Both trophy panels are made without handlers, so neither holds a button.
			item.tournamentStatsPanel = Panel("TrophyStatsPanel");
			carousel.gameObject.AddComponent<TrophyCarouselBuilder>().templateObject = item.gameObject;
		}
	}
}
