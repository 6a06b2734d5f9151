// Online versus through the Photon relay stand-in: the game is one player, and the test is the other device, a client
// that speaks the relay's protocol (one JSON line per message) and sends its bowler's match info as the game's
// registered custom type.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Photon.StandIn;
using PlayFab;
using PlayFab.ClientModels;
using Strike;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class OnlineTests
	{
		sealed class OtherDevice : IDisposable
		{
			readonly TcpClient tcp;
			readonly StreamWriter writer;
			readonly BlockingCollection<JObject> received = new BlockingCollection<JObject>();
			public readonly PlayerMatchInfo matchInfo = new PlayerMatchInfo();

			public OtherDevice(int port)
			{
				tcp = new TcpClient("localhost", port);
				writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
				StreamReader reader = new StreamReader(tcp.GetStream());
				new Thread(() =>
				{
					try
					{
						string line;
						while ((line = reader.ReadLine()) != null)
							received.Add(JObject.Parse(line));
					}
					catch (IOException)
					{
					}
				}) { IsBackground = true }.Start();
			}

			public void Send(JObject message)
			{
				writer.WriteLine(message.ToString(Formatting.None));
			}

			public JObject Expect(string op)
			{
				JObject message;
				while (received.TryTake(out message, 5000))
				{
					if ((string)message["op"] == op)
						return message;
				}
				throw new TimeoutException("no " + op);
			}

			// Its bowler is player 1 on lane 1: the lane's views are the pin setter's (1100), the bowler's and the ball's.
			public void BowlGutterFrame()
			{
				if (matchInfo.LastGame == null)
					matchInfo.AddGame(new PlayerGameInfo(eGameRules.ClassicTenPin, 10));
				matchInfo.LastGame.AddFrame();
				for (int i = 0; i < 2; i++)
				{
					matchInfo.LastFrame.AddThrow(GameRulesJudicator.DefaultPinLayout(eGameRules.ClassicTenPin));
					matchInfo.LastThrow.ToppledPinLayout = new PinLayout();
					matchInfo.LastThrow.ballLandedInGutter = true;
				}
				Send(new JObject { ["op"] = "view", ["id"] = 1200, ["ts"] = 0.0, ["data"] = PhotonWire.WriteAll(new object[] { matchInfo }) });
			}

			// The last match info that came with the view of that ID.
			public PlayerMatchInfo ReceivedMatchInfo(int viewID)
			{
				return received.Where(m => (string)m["op"] == "view" && (int)m["id"] == viewID).Select(m => (PlayerMatchInfo)PhotonWire.Read(m["data"][0])).Last();
			}

			public void Dispose()
			{
				tcp.Close();
			}
		}

		static string Login(string device, string displayName)
		{
			string playFabId = null;
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { TitleId = "STRIKE", AndroidDeviceId = device, CreateAccount = true },
				result => playFabId = result.PlayFabId, error => { });
			Engine.RunUntil(() => playFabId != null, 2f);
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = displayName }, result => { }, error => { });
			Engine.RunFrames(2);
			PlayFabClientAPI.ForgetClientCredentials();
			return playFabId;
		}

		// Frames run with the wall clock's pace, so that the relay's messages arrive in between.
		static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (int frame = 0; frame < seconds * 60 && !condition(); frame++)
			{
				Engine.Step();
				Thread.Sleep(1);
			}
			return condition();
		}

		static MatchState Match
		{
			get { return GameTests.Match; }
		}

		/// <summary>The game matches up with the other device in its room and plays as player 2, each bowler in turn on its
		/// own lane, up to the results.</summary>
		static OtherDevice MatchUp(GameRun run, PhotonRelayServer relay)
		{
			OtherDevice other = new OtherDevice(relay.Port);
			other.Send(new JObject { ["op"] = "auth", ["user"] = Login("other-device", "Other"), ["nick"] = "Other" });
			other.Expect("master");
			other.Send(new JObject { ["op"] = "create", ["max"] = 2, ["publishUserId"] = true, ["props"] = new JObject { ["BallID"] = PhotonWire.Write(((int)eBallID.BlueHouseBall).ToString()) } });
			other.Expect("joined");

			GameTests.StartFromLobbyTo(run, eCarouselItemID.OnlineVersus);
			Assert.True(RunUntil(() => PhotonNetwork.inRoom, 30f), "the match-up did not join the room");
			other.Expect("entered");
			Assert.True(RunUntil(() => GameTests.Game != null && GameTests.Game.localUmpire != null && GameTests.Game.localUmpire.ActiveBowler != null, 30f), "the online game did not start");
			Assert.Equal("Online_Alley", run.ActiveScene);
			Assert.Equal(2, Match.localLaneNumber);
			return other;
		}

		static PlayerController ActiveBowler
		{
			get { return GameTests.Game.localUmpire.ActiveBowler; }
		}

		/// <summary>The other device's frame (gutter balls) comes first, then the game's player bowls the frame.</summary>
		static void PlayFrame(OtherDevice other, int frame)
		{
			other.BowlGutterFrame();
			do
			{
				Assert.True(RunUntil(() => ActiveBowler != null && ActiveBowler.photonView.isMine && ActiveBowler.state == ePlayerState.Look, 30f), "no turn in frame " + frame);
				GameTests.Bowl();
				RunUntil(() => ActiveBowler == null || !ActiveBowler.photonView.isMine || ActiveBowler.state == ePlayerState.Look, 30f);
			}
			while (ActiveBowler != null && ActiveBowler.photonView.isMine);
			Assert.Equal(frame, Match.matchInfos[1].LastGame.frames.Count);
		}

		static void WithRelay(Action<PhotonRelayServer> test)
		{
			PhotonRelayServer relay = new PhotonRelayServer("localhost", 0);
			relay.Start();
			Environment.SetEnvironmentVariable("STRIKE_PHOTON_SERVER", "localhost:" + relay.Port);
			try
			{
				test(relay);
			}
			finally
			{
				relay.Stop();
				Environment.SetEnvironmentVariable("STRIKE_PHOTON_SERVER", null);
			}
		}

		[Fact]
		public void OnlineVersusFromTheMatchUpToTheResultsAndARematch()
		{
			WithRelay(relay =>
			{
				using (GameRun run = new GameRun("LoadingApp"))
				using (OtherDevice other = MatchUp(run, relay))
				{
					for (int frame = 1; frame <= 10; frame++)
						PlayFrame(other, frame);
					Assert.True(RunUntil(() => Match.matchInfos[1].result != ePlayResult.StillPlaying, 30f));
					Assert.Equal(ePlayResult.Winner, Match.matchInfos[1].result);
					Assert.Equal(ePlayResult.Loser, Match.matchInfos[0].result);
					Assert.True(RunUntil(() => ((iOnlineProfile)ProfileManager.mainProfile).stats._matchWins == 1, 10f), "the stats were not updated");

					// The other device saw the game's ten frames through the game's bowler's view (lane 2).
					Assert.Equal(10, other.ReceivedMatchInfo(2200).LastGame.frames.Count);

					// The other player asks for a rematch; the game's player accepts.
					other.Send(new JObject { ["op"] = "props", ["actor"] = 1, ["props"] = new JObject { ["WantsRematch"] = PhotonWire.Write(true) } });
					Assert.True(RunUntil(() => GameObject.Find("RematchMsgLabel") != null && GameObject.Find("RematchMsgLabel").GetComponent<Text>().text == "Wants a rematch", 10f));
					run.Tap("RematchButton");

					// The other device restarts first: its new game's first frame arrives before this player's alley has reloaded.
					Assert.True(RunUntil(() => Match.matchInfos[1].games.Count == 0, 5f), "the rematch did not begin");
					other.matchInfo.games.Clear();
					other.BowlGutterFrame();
					Assert.True(RunUntil(() => Match.matchInfos[0].games.Count == 1 && Match.matchInfos[1].games.Count == 1 && Match.matchInfos[1].LastGame.frames.Count <= 1 && GameTests.Game.localUmpire.ActiveBowler != null, 30f), "no rematch");
				}
			});
		}

		[Fact]
		public void TheOtherPlayerLeavingMidGameForfeitsTheMatchToTheGamesPlayer()
		{
			WithRelay(relay =>
			{
				using (GameRun run = new GameRun("LoadingApp"))
				{
					using (OtherDevice other = MatchUp(run, relay))
					{
						PlayFrame(other, 1);

						// The sounds of the game's throw went to the other device, and the other device's sound plays on its lane.
						Assert.Equal(StrikePhotonHelper.EventCode_SFX, (byte)(int)other.Expect("event")["code"]);
						AudioSource rolling = GameTests.Game.lanes[0].GetComponentInChildren<BallController>().GetComponent<AudioSource>();
						PhotonSFXPacket sound = PhotonSFXPacket.Create(rolling);
						sound.pitch = 1.5f;
						other.Send(new JObject { ["op"] = "event", ["code"] = StrikePhotonHelper.EventCode_SFX, ["content"] = PhotonWire.Write(sound) });
						Assert.True(RunUntil(() => rolling.pitch == 1.5f && rolling.isPlaying, 5f));
					}
					Assert.True(RunUntil(() => GameTests.Game.camDirector.cameraAngle == CameraDirector.eCameraAngle.Results, 30f), "no results");
					Assert.Equal(ePlayResult.Forfeited, Match.matchInfos[0].result);
					Assert.Equal(ePlayResult.Winner, Match.matchInfos[1].result);
					Assert.False(GameObject.Find("RematchButton").GetComponent<Button>().interactable);
					Assert.True(RunUntil(() => ((iOnlineProfile)ProfileManager.mainProfile).stats._matchWins == 1, 10f), "the forfeit was not counted");
				}
			});
		}

		[Fact]
		public void WithNoRelayTheMatchUpReportsTheFailedConnection()
		{
			PhotonRelayServer gone = new PhotonRelayServer("localhost", 0);
			gone.Start();
			gone.Stop();
			Environment.SetEnvironmentVariable("STRIKE_PHOTON_SERVER", "localhost:" + gone.Port);
			try
			{
				using (GameRun run = new GameRun("LoadingApp"))
				{
					GameTests.StartFromLobbyTo(run, eCarouselItemID.OnlineVersus);
					Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Text>().Any(text => text.text == "Failed to Connect"), 15f));
					Assert.False(PhotonNetwork.connected);
					run.Tap("WarningCancelButton");
					run.Wait(1f);
					Assert.Null(UnityEngine.Object.FindObjectOfType<OnlineMatchUpAlertBox>());
					Assert.Equal("Mobile_Carousel", run.ActiveScene);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("STRIKE_PHOTON_SERVER", null);
			}
		}
	}
}
