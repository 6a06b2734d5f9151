// Stand-ins for the scenes of the eSports (Skillz) build: the eSports_Title scene (the Skillz title controller, its
// main and credits panels and their buttons), the eSports alleys that the eSports locations name (plain alleys, as
// AlleyScene builds them), and the eSports intro and game UIs (the Skillz controllers with their lane-conditions
// labels). The eSports matches use the pause and results UIs that GameUIScenes registers.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
	public static class ESportsScenes
	{
		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder("eSports_Title", BuildTitle);
			foreach (string alley in new[] { "eSports_ZCredits_Alley", "eSports_Cash_Alley", "eSports_CandlePin_ZCredits_Alley", "eSports_CandlePin_Cash_Alley" })
				SceneManager.RegisterSceneBuilder(alley, AlleyScene.Build);
			SceneManager.RegisterSceneBuilder("UIObject_Intro_eSports", BuildIntro);
			SceneManager.RegisterSceneBuilder("UIObject_GameUI_eSports", () => BuildGameUI("GameUI_eSports", typeof(ClassicScorecard)));
			SceneManager.RegisterSceneBuilder("UIObject_GameUI_eSports_CandlePin", () => BuildGameUI("GameUI_eSports_CandlePin", typeof(DuckPinScorecard)));
		}

		static void BuildTitle()
		{
			Build.EventSystem();
			Transform canvas = Build.Canvas("Canvas").transform;

			SkillzTitleController title = Build.Object<SkillzTitleController>("SkillzTitleController", canvas);

			StrikeUIController main = Build.Object<StrikeUIController>("MainPanel", canvas);
			Build.Button("LaunchSkillzButton", main.transform, title, "LaunchSkillzButtonPushed", "Play");
			Build.Button("NewsButton", main.transform, title, "NewsButtonPushed", "News");
			Build.Button("ContactUsButton", main.transform, title, "ContactUsButtonPushed", "Contact Us");
			Build.Button("CreditsButton", main.transform, title, "CreditsButtonPushed", "Credits");
			Build.Button("PrivacyPolicyButton", main.transform, title, "PrivacyPolicyButtonPushed", "Privacy Policy");
			title.versionLabel = Build.Text("VersionLabel", main.transform);

			StrikeUIController credits = Build.Object<StrikeUIController>("CreditsPanel", canvas);
			Build.Text("CreditsText", credits.transform, "Credits");
			Build.Button("CreditsBackButton", credits.transform, title, "CreditsButtonPushed", "Back");

			title.mainUIController = main;
			title.creditsUIController = credits;
		}

		static void BuildIntro()
		{
			GameObject root = Build.Canvas("Intro_eSports");
			SkillzIntroUIController intro = root.AddComponent<SkillzIntroUIController>();
			intro.titleLabel = Build.Text("TitleLabel", root.transform);
			intro.laneConditionsTitleLabel = Build.Text("LaneConditionsTitleLabel", root.transform, "Lane Conditions");
			intro.laneConditionsLabel = Build.Text("LaneConditionsLabel", root.transform);
		}

		static void BuildGameUI(string name, System.Type scorecardType)
		{
			SkillzGameUIController ui = GameUIScenes.BuildClassicGameUI<SkillzGameUIController>(name, 1, scorecardType);
			ui.laneConditionsLabel = Build.Text("LaneConditionsLabel", ui.transform);
		}
	}
}
