/*
 * Drives the Bowling_Test and PinLayoutIndicator_Test scenes and the action-replay classes, and
 * checks that thrown pins, the pin setter's toppled and remaining layouts, replays and indicator
 * colours agree. Scene finds the scene's Bowling_Test object. Throw advances the engine until a
 * numbered throw of the current frame has its toppled layout. Aim moves the robot player's boards
 * between throws. Each scene test runs inside a GameRun, so the engine is reset on entry and
 * checked for exceptions on exit. The sequence test uses no scene at all.
 */
using System.Linq;
using QUAVITO.ActionReplay;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class BowlingTests
	{
		/// <summary>
		/// Replays stay on unless a test passes false; only the first test waits for a replay to
		/// start and end.
		/// </summary>
		static Bowling_Test Scene(bool showReplay = true)
		{
			Bowling_Test test = Object.FindObjectOfType<Bowling_Test>();
			test.showReplay = showReplay;
			return test;
		}

		/// <summary>Runs until the test scene's throw number <paramref name="count"/> has its toppled pins.</summary>
		static PlayerThrowInfo Throw(Bowling_Test test, int count)
		{
			// A throw counts as ended only once its ToppledPinLayout is set, not when it is added.
			// The count is one-based, so count 2 reads throws[1]. A throw that never settles
			// within 30 seconds of engine time fails with its number in the message.
			Assert.True(Engine.RunUntil(() => test.player.matchInfo != null && test.player.matchInfo.LastFrame.throws.Count >= count
				&& test.player.matchInfo.LastFrame.throws[count - 1].ToppledPinLayout != null, 30f), "throw " + count + " did not end");
			return test.player.matchInfo.LastFrame.throws[count - 1];
		}

		static void Aim(Bowling_Test test, int standingBoard, int aimingBoard)
		{
			// The cast throws unless the scene's player is a RobotPlayer; the tests call Aim only
			// after the previous throw's pins are in.
			RobotPlayer robot = (RobotPlayer)test.player;
			robot.standingBoard = standingBoard;
			robot.aimingBoard = aimingBoard;
		}

		[Fact]
		public void TheTestSceneThrowsAgainAndAgainAndReplaysEachThrow()
		{
			using (GameRun run = new GameRun("Bowling_Test"))
			{
				Bowling_Test test = Scene();
				for (int count = 1; count <= 2; count++)
				{
					PlayerThrowInfo throwInfo = Throw(test, count);
					Assert.True(throwInfo.ToppledPinLayout.TotalPins > 0);
					// The throw's record and the pin setter's toppled layout are compared by their
					// string forms.
					Assert.Equal(throwInfo.ToppledPinLayout.ToString(), test.pinSetter.ToppledPinLayout.ToString());
					// A replay must start within 3 seconds of the throw ending and finish within
					// 30, before the loop waits for the next throw.
					Assert.True(Engine.RunUntil(() => test.actionReplayController.IsPlayingReplay, 3f));
					Assert.True(Engine.RunUntil(() => !test.actionReplayController.IsPlayingReplay, 30f));
				}
				// No captured output line, over both throws and replays, may report an expired
				// time limit.
				Assert.DoesNotContain(Engine.Output, line => line.Contains("Time limit expired"));
			}
		}

		[Fact]
		public void WhereTheBallGoesDecidesWhichPinsFall()
		{
			using (GameRun run = new GameRun("Bowling_Test"))
			{
				Bowling_Test test = Scene(false);

				// With the robot's starting aim, the first throw must topple more than one pin and
				// stay out of the gutter.
				PlayerThrowInfo atHeadPin = Throw(test, 1);
				Assert.True(atHeadPin.ToppledPinLayout.TotalPins > 1);
				Assert.False(atHeadPin.ballLandedInGutter);

				// Standing on board 3 and aiming at board 1 sends the ball into the gutter:
				// nothing falls and the throw is flagged as a gutter ball.
				Aim(test, 3, 1);
				PlayerThrowInfo inGutter = Throw(test, 2);
				Assert.Equal(0, inGutter.ToppledPinLayout.TotalPins);
				Assert.True(inGutter.ballLandedInGutter);

				// Boards 35 and 35 put the ball toward the 7 pin. The 7 must fall while the 3, 6
				// and 10, on the far side of the rack, stay up.
				Aim(test, 35, 35);
				PlayerThrowInfo atSevenPin = Throw(test, 3);
				int[] toppled = atSevenPin.ToppledPinLayout.pinNumbers.Select(p => p.number).ToArray();
				Assert.Contains(7, toppled);
				Assert.DoesNotContain(3, toppled);
				Assert.DoesNotContain(6, toppled);
				Assert.DoesNotContain(10, toppled);
			}
		}

		[Fact]
		public void APartialRackSplitsIntoToppledAndRemainingPins()
		{
			using (GameRun run = new GameRun("Bowling_Test"))
			{
				Bowling_Test test = Scene(false);
				// Set before the first throw, so the rack holds only pins 7 to 10, as the count of
				// four PinControllers below confirms.
				test.pinLayoutDesc = "7,8,9,10";

				PlayerThrowInfo throwInfo = Throw(test, 1);
				PinLayout toppled = test.pinSetter.ToppledPinLayout;
				PinLayout remaining = test.pinSetter.RemainingPinLayout;
				Assert.True(toppled.TotalPins > 0);
				// Toppled and remaining pins together must give back exactly the rack. For
				// example, toppled 8,9 plus remaining 7,10 concatenate as 8,9,7,10, so this only
				// passes if the built layout prints its pins in number order.
				Assert.Equal("7,8,9,10", new PinLayout(toppled.pinNumbers.Concat(remaining.pinNumbers).ToList(), 10).ToString());

				PinController[] pins = test.pinSetter.GetComponentsInChildren<PinController>();
				Assert.Equal(4, pins.Length);
				// The number of physical pins lying over must equal the toppled layout's count.
				Assert.Equal(toppled.TotalPins, pins.Count(pin => pin.isToppledOver()));
			}
		}

		[Fact]
		public void AReplayIsOfferedForAStrikeOnlyWhenTheThrowWasOne()
		{
			using (GameRun run = new GameRun("Bowling_Test"))
			{
				Bowling_Test test = Scene(false);
				PlayerThrowInfo throwInfo = Throw(test, 1);
				// Waits until the frame's second throw exists, so play has moved on past throw 1
				// before its replay options are checked.
				Assert.True(Engine.RunUntil(() => test.player.matchInfo.LastFrame.throws.Count == 2, 5f));

				// A Short replay is allowed for the first throw. A Strike replay depends on the
				// toppled layout: 1,2,3 is refused, while all ten pins are accepted.
				Assert.True(test.actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Short, throwInfo));
				throwInfo.ToppledPinLayout = new PinLayout("1,2,3", 10);
				Assert.False(test.actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Strike, throwInfo));
				throwInfo.ToppledPinLayout = new PinLayout("1,2,3,4,5,6,7,8,9,10", 10);
				Assert.True(test.actionReplayController.CanPlayActionReplayForThrow(eActionReplayType.Strike, throwInfo));
			}
		}

		[Fact]
		public void ARecordingAddedToASequenceGoesOnFromItsEndAndPlaysAtThePaceGiven()
		{
			ActionReplaySequence sequence = new ActionReplaySequence(10f);
			ActionReplayRecorder recorder = new ActionReplayRecorder();
			// No objects or audio sources are recorded, so the recorder and player are tested only
			// on their timing.
			IActionReplayObject[] none = new IActionReplayObject[0];
			recorder.StartRecording(sequence, none, new AudioSource[0]);
			recorder.InternalUpdate(0.5f);
			recorder.StopRecording();
			// A second recording started on the same sequence after 0.5 seconds leaves its
			// duration at 0.5, so it continues from the existing end rather than resetting it.
			recorder.StartRecording(sequence, none, new AudioSource[0]);
			Assert.Equal(0.5f, sequence.Duration);

			ActionReplayPlayer player = new ActionReplayPlayer();
			player.PlaySequence(sequence, none, new AudioSource[0]);
			// A quarter-second update moves playback by exactly 0.25, the time given to
			// InternalUpdate.
			player.InternalUpdate(0.25f);
			Assert.Equal(0.25f, player.playbackTimePos);
		}

		[Fact]
		public void ThePinLayoutIndicatorsShowEachTestLayout()
		{
			using (GameRun run = new GameRun("PinLayoutIndicator_Test"))
			{
				// Half a second of engine time runs before the indicators' pin images are read.
				run.Wait(0.5f);
				PinLayoutIndicator_Test test = Object.FindObjectOfType<PinLayoutIndicator_Test>();
				// Each indicator has children named "Pin N" whose Image colour is read for pin N.
				Color Colour(PinLayoutIndicator indicator, int pin) => indicator.transform.Find("Pin " + pin).GetComponent<Image>().color;

				// Layout 1 must show pin 2 red and pin 7 green; layout 2 must show pin 5 white and
				// pin 6 in some other colour.
				Assert.Equal(Color.red, Colour(test.stdPinLayouts[1], 2));
				Assert.Equal(Color.green, Colour(test.stdPinLayouts[1], 7));
				Assert.Equal(Color.white, Colour(test.stdPinLayouts[2], 5));
				Assert.NotEqual(Color.white, Colour(test.stdPinLayouts[2], 6));
				// The mega-lane indicator for frame 9 needs one child for each pin the judicator
				// gives that frame.
				Assert.Equal(GameRulesJudicator.MegaLane_TotalPinsForFrameNumber(9), test.megaLanePinLayouts[9].transform.childCount);
			}
		}
	}
}
