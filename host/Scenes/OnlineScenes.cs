// Stand-ins for the scenes of an online versus match and for the game's online test scenes: Online_Alley (the alley
// with two lanes), the online intro, pause and results UIs (loaded additively, as the other UIObject_* scenes of
// GameUIScenes), and Lobby_Test, OnlineMatchUp_Test and PlayFabProfile_Test. The online UIs have one slot per player of
// the match, each with that player's online stats panel. A test scene holds its test script, its labels and a button
// for each button field of the script, named after the field and calling the handler that the field's button presses.
using Strike;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
	public static class OnlineScenes
	{
		const int Players = 2;

		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder(eSceneID.OnlineAlley.GetStringValue(), () => AlleyScene.Build(Players, 1.05f));
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_Intro_Online_VS.GetStringValue(), BuildIntro);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_Pause_Online.GetStringValue(), BuildPause);
			SceneManager.RegisterSceneBuilder(eSceneID.UIObject_Results_Online_VS.GetStringValue(), BuildResults);

			SceneManager.RegisterSceneBuilder("Lobby_Test", BuildLobbyTest);
			SceneManager.RegisterSceneBuilder("OnlineMatchUp_Test", BuildOnlineMatchUpTest);
			SceneManager.RegisterSceneBuilder("PlayFabProfile_Test", BuildPlayFabProfileTest);
		}

		/// <summary>UIObject_Intro_Online_VS: a slot per player (name and ball) and a stats panel per player (name and
		/// stats). Its Configure does not call the base one, so no title label is read.</summary>
		public static void BuildIntro()
		{
			GameObject root = Build.Canvas("Intro_Online_VS");
			OnlineVersusIntroUIController intro = root.AddComponent<OnlineVersusIntroUIController>();
			intro.nameLabels = new Text[Players];
			intro.ballIcons = new BallIcon[Players];
			intro.statsNameLabels = new Text[Players];
			intro.statsUI = new OnlineStatsUI[Players];
			for (int index = 0; index < Players; index++)
			{
				string player = (index + 1).ToString();
				Transform slot = Build.Object("Player" + player, root.transform).transform;
				intro.nameLabels[index] = Build.Text("NameLabel" + player, slot);
				intro.ballIcons[index] = Build.Object<Image>("BallIcon" + player, slot).gameObject.AddComponent<BallIcon>();
				intro.statsUI[index] = StatsUI(player, root.transform);
				intro.statsNameLabels[index] = Build.Text("StatsNameLabel" + player, intro.statsUI[index].transform);
			}
		}

		/// <summary>UIObject_Pause_Online: the pause UI of GameUIScenes; the online config hides restart and save,
		/// and the script enables exit or shows the online exit message.</summary>
		public static void BuildPause()
		{
			GameObject root = Build.Canvas("Pause_Online");
			PauseUIController pause = root.AddComponent<PauseUIController>();
			GameUIScenes.PauseButtons(pause, root);
		}

		/// <summary>UIObject_Results_Online_VS: the two-player results (a slot per player with scorecard, name, ball,
		/// result and online stats), the opponent's rematch message (hidden until the script shows it), and the rematch
		/// and finish buttons; rematch is the default button.</summary>
		public static void BuildResults()
		{
			GameObject root = Build.Canvas("Results_Online_VS");
			OnlineVersusResultsUIController results = root.AddComponent<OnlineVersusResultsUIController>();
			root.AddComponent<UIInputHandler>();
			ExitGameOptions exit = root.AddComponent<ExitGameOptions>();
			GameUIScenes.Templates templates = new GameUIScenes.Templates(root.transform);

			results.subTitleLabel = Build.Text("SubTitleLabel", root.transform);
			results.scorecards = new BaseScorecard[Players];
			results.nameLabels = new Text[Players];
			results.ballIcons = new BallIcon[Players];
			results.resultLabels = new Text[Players];
			results.statsUIs = new OnlineStatsUI[Players];
			for (int index = 0; index < Players; index++)
			{
				string player = (index + 1).ToString();
				Transform slot = Build.Object("Player" + player, root.transform).transform;
				results.scorecards[index] = templates.Scorecard("Scorecard" + player, slot, typeof(ClassicScorecard));
				results.nameLabels[index] = Build.Text("NameLabel" + player, slot);
				results.ballIcons[index] = Build.Object<Image>("BallIcon" + player, slot).gameObject.AddComponent<BallIcon>();
				results.resultLabels[index] = Build.Text("ResultLabel" + player, slot);
				results.statsUIs[index] = StatsUI(player, slot);
			}

			results.rematchMsgObject = Build.Object("RematchMsg", root.transform);
			results.rematchPlayerNameLabel = Build.Text("RematchPlayerNameLabel", results.rematchMsgObject.transform);
			results.rematchMsgLabel = Build.Text("RematchMsgLabel", results.rematchMsgObject.transform);
			results.rematchMsgObject.SetActive(false);

			results.rematchButton = Build.Button("RematchButton", root.transform, exit, "RematchButtonPushed", "Rematch").GetComponent<Button>();
			results.finishButton = Build.Button("FinishButton", root.transform, exit, "FinishGameButtonPushed", "Finish");
			results.defaultButton = results.rematchButton.gameObject;
		}

		/// <summary>A player's online stats panel: a label for each stat, named after the stat and the player.</summary>
		static OnlineStatsUI StatsUI(string player, Transform parent)
		{
			OnlineStatsUI stats = Build.Object<OnlineStatsUI>("StatsUI" + player, parent);
			stats.matchWinsLabel = Build.Text("MatchWinsLabel" + player, stats.transform);
			stats.matchLossesLabel = Build.Text("MatchLossesLabel" + player, stats.transform);
			stats.matchDrawsLabel = Build.Text("MatchDrawsLabel" + player, stats.transform);
			stats.matchesPlayedLabel = Build.Text("MatchesPlayedLabel" + player, stats.transform);
			stats.matchWinRateLabel = Build.Text("MatchWinRateLabel" + player, stats.transform);
			stats.bestGameScoreLabel = Build.Text("BestGameScoreLabel" + player, stats.transform);
			stats.bowlingAverageLabel = Build.Text("BowlingAverageLabel" + player, stats.transform);
			stats.forfeitsLabel = Build.Text("ForfeitsLabel" + player, stats.transform);
			return stats;
		}

		// Test scenes

		/// <summary>Lobby_Test: the Photon status line and the random room, enter lobby, create room and join room
		/// buttons, which the script shows as the connection goes on.</summary>
		public static void BuildLobbyTest()
		{
			Build.EventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;
			Lobby_Test test = Build.Object<Lobby_Test>("Lobby_Test");
			test.statusText = Build.Text("StatusText", canvas);
			test.randomRoomButton = TestButton("RandomRoomButton", canvas, test, "RandomRoomButtonPushed", "Random Room");
			test.enterLobbyButton = TestButton("EnterLobbyButton", canvas, test, "EnterLobbyButtonPushed", "Enter Lobby");
			test.createButton = TestButton("CreateButton", canvas, test, "CreateRoomButtonPushed", "Create Room");
			test.joinButton = TestButton("JoinButton", canvas, test, "JoinRoomButtonPushed", "Join Room");
		}

		/// <summary>OnlineMatchUp_Test: the login, logout and match-up buttons; the match-up box opens only from its
		/// button (autoMatchUp is off).</summary>
		public static void BuildOnlineMatchUpTest()
		{
			Build.EventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;
			OnlineMatchUp_Test test = Build.Object<OnlineMatchUp_Test>("OnlineMatchUp_Test");
			test.loginButton = TestButton("LoginButton", canvas, test, "LoginButtonPushed", "Login");
			test.logoutButton = TestButton("LogoutButton", canvas, test, "LogoutButtonPushed", "Logout");
			test.matchUpButton = TestButton("MatchUpButton", canvas, test, "OnlineMatchUpButtonPushed", "Online Match Up");
		}

		/// <summary>PlayFabProfile_Test: the login, logout, expire session and server time buttons, and the edit name
		/// button (EditPlayername_WithValidation, which no field holds).</summary>
		public static void BuildPlayFabProfileTest()
		{
			Build.EventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;
			PlayFabProfile_Test test = Build.Object<PlayFabProfile_Test>("PlayFabProfile_Test");
			test.loginButton = TestButton("LoginButton", canvas, test, "LoginButtonPushed", "Login");
			test.logoutButton = TestButton("LogoutButton", canvas, test, "LogoutButtonPushed", "Logout");
			test.forceExpireSessionButton = TestButton("ForceExpireSessionButton", canvas, test, "ForceExpireSessionButtonPushed", "Force Expire Session");
			test.executePlayFabCall = TestButton("ExecutePlayFabCallButton", canvas, test, "ExecutePlayFabCall_NoValidation", "Server Time");
			test.executePlayFabCallWithValidationButton = TestButton("ExecutePlayFabCallWithValidationButton", canvas, test, "ExecutePlayFabCall_WithValidation", "Server Time (Validated)");
			Build.Button("EditPlayerNameButton", canvas, test, "EditPlayername_WithValidation", "Edit Player Name");
		}

		static Button TestButton(string name, Transform parent, UnityEngine.Object target, string method, string label)
		{
			return Build.Button(name, parent, target, method, label).GetComponent<Button>();
		}
	}
}
