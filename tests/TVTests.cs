using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The Apple TV build played with the remote.</summary>
	public class TVTests
	{
		/// <summary>The lobby with the remote only: a swipe moves to the next or previous item, select presses the shown
		/// item's button (the game, its level, a ball), menu backs out of the levels and the balls, and the chosen ball's
		/// game starts.</summary>
		[Fact]
		public void ATVRemoteDrivesTheLobbyToAGame()
		{
			using (GameRun run = new GameRun("LoadingApp", RuntimePlatform.tvOS))
			{
				run.Wait(2f);
				Remote(run, "select");
				Remote(run, "select");
				Remote(run, "menu");
				Remote(run, "swipe", "right");
				Assert.IsType<GetTVPackItem>(GameTests.Nav.SelectedItem);
				Remote(run, "swipe", "left");
				Assert.Equal(eCarouselItemID.MiniGameTaster, GameTests.Nav.SelectedItem.ItemID);

				Remote(run, "select");
				Remote(run, "select");
				Assert.Equal(eCarouselStageID.Balls, GameTests.Nav.TopCarouselID);
				Remote(run, "menu");
				Assert.Equal(eCarouselStageID.TVDemo, GameTests.Nav.TopCarouselID);

				Remote(run, "select");
				Remote(run, "select");
				Remote(run, "swipe", "right");
				BallCarouselItem ball = (BallCarouselItem)GameTests.Nav.SelectedItem;
				Assert.NotEqual(GameTests.Nav.NavStack.TopCarousel.Children[0], ball.gameObject);
				Remote(run, "select");
				Assert.True(Engine.RunUntil(() => GameTests.Game != null && GameTests.Game.localUmpire != null && GameTests.Game.localUmpire.ActiveBowler != null, 20f), "the game did not start");
				Assert.Equal(ball.ballConfig.ballID, ProfileManager.mainProfile.ballIDs[0]);
			}
		}

		static void Remote(GameRun run, params string[] args)
		{
			Host.Commands.Remote(args);
			run.Wait(1.5f);
		}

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

				// A release with the remote tilted 90 degrees, far past the arm, cancels the swing.
				Input.gyro.gravity = new Vector3(0f, 0f, 1f);
				Input.gyro.userAcceleration = new Vector3(0f, 7f, 0f);
				Input.SimulateButton("tvOS Pad Click");
				Engine.RunFrames(2);
				Assert.Equal(ePlayerState.Look, bowler.state);

				Host.Commands.Remote(new[] { "swing", "7" });
				Assert.Equal(ePlayerState.LaunchedBall, bowler.state);

				PlayerThrowInfo throwInfo = GameTests.Match.matchInfos[0].LastGame.AllThrows()[0];
				Assert.True(Engine.RunUntil(() => throwInfo.IsThrowFinished(), 30f), "the throw was not scored");
				Assert.True(throwInfo.ToppledPinLayout.TotalPins > 0);
			}
		}
	}
}
