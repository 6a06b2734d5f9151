using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The Apple TV build played with the remote.</summary>
	public class TVTests
	{
		[Fact]
		public void ATVRemoteThrowIsLaunchedAndScored()
		{
			using (GameRun run = new GameRun("LoadingApp", RuntimePlatform.tvOS))
			{
				run.Wait(2f);
				Host.Commands.Remote(new[] { "select" });
				run.Wait(2f);
				Assert.Equal("Mobile_Carousel", run.ActiveScene);
				Assert.Equal(eCarouselStageID.TVDemo, GameTests.Nav.TopCarouselID);
				Assert.Equal(eCarouselItemID.MiniGameTaster, GameTests.Nav.SelectedItem.ItemID);

				run.Tap("SelectGameButton");
				run.Tap("GameButton(Clone)");
				run.Wait(1f);
				if (run.ActiveScene == "Mobile_Carousel" && GameTests.Nav.TopCarouselID == eCarouselStageID.Balls)
					run.Tap("SelectBallButton");
				Assert.True(Engine.RunUntil(() => GameTests.Game != null && GameTests.Game.localUmpire != null && GameTests.Game.localUmpire.ActiveBowler != null
					&& GameTests.Game.localUmpire.ActiveBowler.state == ePlayerState.Look, 20f), "the game did not start");
				PlayerController bowler = GameTests.Game.localUmpire.ActiveBowler;
				Assert.IsType<TVPlayerController>(bowler);

				Host.Commands.Remote(new[] { "swing", "7" });
				Assert.Equal(ePlayerState.LaunchedBall, bowler.state);

				PlayerThrowInfo throwInfo = GameTests.Match.matchInfos[0].LastGame.AllThrows()[0];
				Assert.True(Engine.RunUntil(() => throwInfo.IsThrowFinished(), 30f), "the throw was not scored");
				Assert.True(throwInfo.ToppledPinLayout.TotalPins > 0);
			}
		}
	}
}
