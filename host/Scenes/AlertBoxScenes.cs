// Stand-ins for the UIObject_*AlertBox scenes: one root holding the alert box script, its background, contents,
// labels and buttons. A button calls ButtonPushed with its index, as the prefab's buttons do: 0 is the cancel
// button, 1 the action button.
using Strike;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class AlertBoxScenes
	{
		public static void BuildPrivacyPolicy()
		{
			GameObject root = Build.Canvas("PrivacyPolicyAlertBox");
			StandardAlertBox box = root.AddComponent<StandardAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.bodyLabel = Build.Text("BodyLabel", box.contents.transform);
			box.cancelButton = Build.Button("OKButton", box.contents.transform, box, "ButtonPushed", "OK", 0);
			box.defaultButton = box.cancelButton;
		}

		/// <summary>UIObject_StandardAlertBox: title, body, cancel and action buttons (StandardAlertBox.ShowNormal).</summary>
		public static void BuildStandard()
		{
			Standard("StandardAlertBox", "Alert", true, false);
		}

		/// <summary>UIObject_WarningAlertBox: a standard box with the warning label that ShowWarning and ShowError
		/// set to "Warning" or "Error".</summary>
		public static void BuildWarning()
		{
			Standard("WarningAlertBox", "Warning", true, true);
		}

		/// <summary>UIObject_SimpleAlertBox: a title and the buttons, no body (ShowSimple).</summary>
		public static void BuildSimple()
		{
			Standard("SimpleAlertBox", "Simple", false, false);
		}

		/// <summary>UIObject_SaveAlertBox: title, body, cancel and action buttons (ShowSave).</summary>
		public static void BuildSave()
		{
			Standard("SaveAlertBox", "Save", true, false);
		}

		/// <summary>UIObject_ResumeAutoSaveAlertBox: ShowResumeAutoSavedGame never configures it, so the box carries
		/// its own texts: index 0 starts a new game, index 1 resumes the saved one.</summary>
		public static void BuildResumeAutoSave()
		{
			GameObject root = Build.Canvas("ResumeAutoSaveAlertBox");
			StandardAlertBox box = root.AddComponent<StandardAlertBox>();
			Frame(box, root);
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform, "Resume Game?");
			box.bodyLabel = Build.Text("BodyLabel", box.contents.transform, "Would you like to resume your saved game?");
			box.cancelButton = Build.Button("NewGameButton", box.contents.transform, box, "ButtonPushed", "New Game", 0);
			box.cancelButtonLabel = Label(box.cancelButton);
			box.actionButton = Build.Button("ResumeSavedGameButton", box.contents.transform, box, "ButtonPushed", "Resume", 1);
			box.actionButtonLabel = Label(box.actionButton);
			box.defaultButton = box.actionButton;
		}

		/// <summary>UIObject_AchievementsAlertBox: the CardAlertBox holding the achievements card, with one icon (and
		/// its animator) for every achievement that the card lists; the mini-game tiers share a medal slot.</summary>
		public static void BuildAchievements()
		{
			GameObject root = Build.Canvas("AchievementsAlertBox");
			CardAlertBox box = root.AddComponent<CardAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform, "Achievements");

			AchievementsCard card = Build.Object<AchievementsCard>("AchievementsCard", box.contents.transform);
			card.totalLabel = Build.Text("TotalLabel", card.transform);
			foreach (eAchievement achievement in System.Enum.GetValues(typeof(eAchievement)))
			{
				if (achievement == eAchievement.UNDEFINED || achievement == eAchievement.RatedTheGame || IsMedal(achievement))
					continue;
				Icon<AchievementIcon>(card.transform, achievement);
			}
			Medals(card.transform, eAchievement.SparesEasy);
			Medals(card.transform, eAchievement.KingPinEasy);
			Medals(card.transform, eAchievement.SplitsEasy);

			box.doneButton = Build.Button("AchievementsDoneButton", box.contents.transform, box, "ButtonPushed", "Done").GetComponent<Button>();
		}

		/// <summary>UIObject_IconAlertBox: title, body, the dismiss button, and the camera that looks at the model put
		/// under the icon root (a trophy or a location).</summary>
		public static void BuildIcon()
		{
			GameObject root = Build.Canvas("IconAlertBox");
			IconAlertBox box = root.AddComponent<IconAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform);
			box.bodyLabel = Build.Text("BodyLabel", box.contents.transform);
			box.dismissButton = Build.Button("IconDismissButton", box.contents.transform, box, "DismissButtonPushed", "OK");
			box.dismissButtonLabel = Label(box.dismissButton);

			box.iconRootObject = Build.Object("IconRoot", root.transform);
			Camera camera = Build.Object<Camera>("IconCamera", root.transform);
			box.iconCamera = camera.gameObject.AddComponent<TargetObjectCamera>();
		}

		/// <summary>UIObject_RankingAlertBox: title, rank name, a star (with its animator) for each star of the top
		/// rank, and the OK button.</summary>
		public static void BuildRanking()
		{
			GameObject root = Build.Canvas("RankingAlertBox");
			RankingAlertBox box = root.AddComponent<RankingAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform);
			box.bodyLabel = Build.Text("BodyLabel", box.contents.transform);
			int stars = eRank.Legend.TotalStars();
			box.rankingStars = new Image[stars];
			for (int index = 0; index < stars; index++)
			{
				box.rankingStars[index] = Build.Object<Image>("RankingStar" + (index + 1), box.contents.transform);
				box.rankingStars[index].gameObject.AddComponent<Animator>();
			}
			box.button = Build.Button("RankingOKButton", box.contents.transform, box, "ButtonPushed", "OK");
			box.buttonLabel = Label(box.button);
		}

		/// <summary>UIObject_BallRewardOfferAlertBox: the offer of more balls when a mini-game runs out (ShowBallOffer):
		/// the amount, the last-chance note, and the buttons; index 1 accepts the offer (its yes button), index 0
		/// declines it.</summary>
		public static void BuildBallRewardOffer()
		{
			GameObject root = Build.Canvas("BallRewardOfferAlertBox");
			RewardOfferAlertBox box = root.AddComponent<RewardOfferAlertBox>();
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform, "Out of Balls!");
			box.amountText = Build.Text("AmountText", box.contents.transform);
			box.lastChanceText = Build.Text("LastChanceText", box.contents.transform, "Last chance!");
			Build.Button("RewardOfferDeclineButton", box.contents.transform, box, "ButtonPushed", "No Thanks", 0);
			box.yesButton = Build.Button("RewardOfferAcceptButton", box.contents.transform, box, "ButtonPushed", "Get Balls", 1).GetComponent<Button>();
		}

		static StandardAlertBox Standard(string rootName, string buttonPrefix, bool body, bool warning)
		{
			GameObject root = Build.Canvas(rootName);
			StandardAlertBox box = root.AddComponent<StandardAlertBox>();
			Frame(box, root);
			if (warning)
				box.warningLabel = Build.Text("WarningLabel", box.contents.transform, "Warning");
			box.titleLabel = Build.Text("TitleLabel", box.contents.transform);
			if (body)
				box.bodyLabel = Build.Text("BodyLabel", box.contents.transform);
			box.cancelButton = Build.Button(buttonPrefix + "CancelButton", box.contents.transform, box, "ButtonPushed", "Cancel", 0);
			box.cancelButtonLabel = Label(box.cancelButton);
			box.actionButton = Build.Button(buttonPrefix + "ActionButton", box.contents.transform, box, "ButtonPushed", "OK", 1);
			box.actionButtonLabel = Label(box.actionButton);
			box.defaultButton = box.actionButton;
			return box;
		}

		static void Frame(StandardAlertBox box, GameObject root)
		{
			box.background = Build.AlertBoxBackground(root);
			box.contents = Build.Object("Contents", root.transform);
		}

		static Text Label(GameObject button)
		{
			return button.GetComponentInChildren<Text>(true);
		}

		static bool IsMedal(eAchievement achievement)
		{
			return achievement >= eAchievement.SparesEasy && achievement <= eAchievement.SplitsExpert;
		}

		static T Icon<T>(Transform card, eAchievement achievement) where T : AchievementIcon
		{
			T icon = Build.Object<Image>("Achievement" + achievement, card).gameObject.AddComponent<T>();
			icon.gameObject.AddComponent<Animator>();
			icon.achievement = achievement;
			return icon;
		}

		/// <summary>The four tiers (Easy to Expert) of a mini-game medal, each knowing its siblings; Easy first.</summary>
		static void Medals(Transform card, eAchievement easy)
		{
			AchievementMedalIcon[] medals = new AchievementMedalIcon[4];
			for (int level = 0; level < medals.Length; level++)
				medals[level] = Icon<AchievementMedalIcon>(card, easy + level);
			foreach (AchievementMedalIcon medal in medals)
				medal.siblingMedalIcons = medals;
		}
	}
}
