// Stand-ins for the UIObject_* scenes of a match (loaded additively by the camera director and the game controller
// through AuxObjectLoader, which keeps only the first root object): the intro, game, pause and results UIs, the MC,
// the action replay UI, the alert boxes of AlertBoxScenes, and the TournamentTrophy scene. Each root holds its
// controller script with the labels, images and buttons that the script reads; a button calls the method that it
// presses. The pause and results roots carry the UIInputHandler that selects them for controller input when shown.
// The copies a script makes (scorecard marks, pin icons) come from templates kept under an inactive "Prefabs" holder
// inside the root, so that they travel with it. Art is blank. RegisterMiniGames adds the intros, game
// UIs and results of the mini-games and Mega Lane, the ball reward offer, and the game's Scorecards_Test, ResultsUI_Test
// and AchievementsCard_Test scenes.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class GameUIScenes
	{
		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder("UIObject_Intro", BuildSinglePlayerIntro);
			SceneManager.RegisterSceneBuilder("UIObject_Intro_Versus", BuildVersusIntro);

			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_Classic", () => BuildClassicGameUI("GameUI_Classic", 1, typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_Classic_VS", () => BuildClassicGameUI("GameUI_Classic_VS", 2, typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_Classic_VS34", () => BuildClassicGameUI("GameUI_Classic_VS34", 4, typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_TenPinTaster", () => BuildClassicGameUI("GameUI_TenPinTaster", 1, typeof(ClassicTasterScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_DuckPin", () => BuildClassicGameUI("GameUI_DuckPin", 1, typeof(DuckPinScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_DuckPin_VS", () => BuildClassicGameUI("GameUI_DuckPin_VS", 2, typeof(DuckPinScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_DuckPin_VS34", () => BuildClassicGameUI("GameUI_DuckPin_VS34", 4, typeof(DuckPinScorecard)));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_Series", BuildSeriesGameUI);

			SceneManager.RegisterSceneBuilder("UIObject_Pause", BuildPause);
			SceneManager.RegisterSceneBuilder("UIObject_Pause_Series", BuildSeriesPause);

			SceneManager.RegisterSceneBuilder("UIObject_Results_Classic", () => BuildSinglePlayerResults("Results_Classic", typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_TenPinTaster", () => BuildSinglePlayerResults("Results_TenPinTaster", typeof(ClassicTasterScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_DuckPin", () => BuildSinglePlayerResults("Results_DuckPin", typeof(DuckPinScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_Series", BuildSeriesResults);
			SceneManager.RegisterSceneBuilder("UIObject_Results_Classic_VS", () => BuildMultiPlayerResults("Results_Classic_VS", 2, typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_Classic_VS34", () => BuildMultiPlayerResults("Results_Classic_VS34", 4, typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_DuckPin_VS", () => BuildMultiPlayerResults("Results_DuckPin_VS", 2, typeof(DuckPinScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_Results_DuckPin_VS34", () => BuildMultiPlayerResults("Results_DuckPin_VS34", 4, typeof(DuckPinScorecard)));

			SceneManager.RegisterSceneBuilder("UIObject_ReplayUI", BuildReplayUI);
			SceneManager.RegisterSceneBuilder("UIObject_MC", BuildMC);

			SceneManager.RegisterSceneBuilder("UIObject_StandardAlertBox", AlertBoxScenes.BuildStandard);
			SceneManager.RegisterSceneBuilder("UIObject_WarningAlertBox", AlertBoxScenes.BuildWarning);
			SceneManager.RegisterSceneBuilder("UIObject_SimpleAlertBox", AlertBoxScenes.BuildSimple);
			SceneManager.RegisterSceneBuilder("UIObject_SaveAlertBox", AlertBoxScenes.BuildSave);
			SceneManager.RegisterSceneBuilder("UIObject_ResumeAutoSaveAlertBox", AlertBoxScenes.BuildResumeAutoSave);
			SceneManager.RegisterSceneBuilder("UIObject_AchievementsAlertBox", AlertBoxScenes.BuildAchievements);
			SceneManager.RegisterSceneBuilder("UIObject_IconAlertBox", AlertBoxScenes.BuildIcon);
			SceneManager.RegisterSceneBuilder("UIObject_RankingAlertBox", AlertBoxScenes.BuildRanking);

			SceneManager.RegisterSceneBuilder("TournamentTrophy", BuildTournamentTrophy);
		}

		/// <summary>The mini-game scenes: the intros, game UIs and results of the mini-games and Mega Lane, the ball
		/// reward offer, and the game's own test scenes for the scorecards, the results UIs and the achievements
		/// card.</summary>
		public static void RegisterMiniGames()
		{
			SceneManager.RegisterSceneBuilder("UIObject_Intro_MiniGame", () => BuildMiniGameIntro("Intro_MiniGame", "Clear the pins of each frame before your balls run out."));
			SceneManager.RegisterSceneBuilder("UIObject_Intro_MiniGame_KingPin", () => BuildMiniGameIntro("Intro_MiniGame_KingPin", "Knock down every glass pin without toppling a king pin."));

			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_MiniGame", () => BuildMiniGameUI("GameUI_MiniGame", false));
			SceneManager.RegisterSceneBuilder("Mobile_UIObject_GameUI_MegaLane", () => BuildMiniGameUI("GameUI_MegaLane", true));

			SceneManager.RegisterSceneBuilder("UIObject_Results_MiniGame", () => BuildMiniGameResults("Results_MiniGame", new[] { 0 }, false, true));
			SceneManager.RegisterSceneBuilder("UIObject_Results_MiniGame_Expert", () => BuildMiniGameResults("Results_MiniGame_Expert", new[] { 1, 11, 21 }, false, false));
			SceneManager.RegisterSceneBuilder("UIObject_Results_MegaLane", () => BuildMiniGameResults("Results_MegaLane", new[] { 0 }, true, false));

			SceneManager.RegisterSceneBuilder("UIObject_BallRewardOfferAlertBox", AlertBoxScenes.BuildBallRewardOffer);

			SceneManager.RegisterSceneBuilder("Scorecards_Test", BuildScorecardsTest);
			SceneManager.RegisterSceneBuilder("ResultsUI_Test", BuildResultsUITest);
			SceneManager.RegisterSceneBuilder("AchievementsCard_Test", AchievementsCardTestScene.Build);
		}

		// Intro

		static void BuildSinglePlayerIntro()
		{
			SinglePlayerIntro("Intro");
		}

		static SinglePlayerIntroUIController SinglePlayerIntro(string name)
		{
			GameObject root = Build.Canvas(name);
			SinglePlayerIntroUIController intro = root.AddComponent<SinglePlayerIntroUIController>();
			intro.titleLabel = Build.Text("TitleLabel", root.transform);
			intro.playerNameLabel = Build.Text("PlayerNameLabel", root.transform);
			intro.bestScoreTitleLabel = Build.Text("BestScoreTitleLabel", root.transform, "Best Score");
			intro.bestScoreDescLabel = Build.Text("BestScoreDescLabel", root.transform);
			intro.medalImage = Build.Object<Image>("MedalImage", root.transform);
			return intro;
		}

		static void BuildVersusIntro()
		{
			GameObject root = Build.Canvas("Intro_Versus");
			IntroUIController intro = root.AddComponent<IntroUIController>();
			intro.titleLabel = Build.Text("TitleLabel", root.transform);
		}

		// Game UI

		static void BuildClassicGameUI(string name, int players, Type scorecardType)
		{
			BuildClassicGameUI<ClassicTenPinGameUIController>(name, players, scorecardType);
		}

		/// <summary>The ten-pin game UI with a controller of the given kind (the eSports game UIs use the Skillz one,
		/// which reads more labels); returns the controller.</summary>
		internal static T BuildClassicGameUI<T>(string name, int players, Type scorecardType) where T : ClassicTenPinGameUIController
		{
			GameObject root = Build.Canvas(name);
			T ui = root.AddComponent<T>();
			Templates templates = new Templates(root.transform);
			PauseButton(ui, root.transform);

			ui.nameLabels = new Text[players];
			ui.scorecards = new BaseScorecard[players];
			for (int index = 0; index < players; index++)
			{
				string player = players > 1 ? (index + 1).ToString() : "";
				ui.nameLabels[index] = Build.Text("NameLabel" + player, root.transform);
				ui.scorecards[index] = templates.Scorecard("Scorecard" + player, root.transform, scorecardType);
			}
			ui.pinLayoutIndicator = templates.PinLayoutIndicator(root.transform);
			CameraModeButton(root.transform);
			return ui;
		}

		static void BuildSeriesGameUI()
		{
			GameObject root = Build.Canvas("GameUI_Series");
			SeriesGameUIController ui = root.AddComponent<SeriesGameUIController>();
			Templates templates = new Templates(root.transform);
			PauseButton(ui, root.transform);

			ui.nameLabel = Build.Text("NameLabel", root.transform);
			ui.ballIcon = Build.Object<Image>("BallIcon", root.transform).gameObject.AddComponent<BallIcon>();
			ui.ballIcon.nameLabel = Build.Text("BallNameLabel", root.transform);
			ui.scorecards = Scorecards(templates, "GameScorecard", 3, root.transform, typeof(ClassicScorecard));
			ui.pinLayoutIndicator = templates.PinLayoutIndicator(root.transform);
			CameraModeButton(root.transform);
		}

		/// <summary>The pause button, which is also the menu button that a TV remote presses.</summary>
		static void PauseButton(GameUIController ui, Transform parent)
		{
			ui.pauseButton = Build.Button("PauseButton", parent, ui, "PauseButtonPushed", "Pause");
			ui.menuButton = ui.pauseButton;
		}

		/// <summary>The point-of-view button below the scorecard: one of its two buttons shows the first-person camera's
		/// current mode, and either switches to the other mode.</summary>
		static void CameraModeButton(Transform parent)
		{
			GameObject holder = Build.Object<Button>("POVButtons", parent).gameObject;
			CameraModeButton mode = holder.AddComponent<CameraModeButton>();
			mode.normalButton = Build.Button("NormalViewButton", holder.transform, mode, "ButtonPushed", "Normal View");
			mode.followButton = Build.Button("FollowViewButton", holder.transform, mode, "ButtonPushed", "Follow View");
		}

		// Pause

		static void BuildPause()
		{
			GameObject root = Build.Canvas("Pause");
			PauseUIController pause = root.AddComponent<PauseUIController>();
			PauseButtons(pause, root);
		}

		static void BuildSeriesPause()
		{
			GameObject root = Build.Canvas("Pause_Series");
			SeriesPauseUIController pause = root.AddComponent<SeriesPauseUIController>();
			Templates templates = new Templates(root.transform);
			PauseButtons(pause, root);

			pause.scorecards = Scorecards(templates, "GameScorecard", 3, root.transform, typeof(ClassicScorecard));
			pause.gameScoreLabels = GameScoreLabels(3, root.transform);
			pause.seriesScoreObject = Build.Object("SeriesScore", root.transform);
			pause.seriesScoreDescLabel = Build.Text("SeriesScoreDescLabel", pause.seriesScoreObject.transform);
		}

		internal static void PauseButtons(PauseUIController pause, GameObject root)
		{
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			pause.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			pause.resumeButton = Build.Button("ResumeButton", root.transform, pause, "ResumeButtonPushed", "Resume");
			pause.restartButton = Build.Button("RestartButton", root.transform, exit, "RestartGameButtonPushed", "Restart");
			pause.saveExitButton = Build.Button("SaveExitButton", root.transform, exit, "ExitGameButtonPushed", "Save & Exit");
			pause.exitButton = Build.Button("ExitButton", root.transform, exit, "ExitGameButtonPushed", "Exit");
			pause.onlineExitMsg = Build.Text("OnlineExitMsg", root.transform, "An online match can only be left before frame 6.");
		}

		// Results

		static void BuildSinglePlayerResults(string name, Type scorecardType)
		{
			GameObject root = Build.Canvas(name);
			SinglePlayerResultsUIController results = root.AddComponent<SinglePlayerResultsUIController>();
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			Templates templates = new Templates(root.transform);

			results.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			results.playerNameLabel = Build.Text("PlayerNameLabel", root.transform);
			results.scoreCards = new[] { templates.Scorecard("Scorecard", root.transform, scorecardType) };
			results.scoreTitleLabel = Build.Text("ScoreTitleLabel", root.transform, "Score");
			results.recordLabel = Build.Text("RecordLabel", root.transform, "New Record!");
			results.scoreDescLabel = Build.Text("ScoreDescLabel", root.transform);
			results.bestScoreTitleLabel = Build.Text("BestScoreTitleLabel", root.transform, "Best Score");
			results.bestScoreDescLabel = Build.Text("BestScoreDescLabel", root.transform);

			results.playAgainButton = Build.Button("PlayAgainButton", root.transform, exit, "PlayAgainButtonPushed", "Play Again").GetComponent<Button>();
			LevelButtons(results, exit);
			Build.Button("FinishButton", root.transform, exit, "FinishGameButtonPushed", "Finish");
			results.defaultButton = results.playAgainButton.gameObject;
		}

		/// <summary>The "New Level Unlocked!" label and the next levels' buttons, hidden as the prefab has them until the
		/// results script shows the level just unlocked.</summary>
		static void LevelButtons(SinglePlayerResultsUIController results, ExitGameOptions exit)
		{
			results.newLevelUnlockedLabel = Build.Text("NewLevelUnlockedLabel", results.transform, "New Level Unlocked!");
			results.mediumLevelButton = Build.Button("MediumLevelButton", results.transform, exit, "NextLevelButtonPushed", "Play Medium").GetComponent<Button>();
			results.hardLevelButton = Build.Button("HardLevelButton", results.transform, exit, "NextLevelButtonPushed", "Play Hard").GetComponent<Button>();
			results.expertLevelButton = Build.Button("ExpertLevelButton", results.transform, exit, "NextLevelButtonPushed", "Play Expert").GetComponent<Button>();
			foreach (Component hidden in new Component[] { results.newLevelUnlockedLabel, results.mediumLevelButton, results.hardLevelButton, results.expertLevelButton })
				hidden.gameObject.SetActive(false);
		}

		static void BuildSeriesResults()
		{
			GameObject root = Build.Canvas("Results_Series");
			SeriesResultsUIController results = root.AddComponent<SeriesResultsUIController>();
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			Templates templates = new Templates(root.transform);

			results.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			results.scorecards = Scorecards(templates, "GameScorecard", 3, root.transform, typeof(ClassicScorecard));
			results.gameScoreLabels = GameScoreLabels(3, root.transform);
			results.seriesScoreTitleLabel = Build.Text("SeriesScoreTitleLabel", root.transform, "Running Total");
			results.recordLabel = Build.Text("RecordLabel", root.transform, "New Record!");
			results.seriesScoreDescLabel = Build.Text("SeriesScoreDescLabel", root.transform);
			results.bestScoreTitleLabel = Build.Text("BestScoreTitleLabel", root.transform, "Best Score");
			results.bestScoreDescLabel = Build.Text("BestScoreDescLabel", root.transform);

			results.nextGameButton = Build.Button("NextGameButton", root.transform, exit, "NextGameButtonPushed", "Next Game");
			results.playAgainButton = Build.Button("PlayAgainButton", root.transform, exit, "PlayAgainButtonPushed", "Play Again");
			results.finishButton = Build.Button("FinishButton", root.transform, exit, "FinishGameButtonPushed", "Finish");
			results.exitButton = Build.Button("ExitButton", root.transform, exit, "ExitGameButtonPushed", "Exit");
			results.saveExitButton = Build.Button("SaveExitButton", root.transform, exit, "ExitGameButtonPushed", "Save & Exit");
			results.defaultButton = results.nextGameButton;
		}

		/// <summary>One slot per player: scorecard, name, ball and result. The ball icon's parent is the slot, which
		/// the script hides when there are fewer players than slots.</summary>
		static MultiPlayerResultsUIController BuildMultiPlayerResults(string name, int players, Type scorecardType)
		{
			GameObject root = Build.Canvas(name);
			MultiPlayerResultsUIController results = root.AddComponent<MultiPlayerResultsUIController>();
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			Templates templates = new Templates(root.transform);

			results.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			results.scorecards = new BaseScorecard[players];
			results.nameLabels = new Text[players];
			results.ballIcons = new BallIcon[players];
			results.resultLabels = new Text[players];
			for (int index = 0; index < players; index++)
			{
				string player = (index + 1).ToString();
				Transform slot = Build.Object("Player" + player, root.transform).transform;
				results.scorecards[index] = templates.Scorecard("Scorecard" + player, slot, scorecardType);
				results.nameLabels[index] = Build.Text("NameLabel" + player, slot);
				results.ballIcons[index] = Build.Object<Image>("BallIcon" + player, slot).gameObject.AddComponent<BallIcon>();
				results.resultLabels[index] = Build.Text("ResultLabel" + player, slot);
			}

			GameObject playAgain = Build.Button("PlayAgainButton", root.transform, exit, "PlayAgainButtonPushed", "Play Again");
			Build.Button("FinishButton", root.transform, exit, "FinishGameButtonPushed", "Finish");
			results.defaultButton = playAgain;
			return results;
		}

		static BaseScorecard[] Scorecards(Templates templates, string name, int count, Transform parent, Type scorecardType)
		{
			BaseScorecard[] scorecards = new BaseScorecard[count];
			for (int index = 0; index < count; index++)
				scorecards[index] = templates.Scorecard(name + (index + 1), parent, scorecardType);
			return scorecards;
		}

		static Text[] GameScoreLabels(int count, Transform parent)
		{
			Text[] labels = new Text[count];
			for (int index = 0; index < count; index++)
				labels[index] = Build.Text("GameScoreLabel" + (index + 1), parent);
			return labels;
		}

		// Replay UI, MC

		/// <summary>No script of the game belongs to the action replay UI; it is a plain canvas that the camera director
		/// parents to the replay camera and copies for the strike replay camera.</summary>
		static void BuildReplayUI()
		{
			Build.Canvas("ReplayUI");
		}

		static void BuildMC()
		{
			GameObject root = Build.Canvas("MC");
			MC mc = root.AddComponent<MC>();
			mc.generalLabel = MCLabel("General", root.transform);
			mc.scoreLabel = MCLabel("Score", root.transform);
			mc.achievementLabel = Build.Text("AchievementLabel", root.transform, "New Achievement!");
			mc.missedSFX = Build.Object<AudioSource>("MissedSFX", root.transform);
			mc.missedSFX.clip = AudioClip.Create("missed", 44100, 1, 44100, false);
			mc.throwTimerSFX = Build.Object<AudioSource>("ThrowTimerSFX", root.transform);
			mc.throwTimerSFX.clip = AudioClip.Create("throw_timer", 44100, 1, 44100, false);
		}

		/// <summary>A message of the MC: its text and sub text, faded in and out by the show and hide clips of its
		/// animation.</summary>
		static MCLabel MCLabel(string name, Transform parent)
		{
			GameObject go = Build.Object(name + "Message", parent);
			go.AddComponent<CanvasGroup>();
			Animation animation = go.AddComponent<Animation>();
			MCLabel label = go.AddComponent<MCLabel>();
			label.text = Build.Text(name + "Label", go.transform);
			label.subText = Build.Text(name + "SubLabel", go.transform);
			label.showAnimation = new AnimationClip { name = "mc_label_show", length = 0.25f, alphaFrom = 0f, alphaTo = 1f };
			label.hideAnimation = new AnimationClip { name = "mc_label_hide", length = 0.25f, alphaFrom = 1f, alphaTo = 0f };
			animation.AddClip(label.showAnimation, label.showAnimation.name);
			animation.AddClip(label.hideAnimation, label.hideAnimation.name);
			return label;
		}

		// TournamentTrophy

		static void BuildTournamentTrophy()
		{
			Build.EventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;
			TournamentTrophyController controller = Build.Object<TournamentTrophyController>("TournamentTrophyController", canvas);
			controller.bodyLabel = Build.Text("BodyLabel", canvas);
			controller.trophyRootObject = Build.Object("TrophyRoot");
			controller.doneButton = Build.Button("TrophyDoneButton", canvas, controller, "DoneButtonPushed", "Done");
		}

		// Mini-games

		/// <summary>The intro of a mini-game: the single-player intro (title, name, best score, medal) and the rules
		/// panel. No script configures the rules panel (GameRules.Configure has no caller), so it carries its own
		/// texts: the rules (the general intro also serves Taster, Spares, Splits and Mega Lane; King Pin has its own)
		/// and the 5 balls that every mini-game gives.</summary>
		static void BuildMiniGameIntro(string name, string rules)
		{
			GameObject root = SinglePlayerIntro(name).gameObject;

			GameRules gameRules = Build.Object<GameRules>("GameRules", root.transform);
			gameRules.gameRulesLabel = Build.Text("GameRulesLabel", gameRules.transform, rules);
			gameRules.attemptsRemainingIndicator = AttemptsRemaining(gameRules.transform, "5");
		}

		/// <summary>The game UI of a mini-game or of Mega Lane: the pause button, the player's name, ball and
		/// scorecard, the pin layout of the frame, the balls left and the frame number; Mega Lane also shows how many
		/// pins the frame has, and its pin layout holds up to 10 rows (55 pins) without numbers.</summary>
		static void BuildMiniGameUI(string name, bool megaLane)
		{
			GameObject root = Build.Canvas(name);
			MiniGameUIController ui = root.AddComponent<MiniGameUIController>();
			MiniGameTemplates templates = MiniGameTemplates.In(root.transform);
			PauseButton(ui, root.transform);

			ui.nameLabel = Build.Text("NameLabel", root.transform);
			ui.ballIcon = Build.Object<Image>("BallIcon", root.transform).gameObject.AddComponent<BallIcon>();
			ui.scoreCard = megaLane ? templates.MegaLaneScorecard("Scorecard", root.transform) : (BaseScorecard)templates.Scorecard("Scorecard", root.transform, 0);
			ui.pinLayout = megaLane ? templates.PinLayoutIndicator(root.transform, 10, false) : templates.PinLayoutIndicator(root.transform, 4, true);
			ui.attemptsRemaining = AttemptsRemaining(root.transform, "");
			ui.frameNumberLabel = Build.Text("FrameNumberLabel", root.transform);
			if (megaLane)
				ui.totalPinsLabel = Build.Text("TotalPinsLabel", root.transform);
		}

		/// <summary>The results of a mini-game: a scorecard for each block of ten frames that the game shows (0 picks
		/// the block from the frames played; Expert shows frames 1, 11 and 21 on three cards), and the buttons. Only the
		/// levels before Expert unlock a next level, so only their results hold the level buttons.</summary>
		static void BuildMiniGameResults(string name, int[] firstFrameNumbers, bool megaLane, bool levelButtons)
		{
			GameObject root = Build.Canvas(name);
			SinglePlayerResultsUIController results = root.AddComponent<SinglePlayerResultsUIController>();
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			MiniGameTemplates templates = MiniGameTemplates.In(root.transform);

			results.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			results.playerNameLabel = Build.Text("PlayerNameLabel", root.transform);
			results.scoreCards = new BaseScorecard[firstFrameNumbers.Length];
			for (int index = 0; index < firstFrameNumbers.Length; index++)
			{
				string card = "Scorecard" + (firstFrameNumbers.Length > 1 ? (index + 1).ToString() : "");
				results.scoreCards[index] = megaLane ? templates.MegaLaneScorecard(card, root.transform) : (BaseScorecard)templates.Scorecard(card, root.transform, firstFrameNumbers[index]);
			}
			results.scoreTitleLabel = Build.Text("ScoreTitleLabel", root.transform, "Score");
			results.recordLabel = Build.Text("RecordLabel", root.transform, "New Record!");
			results.scoreDescLabel = Build.Text("ScoreDescLabel", root.transform);
			results.bestScoreTitleLabel = Build.Text("BestScoreTitleLabel", root.transform, "Best Score");
			results.bestScoreDescLabel = Build.Text("BestScoreDescLabel", root.transform);

			results.playAgainButton = Build.Button("PlayAgainButton", root.transform, exit, "PlayAgainButtonPushed", "Play Again").GetComponent<Button>();
			if (levelButtons)
				LevelButtons(results, exit);
			Build.Button("FinishButton", root.transform, exit, "FinishGameButtonPushed", "Finish");
			results.defaultButton = results.playAgainButton.gameObject;
		}

		/// <summary>The balls-left indicator: its number label.</summary>
		static AttemptsRemainingIndicator AttemptsRemaining(Transform parent, string total)
		{
			AttemptsRemainingIndicator indicator = Build.Object<AttemptsRemainingIndicator>("AttemptsRemaining", parent);
			indicator.totalLabel = Build.Text("AttemptsRemainingLabel", indicator.transform, total);
			return indicator;
		}

		// Test scenes

		/// <summary>Stand-in for the Scorecards_Test scene: a card of each kind that the script names (three for the
		/// Expert mini-game, one for each block of ten frames); its Start does nothing more.</summary>
		static void BuildScorecardsTest()
		{
			Transform canvas = Build.Canvas("Canvas").transform;
			Templates templates = new Templates(canvas);
			MiniGameTemplates miniGameTemplates = new MiniGameTemplates(canvas.Find("Prefabs"));

			Scorecards_Test test = Build.Object<Scorecards_Test>("Scorecards_Test", canvas);
			test.classicTenPinScorecards = new[] { (ClassicScorecard)templates.Scorecard("ClassicTenPinScorecard", canvas, typeof(ClassicScorecard)) };
			test.tenPinTasterScorecards = new[] { (ClassicTasterScorecard)templates.Scorecard("TenPinTasterScorecard", canvas, typeof(ClassicTasterScorecard)) };
			test.miniGameScorecards = new[] { miniGameTemplates.Scorecard("MiniGameScorecard", canvas, 0) };
			test.miniGameExpertScorecards = new[]
			{
				miniGameTemplates.Scorecard("MiniGameExpertScorecard1", canvas, 1),
				miniGameTemplates.Scorecard("MiniGameExpertScorecard2", canvas, 11),
				miniGameTemplates.Scorecard("MiniGameExpertScorecard3", canvas, 21),
			};
			test.megaLaneScorecards = new[] { miniGameTemplates.MegaLaneScorecard("MegaLaneScorecard", canvas) };
			test.duckPinScoreCards = new[] { (DuckPinScorecard)templates.Scorecard("DuckPinScorecard", canvas, typeof(DuckPinScorecard)) };
		}

		/// <summary>Stand-in for the ResultsUI_Test scene: four bowlers and the two- and four-player results UIs that
		/// the script names; its Start does nothing more.</summary>
		static void BuildResultsUITest()
		{
			ResultsUI_Test test = Build.Object<ResultsUI_Test>("ResultsUI_Test");
			test.players = new List<PlayerController>();
			for (int number = 1; number <= 4; number++)
			{
				GameObject bowler = Build.Object("Player" + number);
				bowler.AddComponent<PhotonView>();
				PlayerController player = bowler.AddComponent<PlayerController>();
				player.playerNumber = number;
				test.players.Add(player);
			}
			test.multiPlayerResults = new[]
			{
				BuildMultiPlayerResults("Results_Classic_VS", 2, typeof(ClassicScorecard)),
				BuildMultiPlayerResults("Results_Classic_VS34", 4, typeof(ClassicScorecard)),
			};
		}

		/// <summary>The templates that scorecards and pin layout indicators copy, under an inactive holder in the root:
		/// the frame number, throw and frame score labels (a Text each), the strike, spare and split icons (an Image
		/// each), and the pin icon (an Image with its number Text).</summary>
		internal class Templates
		{
			readonly GameObject frameNumberLabel;
			readonly GameObject strikeIcon;
			readonly GameObject spareIcon;
			readonly GameObject splitIcon;
			readonly GameObject throwLabel;
			readonly GameObject frameScoreLabel;
			readonly GameObject pinIcon;

			public Templates(Transform root)
			{
				GameObject holder = Build.Object("Prefabs", root);
				holder.SetActive(false);
				frameNumberLabel = Build.Text("FrameNumberLabel", holder.transform).gameObject;
				strikeIcon = Build.Object<Image>("StrikeIcon", holder.transform).gameObject;
				spareIcon = Build.Object<Image>("SpareIcon", holder.transform).gameObject;
				splitIcon = Build.Object<Image>("SplitIcon", holder.transform).gameObject;
				throwLabel = Build.Text("ThrowLabel", holder.transform).gameObject;
				frameScoreLabel = Build.Text("FrameScoreLabel", holder.transform).gameObject;
				pinIcon = Build.Object<Image>("PinIcon", holder.transform).gameObject;
				Build.Text("Number", pinIcon.transform);
			}

			/// <summary>A scorecard of the given ClassicScorecard type on its card image.</summary>
			public BaseScorecard Scorecard(string name, Transform parent, Type scorecardType)
			{
				ClassicScorecard scorecard = (ClassicScorecard)Build.Object<Image>(name, parent).gameObject.AddComponent(scorecardType);
				scorecard.frameNumberLabelPrefab = frameNumberLabel;
				scorecard.strikeIconPrefab = strikeIcon;
				scorecard.spareIconPrefab = spareIcon;
				scorecard.splitIconPrefab = splitIcon;
				scorecard.throwLabelPrefab = throwLabel;
				scorecard.frameScoreLabelPrefab = frameScoreLabel;
				return scorecard;
			}

			public PinLayoutIndicator PinLayoutIndicator(Transform parent)
			{
				PinLayoutIndicator indicator = Build.Object<Image>("PinLayoutIndicator", parent).gameObject.AddComponent<PinLayoutIndicator>();
				indicator.pinIconPrefab = pinIcon;
				return indicator;
			}
		}

		/// <summary>The templates that the mini-game and Mega Lane scorecards and the pin layout indicator copy, made
		/// on first use under an inactive holder (or taken from it when it has one of that name already): the frame
		/// number and attempts labels (a Text each), the tick and cross (an Image each); for a mini-game card the
		/// frame's pin layout box (a plain rect holding the pins) and its small pin icon (an Image); for a Mega Lane card
		/// the frame's pins icon (an Image) and pin count label (a Text); and the pin icon of the pin layout indicator
		/// (an Image with its number Text).</summary>
		class MiniGameTemplates
		{
			readonly Transform holder;

			public MiniGameTemplates(Transform holder)
			{
				this.holder = holder;
			}

			/// <summary>Templates under a new inactive "Prefabs" holder in the root.</summary>
			public static MiniGameTemplates In(Transform root)
			{
				GameObject holder = Build.Object("Prefabs", root);
				holder.SetActive(false);
				return new MiniGameTemplates(holder.transform);
			}

			public MiniGameScorecard Scorecard(string name, Transform parent, int firstFrameNumber)
			{
				Image card = Build.Object<Image>(name, parent);
				MiniGameScorecard scorecard = card.gameObject.AddComponent<MiniGameScorecard>();
				scorecard.backgroundImage = card;
				scorecard.frameNumberLabelPrefab = Template<Text>("FrameNumberLabel");
				scorecard.framePinLayoutPrefab = Template("FramePinLayout");
				scorecard.frameAttemptsLabelPrefab = Template<Text>("FrameAttemptsLabel");
				scorecard.smallPinIconPrefab = Template<Image>("SmallPinIcon");
				scorecard.tickPrefab = Template<Image>("Tick");
				scorecard.crossPrefab = Template<Image>("Cross");
				scorecard.firstFrameNumber = firstFrameNumber;
				return scorecard;
			}

			public MegaLaneMiniGameScorecard MegaLaneScorecard(string name, Transform parent)
			{
				MegaLaneMiniGameScorecard scorecard = Build.Object<Image>(name, parent).gameObject.AddComponent<MegaLaneMiniGameScorecard>();
				scorecard.frameNumberLabelPrefab = Template<Text>("FrameNumberLabel");
				scorecard.frameAttemptsLabelPrefab = Template<Text>("FrameAttemptsLabel");
				scorecard.pinLayoutLabelPrefab = Template<Text>("PinLayoutLabel");
				scorecard.framePinsIconPrefab = Template<Image>("FramePinsIcon");
				scorecard.tickPrefab = Template<Image>("Tick");
				scorecard.crossPrefab = Template<Image>("Cross");
				return scorecard;
			}

			public PinLayoutIndicator PinLayoutIndicator(Transform parent, int rows, bool numbers)
			{
				PinLayoutIndicator indicator = Build.Object<Image>("PinLayoutIndicator", parent).gameObject.AddComponent<PinLayoutIndicator>();
				GameObject pinIcon = Template<Image>("PinIcon");
				if (pinIcon.GetComponentInChildren<Text>(true) == null)
					Build.Text("Number", pinIcon.transform);
				indicator.pinIconPrefab = pinIcon;
				indicator.maxVisibleRowsWithinRect = rows;
				indicator.drawNumbers = numbers;
				return indicator;
			}

			GameObject Template(string name)
			{
				Transform template = holder.Find(name);
				return template != null ? template.gameObject : Build.Object(name, holder);
			}

			GameObject Template<T>(string name) where T : Component
			{
				Transform template = holder.Find(name);
				return template != null ? template.gameObject : Build.Object<T>(name, holder).gameObject;
			}
		}
	}
}
