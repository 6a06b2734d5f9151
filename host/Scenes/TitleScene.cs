// Stand-in for the Mobile_Title scene: the title controller, its main and credits panels and their buttons.
using UnityEngine;

namespace Host.Scenes
{
	public static class TitleScene
	{
		public static void Build()
		{
			Scenes.Build.InputEventSystem();
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;

			// The title controller is created before the panels so that each button below can name
			// it as the target of its handler.
			TitleController title = Scenes.Build.Object<TitleController>("TitleController", canvas);

			StrikeUIController main = Scenes.Build.Object<StrikeUIController>("MainPanel", canvas);
			title.startButton = Scenes.Build.Button("StartButton", main.transform, title, "StartButtonPushed", "Start");
			// The credits button is kept in no field; it and the credits panel's back button both
			// call CreditsButtonPushed.
			Scenes.Build.Button("CreditsButton", main.transform, title, "CreditsButtonPushed", "Credits");
			title.privacyPolicyButton = Scenes.Build.Button("PrivacyPolicyButton", main.transform, title, "PrivacyPolicyButtonPushed", "Privacy Policy");
			title.versionLabel = Scenes.Build.Text("VersionLabel", main.transform);

			StrikeUIController credits = Scenes.Build.Object<StrikeUIController>("CreditsPanel", canvas);
			Scenes.Build.Text("CreditsText", credits.transform, "Credits");
			Scenes.Build.Button("CreditsBackButton", credits.transform, title, "CreditsButtonPushed", "Back");

			// The panel fields are set last, once both panels and their buttons exist.
			title.mainUIController = main;
			title.creditsUIController = credits;
		}
	}
}
