/*
 * Checks the lobby carousel from the title onward: links, music, news, locks and new badges, the
 * ball carousel with bought packs, navigation saved across reloads, Android back, the TV demo
 * carousel and dragging. Lobby starts a GameRun on the platform given and taps from the title into
 * Mobile_Carousel. Nav and Title read the carousel controller and the title label afresh on each
 * access. Tests that change environment variables or StandInStore undo the change in finally,
 * since all tests share one process and run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using QUAVITO;
using Strike;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing.StandIn;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		/// <summary>
		/// Android by default; the TV tests pass tvOS, which makes the lobby open on the TV demo
		/// carousel.
		/// </summary>
		internal static GameRun Lobby(RuntimePlatform platform = RuntimePlatform.Android)
		{
			GameRun run = new GameRun("LoadingApp", platform);
			run.Wait(2f);
			run.Tap("StartButton");
			run.Wait(2f);
			Assert.Equal("Mobile_Carousel", run.ActiveScene);
			return run;
		}

		static CarouselNavController Nav
		{
			get { return GameObject.FindGameObjectWithTag("CarouselController").GetComponent<CarouselNavController>(); }
		}

		static string Title
		{
			// The title label of the selected item; fails with a null reference if no active
			// TitleLabel exists.
			get { return GameObject.Find("TitleLabel").GetComponent<Text>().text; }
		}

		[Fact]
		public void TheStartSetsTheOfflineProfileAndShowsTheTitle()
		{
			using (GameRun run = new GameRun("LoadingApp"))
			{
				// Start is never tapped here. At the title the profile is still the offline one,
				// while after Start the online profile replaces it.
				run.Wait(1.5f);
				Assert.IsType<OfflineMainProfile>(ProfileManager.mainProfile);
				Assert.Equal("Mobile_Title", run.ActiveScene);
				Assert.Equal("STRIKE", PlayFab.PlayFabSettings.TitleId);
			}
		}

		[Fact]
		public void FromTheTitleAGameChosenInTheLobbyRequestsItsAlley()
		{
			using (GameRun run = Lobby())
			{
				Assert.IsType<PlayFabMainProfile>(ProfileManager.mainProfile);
				Assert.Equal("New balls in the Pro Shop", GameObject.Find("NewsTitleLabel").GetComponent<Text>().text);

				// From Games on the main carousel, one Prev reaches the web-site item and a second
				// Prev the contact item. Two Nexts later, Games is shown again.
				run.Tap("PrevButton");
				run.Wait(1f);
				Assert.Equal("Web Site", Title);
				run.Tap("WebLinkButton");
				run.Tap("PrevButton");
				run.Wait(1f);
				run.Tap("ContactUsButton");
				run.Wait(0.5f);
				// OpenURL calls are written to Engine.Output, so both link taps are checked there.
				Assert.Contains("OpenURL: http://www.telnolix.example", Engine.Output);
				Assert.Contains(Engine.Output, line => line.StartsWith("OpenURL: mailto:help@telnolix.example?subject="));

				// The music button switches to off: the player's maximum volume drops to 0 and the
				// off button appears.
				run.Tap("MusicOnButton");
				Assert.Equal(0f, MusicPlayer.Instance.maxVolume);
				Assert.NotNull(GameObject.Find("MusicOffButton"));

				run.Tap("NextButton");
				run.Wait(1f);
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.Equal("Games", Title);
				run.Tap("OpenFolderButton");
				run.Wait(1f);
				Assert.Equal(eCarouselStageID.Games, Nav.TopCarouselID);
				// Inside the folder, the Ten Pin single game comes first and the series next; Prev
				// goes back to the single game.
				Assert.Equal("Ten Pin", Title);
				Assert.Equal("Single Game", GameObject.Find("SubTitleLabel").GetComponent<Text>().text);
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.Equal("Series", GameObject.Find("SubTitleLabel").GetComponent<Text>().text);
				run.Tap("PrevButton");
				run.Wait(1f);

				run.Tap("SelectGameButton");
				run.Tap("GameButton(Clone)");
				run.Wait(1f);
				// The level button fixes the tournament and opens the Locations carousel on
				// Standard Alley. Two Nexts reach Brick Alley, whose scene then loads.
				Assert.Equal(eTournament.ClassicTenPin_Single, TournamentController.instance.config.identifier);
				Assert.Equal(eCarouselStageID.Locations, Nav.TopCarouselID);
				Assert.Equal("Standard Alley", Title);
				run.Tap("NextButton");
				run.Wait(1f);
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.Equal("Brick Alley", Title);

				run.Tap("SelectLocationButton");
				run.Wait(2f);
				Assert.Equal("Brick_Alley", run.ActiveScene);
			}
		}

		[Fact]
		public void TheBallCarouselOffersTheFreeBallsAndThoseOfEachPackBought()
		{
			StandInStore.Clear();
			// The store is cleared and then one pack is marked bought, so the ball list expected
			// is the four house balls plus that pack's four balls.
			StandInStore.SetPurchased(ProductIDs.Pets_OldBallPack);
			try
			{
				using (GameRun run = Lobby())
				{
					run.Tap("OpenFolderButton");
					run.Wait(1f);
					// Steps until MiniGameSpares is selected; its level button leads to the ball
					// carousel.
					while (Nav.SelectedItem.ItemID != eCarouselItemID.MiniGameSpares)
					{
						run.Tap("NextButton");
						run.Wait(1f);
					}
					run.Tap("SelectGameButton");
					run.Tap("GameButton(Clone)");
					run.Wait(1f);
					Assert.Equal(eCarouselStageID.Balls, Nav.TopCarouselID);
					Assert.Equal(new[] { "BlueHouseBall", "RedHouseBall", "GreenHouseBall", "YellowHouseBall", "Pets_Hamster", "Pets_ClownFish", "Pets_Gecko", "Pets_Turtle" },
						Nav.carousels[(int)eCarouselStageID.Balls].Children.Select(item => item.name));
					// Only the first ball of the bought pack shows a new badge, and selecting that
					// ball removes it.
					Assert.NotNull(GameObject.Find("Pets_HamsterNewBadge"));
					Assert.Null(GameObject.Find("Pets_ClownFishNewBadge"));

					while (((BallCarouselItem)Nav.SelectedItem).ballConfig.ballID != eBallID.Pets_Hamster)
					{
						run.Tap("NextButton");
						run.Wait(1f);
					}
					Assert.Null(GameObject.Find("Pets_HamsterNewBadge"));
				}
			}
			finally
			{
				StandInStore.Clear();
			}
		}

		[Fact]
		public void LevelsOpenInTurnAndATournamentAboveTheRankLocksThemAll()
		{
			using (GameRun run = Lobby())
			{
				GameCarouselItem spares = Nav.carousels[(int)eCarouselStageID.Games].transform.Find("MiniGameSpares").GetComponent<GameCarouselItem>();
				// Reconfigures the spares panel, waits a tenth of a second, and returns whether
				// each active level button is interactable, in child order.
				Func<bool[]> unlocked = () =>
				{
					spares.Panel.ConfigureWithItem(spares);
					run.Wait(0.1f);
					return spares.Panel.GetComponentsInChildren<CarouselGameButton>(true).Where(b => b.gameObject.activeSelf).Select(b => b.GetComponent<Button>().interactable).ToArray();
				};

				// At first only level 1 is open. A best score of 3 on the first match's
				// bestScoreID then opens level 2.
				Assert.Equal(new[] { true, false, false, false }, unlocked());
				ProfileManager.mainProfile.progress.SetBestScoreForGame(3, spares.singleTournamentConfig.matchConfigs[0].bestScoreID);
				Assert.Equal(new[] { true, true, false, false }, unlocked());

				// Requiring one rank star for the tournament locks every level, the first
				// included.
				spares.singleTournamentConfig.rankStarsRequired = 1;
				Assert.Equal(new[] { false, false, false, false }, unlocked());
			}
		}

		[Fact]
		public void LockedItemsFollowTheProfileAndNewItemsStayViewedAcrossVisits()
		{
			using (GameRun run = Lobby())
			{
				NewItemIDCounter counter = Nav.GetComponent<NewItemIDCounter>();
				// On a first visit, News and PlayerCard count as new and Games does not.
				Assert.True(counter.IsNewItemID(eCarouselItemID.News));
				Assert.NotNull(GameObject.Find("NewsNewBadge"));
				Assert.True(counter.IsNewItemID(eCarouselItemID.PlayerCard));
				Assert.False(counter.IsNewItemID(eCarouselItemID.Games));

				Transform locations = Nav.carousels[(int)eCarouselStageID.Locations].transform;
				// The fourth location is used. While it needs a rank star it shows its locked
				// panel and is not new; with none needed it shows its normal panel and, after a
				// refresh, counts as new.
				LocationCarouselItem location = locations.GetChild(3).GetComponent<LocationCarouselItem>();
				location.locationConfig.rankStarsRequired = 1;
				Assert.Same(location.lockedPanel, location.Panel);
				counter.RefreshNewIDs();
				Assert.False(counter.IsNewItemID(location.ItemID));
				location.locationConfig.rankStarsRequired = 0;
				Assert.Same(location.panel, location.Panel);
				counter.RefreshNewIDs();
				Assert.True(counter.IsNewItemID(location.ItemID));

				// The first trophy, inactive ones included, shows its locked panel until it has
				// been won once.
				TrophyCarouselItem trophy = Nav.carousels[(int)eCarouselStageID.Trophies].GetComponentInChildren<TrophyCarouselItem>(true);
				Assert.Same(trophy.lockedPanel, trophy.Panel);
				((Progression)ProfileManager.mainProfile.progress).IncrementWonCountForTrophy(trophy.trophyConfig.trophy);
				Assert.Same(trophy.tournamentStatsPanel, trophy.Panel);

				// Moving onto News marks it as viewed and removes its badge.
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.Equal("News", Title);
				Assert.False(counter.IsNewItemID(eCarouselItemID.News));
				Assert.Null(GameObject.Find("NewsNewBadge"));

				// After the lobby scene reloads, a new counter still treats News as viewed, while
				// PlayerCard, never selected, is still new.
				SceneFader.FadeOutAndLoadScene("Mobile_Carousel");
				run.Wait(2f);
				counter = Nav.GetComponent<NewItemIDCounter>();
				Assert.False(counter.IsNewItemID(eCarouselItemID.News));
				Assert.True(counter.IsNewItemID(eCarouselItemID.PlayerCard));
			}
		}

		[Fact]
		public void TheFolderAndItemComeBackAfterLeavingTheLobby()
		{
			using (GameRun run = Lobby())
			{
				run.Tap("OpenFolderButton");
				run.Wait(1f);
				run.Tap("NextButton");
				run.Wait(1f);
				// The folder and the index chosen must come back after the reload; index 1 here is
				// the series, as its subtitle confirms.
				int selected = Nav.carousels[(int)eCarouselStageID.Games].SelectedChildIndex;

				SceneFader.FadeOutAndLoadScene("Mobile_Carousel");
				run.Wait(2f);
				Assert.Equal(eCarouselStageID.Games, Nav.TopCarouselID);
				Assert.Equal(selected, Nav.carousels[(int)eCarouselStageID.Games].SelectedChildIndex);
				Assert.Equal("Series", GameObject.Find("SubTitleLabel").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void AndroidBackStepsOutOfAFolderAndStopsAtTheRoot()
		{
			using (GameRun run = Lobby())
			{
				// At the root, Back leaves the main carousel on Games, with one entry on the nav
				// stack.
				Input.SimulateButton("Android Back");
				run.Wait(1f);
				Assert.Equal(eCarouselStageID.Main, Nav.TopCarouselID);
				Assert.Equal(1, Nav.NavStack.Count);
				Assert.Equal("Games", Title);

				run.Tap("OpenFolderButton");
				run.Wait(1f);
				Assert.Equal(2, Nav.NavStack.Count);
				// Back from the opened folder pops the stack to the root, on the Games item.
				Input.SimulateButton("Android Back");
				run.Wait(1f);
				Assert.Equal(eCarouselStageID.Main, Nav.TopCarouselID);
				Assert.Equal("Games", Title);
			}
		}

		[Fact]
		public void OnTheTVWithoutThePackTheLobbyOpensOnTheDemoAndGetLeadsToThePack()
		{
			using (GameRun run = Lobby(RuntimePlatform.tvOS))
			{
				// On tvOS the lobby opens on the demo carousel. Its next item offers the pack, and
				// Get selects the Pro Shop item with the pack's product ID.
				Assert.Equal(eCarouselStageID.TVDemo, Nav.TopCarouselID);
				run.Tap("NextButton");
				run.Wait(1f);
				Assert.IsType<GetTVPackItem>(Nav.SelectedItem);

				run.Tap("GetButton");
				run.Wait(1f);
				Assert.Equal("com.telnolix.strike.gamepack.tv_games001", ((ProShopItem)Nav.SelectedItem).productID);
			}
		}

		/// <summary>Drags the carousel sideways by that many pixels and runs a frame, the finger still down.</summary>
		static void DragBy(Carousel carousel, float x)
		{
			// Each call begins a new drag and sends one drag event of x pixels. In these tests a
			// positive x reveals the items before the current one.
			carousel.OnBeginDrag(new PointerEventData(null));
			carousel.OnDrag(new PointerEventData(null) { delta = new Vector2(x, 0f) });
			Engine.RunFrames(1);
		}

		[Fact]
		public void AWrappingCarouselDraggedBackPastItsFirstItemShowsTheLastAndFindsTheNearest()
		{
			using (GameRun run = Lobby())
			{
				run.Tap("OpenFolderButton");
				run.Wait(1f);
				Carousel games = Nav.carousels[(int)eCarouselStageID.Games];
				// Dragged 500 pixels from the first item, the wrapping carousel fades its last
				// item in.
				DragBy(games, 500f);
				Assert.True(games.Children[games.ChildrenCount - 1].GetComponent<CanvasGroup>().alpha > 0f);

				DragBy(games, 500f);
				// After a further 500 pixels, snapping to the nearest child, with any child
				// accepted, lands back on index 0.
				games.SelectNearestChildByFunction((child, index) => true, false);
				Assert.Equal(0, games.SelectedChildIndex);
			}
		}

		/// <summary>The TV's demo carousel does not wrap: the pack found by its product is reached straight from the
		/// first item, also past an inactive item, and dragged past its last item the first stays hidden.</summary>
		[Fact]
		public void OnTheTVTheDemoCarouselGoesStraightToThePackFoundByItsProduct()
		{
			using (GameRun run = Lobby(RuntimePlatform.tvOS))
			{
				Carousel demo = Nav.carousels[(int)eCarouselStageID.TVDemo];
				eCarouselStageID stage;
				int index;
				// The lookup gives the stage and index of the pack's item, and navigating there
				// selects a ProShopItem.
				Nav.FindItemWithProductID("com.telnolix.strike.gamepack.tv_games001", out stage, out index);
				Nav.NavigateToCarousel(stage, index);
				run.Wait(1f);
				Assert.IsType<ProShopItem>(Nav.SelectedItem);

				// Dragged 2000 pixels past its last item, the non-wrapping demo carousel keeps its
				// first item fully transparent.
				DragBy(demo, -2000f);
				Assert.Equal(0f, demo.Children[0].GetComponent<CanvasGroup>().alpha);

				Nav.NavigateToCarousel(stage, 0);
				run.Wait(1f);
				// With the second item made inactive, the same lookup and navigation must still
				// reach the pack.
				demo.Children[1].SetActive(false);
				run.Wait(0.1f);
				Nav.FindItemWithProductID("com.telnolix.strike.gamepack.tv_games001", out stage, out index);
				Nav.NavigateToCarousel(stage, index);
				run.Wait(1f);
				Assert.IsType<ProShopItem>(Nav.SelectedItem);
			}
		}

		[Fact]
		public void ANewsFeedThatCannotBeLoadedAsksToCheckTheConnection()
		{
			// The news feed is read from the path in STRIKE_NEWS_FEED. A path where no feed is
			// expected makes the news title ask for the connection to be checked.
			Environment.SetEnvironmentVariable("STRIKE_NEWS_FEED", Path.Combine(Path.GetTempPath(), "no-such-feed.rss"));
			try
			{
				using (GameRun run = Lobby())
				{
					Assert.Equal("Check Internet Connection", GameObject.Find("NewsTitleLabel").GetComponent<Text>().text);
				}
			}
			finally
			{
				// Cleared in finally so that later lobbies read the usual feed.
				Environment.SetEnvironmentVariable("STRIKE_NEWS_FEED", null);
			}
		}
	}
}
