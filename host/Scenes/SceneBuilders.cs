// Scene stand-ins: each builder creates the objects and components whose scripts a Unity scene runs, and sets only
// the inspector fields those scripts read. Art is left blank. No game logic lives here.
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
	public static class SceneBuilders
	{
		public static void RegisterAll()
		{
			SceneManager.RegisterSceneBuilder("LoadingApp", LoadingScene.Build);
			SceneManager.RegisterSceneBuilder("Mobile_Title", TitleScene.Build);
			SceneManager.RegisterSceneBuilder("Mobile_Carousel", CarouselScene.Build);
			SceneManager.RegisterSceneBuilder("Mobile_ProShop", ProShopScene.Build);
			SceneManager.RegisterSceneBuilder("Mobile_HowToPlay", HowToPlayScene.Build);
			SceneManager.RegisterSceneBuilder("UIObject_PrivacyPolicyAlertBox", AlertBoxScenes.BuildPrivacyPolicy);
			SceneManager.RegisterSceneBuilder("Bowling_Test", BowlingTestScene.Build);
			SceneManager.RegisterSceneBuilder("PinLayoutIndicator_Test", PinLayoutIndicatorTestScene.Build);
			foreach (string alley in new[] { "Standard_Alley", "Brick_Alley", "Retro_Alley", "DuckPin_Alley", "RubberBand_DuckPin_Alley", "CandlePin_Alley" })
				SceneManager.RegisterSceneBuilder(alley, AlleyScene.Build);
			SceneManager.RegisterSceneBuilder("MegaLane_Alley", AlleyScene.BuildMegaLane);
			GameUIScenes.RegisterAll();
			GameUIScenes.RegisterMiniGames();
			Prefabs.RegisterAll();
			ESportsScenes.RegisterAll();
			AlertBoxesTestScene.RegisterAll();
			TVScenes.RegisterAll();
			ProfileScenes.RegisterAll();
			OnlineScenes.RegisterAll();
		}
	}
}
