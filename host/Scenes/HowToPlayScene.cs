// Stand-in for the Mobile_HowToPlay scene: a placeholder with its title, and the back button.
using UnityEngine;

namespace Host.Scenes
{
	public static class HowToPlayScene
	{
		public static void Build()
		{
			Scenes.Build.EventSystem();
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;
			HowToPlayController controller = Scenes.Build.Object<HowToPlayController>("HowToPlayController", canvas);
			Scenes.Build.Text("TitleLabel", canvas, "How To Play");
			Scenes.Build.Button("BackButton", canvas, controller, "BackButtonPushed", "Back");
		}
	}
}
