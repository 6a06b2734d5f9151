// Stand-in for the AchievementsCard_Test scene: the editor test profile (the main profile when none is set), the test
// script and a button for each of its public methods that a button can call (ProcessAchievement takes an achievement,
// which no button can pass). The cards that it shows come from UIObject_AchievementsAlertBox; its Start does nothing.
using UnityEngine;

namespace Host.Scenes
{
	public static class AchievementsCardTestScene
	{
		/// <summary>The methods of AchievementsCard_Test that its buttons call; each button is named after its method
		/// with "Button" added.</summary>
		public static readonly string[] Methods =
		{
			"ShowCard",
			"ShowNewAchievement_5Bagger",
			"ShowNewAchievement_Spare",
			"EarnSingleAchievement",
			"EarnMultipleAchievements",
			"ShowNewAchievement_MiniGameSparesEasy",
			"ShowNewAchievement_MiniGameSparesMedium",
			"ShowNewAchievement_MiniGameSparesHard",
			"ShowNewAchievement_MiniGameSparesExpert",
			"ShowNewAchievement_MiniGameSplitsEasy",
			"ShowNewAchievement_MiniGameSplitsMedium",
			"ShowNewAchievement_MiniGameSplitsHard",
			"ShowNewAchievement_MiniGameSplitsExpert",
			"ShowNewAchievement_MiniGameKingPinEasy",
			"ShowNewAchievement_MiniGameKingPinMedium",
			"ShowNewAchievement_MiniGameKingPinHard",
			"ShowNewAchievement_MiniGameKingPinExpert",
			"ProcessAlertBoxQueue",
		};

		public static void Build()
		{
			Scenes.Build.EventSystem();
			Scenes.Build.Object<ProfilePlaceholder>("ProfilePlaceholder");
			Transform canvas = Scenes.Build.Canvas("Canvas").transform;
			AchievementsCard_Test test = Scenes.Build.Object<AchievementsCard_Test>("AchievementsCard_Test");
			foreach (string method in Methods)
				Scenes.Build.Button(method + "Button", canvas, test, method, method);
		}
	}
}
