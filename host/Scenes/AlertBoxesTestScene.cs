// Stand-ins for the AlertBoxes_Test scene and for the UIObject_* alert boxes that it opens and no other builder makes:
// rate the game, busy, news flash, Game Center import, online match-up, PlayFab connection and rematch. Each alert box
// is one root holding its script, its background (with the CanvasGroup the animator fades), its contents, and the
// labels, views and buttons that the script reads; its buttons call the script's handlers. The test scene holds the
// test script with its feed checker (the news feed comes from the STRIKE_NEWS_FEED setting, a URL or a file; by default
// the news.rss beside the host), the prompt-date label, and one button per public method, named after the method with
// "Button" added. The boxes the scene also opens (standard, warning, simple, save, resume, achievements, ball reward
// offer) are built in AlertBoxScenes.
using System;
using System.IO;
using QUAVITO.Feeds;
using Strike;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class AlertBoxesTestScene
	{
		/// <summary>The methods of AlertBoxes_Test that its buttons call (DismissBusyAlertox and OnFeedUpdated take
		/// arguments, which no button can pass); each button is named after its method with "Button" added.</summary>
		public static readonly string[] Methods =
		{
			"CheckToRateTheGame",
			"RateTheGameButtonPushed",
			"WarningAlertBoxButtonPushed",
			"StandardAlertBoxButtonPushed",
			"SimpleAlertBoxButtonPushed",
			"ImportGameCenterData",
			"BusyAlertBox",
			"NewsAlertBox",
			"BallRewardOffer",
			"OnlineMatchUp",
			"PlayFabConnection",
			"Rematch",
			"AutoResume",
			"Save",
			"Achievements",
		};

		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder("AlertBoxes_Test", Build);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_RateGameAlertBox.GetStringValue(), BuildRateGame);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_BusyAlertBox.GetStringValue(), BuildBusy);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_NewsAlertBox.GetStringValue(), BuildNews);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_GameCenterAlertBox.GetStringValue(), BuildGameCenter);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_OnlineMatchUpAlertBox.GetStringValue(), BuildOnlineMatchUp);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_PlayFabConnecitonAlertBox.GetStringValue(), BuildPlayFabConnection);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_RematchAlertBox.GetStringValue(), BuildRematch);
		}

		/// <summary>AlertBoxes_Test: the event system, the editor test profile (the main profile when none is set), the
		/// test object with its feed checker (the test script comes first, so its Start hides the news button before
		/// the checker's Start reads the feed and reports it), the label of the next rating prompt date and the buttons.
		/// The start button is the first one; the news button is the one that calls NewsAlertBox.</summary>
		public static void Build()
		{
			Scenes.Build.EventSystem();
			Scenes.Build.Object<ProfilePlaceholder>("ProfilePlaceholder");
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;

			GameObject testObject = Scenes.Build.Object("AlertBoxes_Test");
			AlertBoxes_Test test = testObject.AddComponent<AlertBoxes_Test>();
			testObject.AddComponent<QUAVITOFeedChecker>().feedURL = Environment.GetEnvironmentVariable("STRIKE_NEWS_FEED") ?? Path.Combine(AppContext.BaseDirectory, "news.rss");

			test.ratePromptDateLabel = Scenes.Build.Text("RatePromptDateLabel", canvas);
			foreach (string method in Methods)
			{
				Button button = Scenes.Build.Button(method + "Button", canvas, test, method, method).GetComponent<Button>();
				if (test.startButton == null)
					test.startButton = button;
				if (method == "NewsAlertBox")
					test.newsButton = button;
			}
		}

		/// <summary>UIObject_RateGameAlertBox: the box carries its own text; "Rate It" and "Maybe Later" are its two
		/// buttons.</summary>
		public static void BuildRateGame()
		{
			GameObject root = Scenes.Build.Canvas("RateGameAlertBox");
			RateTheGameAlertBox box = root.AddComponent<RateTheGameAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			Scenes.Build.Text("TitleLabel", box.contents.transform, "Enjoying Strike?");
			Scenes.Build.Text("BodyLabel", box.contents.transform, "Please take a moment to rate the game.");
			box.rateItButton = Scenes.Build.Button("RateItButton", box.contents.transform, box, "RateItButtonPushed", "Rate It").GetComponent<Button>();
			box.maybeLaterButton = Scenes.Build.Button("MaybeLaterButton", box.contents.transform, box, "MaybeLaterButtonPushed", "Maybe Later").GetComponent<Button>();
		}

		/// <summary>UIObject_BusyAlertBox: a standard box with only a title (ShowBusy configures no body and no
		/// buttons; its caller dismisses it).</summary>
		public static void BuildBusy()
		{
			GameObject root = Scenes.Build.Canvas("BusyAlertBox");
			StandardAlertBox box = root.AddComponent<StandardAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			box.titleLabel = Scenes.Build.Text("BusyTitleLabel", box.contents.transform);
		}

		/// <summary>UIObject_NewsAlertBox: the CardAlertBox holding a news card (title, date, body) and the done
		/// button.</summary>
		public static void BuildNews()
		{
			GameObject root = Scenes.Build.Canvas("NewsAlertBox");
			CardAlertBox box = root.AddComponent<CardAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			box.titleLabel = Scenes.Build.Text("TitleLabel", box.contents.transform, "News Flash");

			NewsCard card = Scenes.Build.Object<NewsCard>("NewsFlashCard", box.contents.transform);
			card.titleLabel = Scenes.Build.Text("NewsFlashTitleLabel", card.transform);
			card.dateLabel = Scenes.Build.Text("NewsFlashDateLabel", card.transform);
			card.bodyLabel = Scenes.Build.Text("NewsFlashBodyLabel", card.transform);

			box.doneButton = Scenes.Build.Button("NewsFlashDoneButton", box.contents.transform, box, "ButtonPushed", "Done").GetComponent<Button>();
		}

		/// <summary>UIObject_GameCenterAlertBox: the offer to import Game Center data, the authenticating and
		/// importing views that its Awake hides, and the import and cancel buttons.</summary>
		public static void BuildGameCenter()
		{
			GameObject root = Scenes.Build.Canvas("GameCenterAlertBox");
			GameCenterAlertBox box = root.AddComponent<GameCenterAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			Scenes.Build.Text("TitleLabel", box.contents.transform, "Import Game Center Data?");
			box.authenticatingView = Scenes.Build.Object("AuthenticatingView", box.contents.transform);
			Scenes.Build.Text("AuthenticatingLabel", box.authenticatingView.transform, "Signing in to Game Center...");
			box.importingView = Scenes.Build.Object("ImportingView", box.contents.transform);
			Scenes.Build.Text("ImportingLabel", box.importingView.transform, "Importing...");
			box.importButton = Scenes.Build.Button("GameCenterImportButton", box.contents.transform, box, "ImportButtonPushed", "Import").GetComponent<Button>();
			box.cancelButton = Scenes.Build.Button("GameCenterCancelButton", box.contents.transform, box, "CancelButtonPushed", "Cancel").GetComponent<Button>();
		}

		/// <summary>UIObject_OnlineMatchUpAlertBox: the status line and the cancel button.</summary>
		public static void BuildOnlineMatchUp()
		{
			GameObject root = Scenes.Build.Canvas("OnlineMatchUpAlertBox");
			OnlineMatchUpAlertBox box = root.AddComponent<OnlineMatchUpAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			box.statusText = Scenes.Build.Text("MatchUpStatusText", box.contents.transform);
			box.cancelButton = Scenes.Build.Button("MatchUpCancelButton", box.contents.transform, box, "CancelButtonPushed", "Cancel").GetComponent<Button>();
		}

		/// <summary>UIObject_PlayFabConnectionAlertBox: the login view shown while a login runs, and the retry and
		/// cancel buttons offered when it fails.</summary>
		public static void BuildPlayFabConnection()
		{
			GameObject root = Scenes.Build.Canvas("PlayFabConnectionAlertBox");
			PlayFabConnectionAlertBox box = root.AddComponent<PlayFabConnectionAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			Scenes.Build.Text("TitleLabel", box.contents.transform, "Failed to connect to the game server");
			box.loginView = Scenes.Build.Object("LoginView", box.contents.transform);
			Scenes.Build.Text("LoginLabel", box.loginView.transform, "Connecting...");
			box.retryButton = Scenes.Build.Button("PlayFabRetryButton", box.contents.transform, box, "RetryButtonPushed", "Retry").GetComponent<Button>();
			box.cancelButton = Scenes.Build.Button("PlayFabCancelButton", box.contents.transform, box, "CancelButtonPushed", "Cancel").GetComponent<Button>();
		}

		/// <summary>UIObject_RematchAlertBox: a slot for each of the two players of an online match (ball icon, name,
		/// the pin shown while waiting and the tick shown once agreed) and the cancel button.</summary>
		public static void BuildRematch()
		{
			const int players = 2;
			GameObject root = Scenes.Build.Canvas("RematchAlertBox");
			RematchAlertBox box = root.AddComponent<RematchAlertBox>();
			box.background = Scenes.Build.AlertBoxBackground(root);
			box.contents = Scenes.Build.Object("Contents", root.transform);
			Scenes.Build.Text("TitleLabel", box.contents.transform, "Waiting for Rematch...");
			box.ballIcons = new BallIcon[players];
			box.nameLabels = new Text[players];
			box.ticks = new GameObject[players];
			box.pins = new GameObject[players];
			for (int index = 0; index < players; index++)
			{
				Transform slot = Scenes.Build.Object("RematchPlayer" + (index + 1), box.contents.transform).transform;
				box.ballIcons[index] = Scenes.Build.Object<Image>("RematchBallIcon" + (index + 1), slot).gameObject.AddComponent<BallIcon>();
				box.nameLabels[index] = Scenes.Build.Text("RematchNameLabel" + (index + 1), slot);
				box.pins[index] = Scenes.Build.Object<Image>("RematchPin" + (index + 1), slot).gameObject;
				box.ticks[index] = Scenes.Build.Object<Image>("RematchTick" + (index + 1), slot).gameObject;
			}
			box.cancelButton = Scenes.Build.Button("RematchCancelButton", box.contents.transform, box, "CancelButtonPushed", "Cancel").GetComponent<Button>();
		}
	}
}
