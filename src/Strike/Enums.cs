/*
 * Declares fixed numeric identifiers for achievements, balls, carousel entries, game rules, game
 * types, difficulty levels, locations, pin types, play results, ranks, scenes, tournaments and
 * trophies, plus one scene-name prefix constant. Most enums set explicit values in numbered
 * blocks, so related members share a range and can be told apart by value. Several enums attach a
 * StringValue attribute that pairs a member with a text string, and some of those strings differ
 * from the member names. Three enums are marked Serializable.
 */
using UnityEngine;

namespace Strike
{
	internal static class Scenes
	{
		/// <summary>
		/// Several eSceneID strings begin with this same text, for example Mobile_Title and
		/// Mobile_Carousel. They are separate literals, so changing this constant leaves those
		/// attribute strings as they are.
		/// </summary>
		public const string platformPrefix = "Mobile_";
	}

	/// <summary>
	/// Unity stores enum fields as their integer value, so changing a number here changes what data
	/// that is already saved refers to. Adding new members with unused numbers leaves existing data
	/// unchanged.
	/// </summary>
	[System.Serializable]
	public enum eAchievement
	{
		/// <summary>
		/// Zero is the default for a field that was never set, so an unassigned achievement reads
		/// as UNDEFINED.
		/// </summary>
		UNDEFINED					= 0,
		Spare						= 2000,
		SpareStrike					= 2005,
		Strike						= 2010,
		DoubleStrike				= 2015,
		Turkey						= 2020,
		_5Bagger					= 2030,
		_10Bagger					= 2034,
		Split						= 2035,
		_7_10Split        			= 2040,
		SleeperPin					= 2050,
		GutterBall					= 2060,
		NoScoreFrame				= 2070,
		Closed10th					= 2080,
		ClosedGame					= 2085,
		_200Game					= 2089,
		_225Game       	 			= 2090,
		_250Game					= 2100,
		_275Game					= 2110,
		_300Game					= 2120,
		/// <summary>
		/// In each four-member group below, the offsets from the group's base match eLevel Easy
		/// through Expert (0 to 3). For example, 2140 + (int)eLevel.Hard (2) = 2142, which is
		/// SparesHard.
		/// </summary>
		SparesEasy          		= 2140,
		SparesMedium       	 		= 2141,
		SparesHard        	  		= 2142,
		SparesExpert            	= 2143,
		KingPinEasy					= 2150,
		KingPinMedium				= 2151,
		KingPinHard					= 2152,
		KingPinExpert				= 2153,
		SplitsEasy       	   		= 2160,
		SplitsMedium				= 2161,
		SplitsHard					= 2162,
		SplitsExpert				= 2163,
		/// <summary>
		/// These last three stand alone, spaced 10 apart, after the levelled groups.
		/// </summary>
		SeriesPlayed				= 2260,
		MegaLaneCompleted			= 2270,
		RatedTheGame				= 2280,
	}

	[System.Serializable]
	public enum eBallID
	{
		/// <summary>
		/// Zero stays free for the default, so an unset ball field reads as UNDEFINED.
		/// </summary>
		UNDEFINED                                   		= 0,
		
		/// <summary>
		/// In the house, duck pin and candle pin groups, the colour offsets are the same: Blue +0,
		/// Red +1, Green +2, Yellow +3. For example, YellowCandlePinBall = 1010 + 3 = 1013.
		/// </summary>
		BlueHouseBall   		   		       				= 10,
		RedHouseBall                               			= 11,
		GreenHouseBall                             			= 12,
		YellowHouseBall                       				= 13,
		
		BlueDuckPinBall        	 		   					= 1000,
		RedDuckPinBall                             			= 1001,
		GreenDuckPinBall                       				= 1002,
		YellowDuckPinBall                         			= 1003,
		
		BlueCandlePinBall        	 		   				= 1010,
		RedCandlePinBall                             		= 1011,
		GreenCandlePinBall                       			= 1012,
		YellowCandlePinBall                         		= 1013,
		
		/// <summary>
		/// The themed sets hold four members each, but they do not sit one per block of ten. Racing
		/// starts at 2044 right after Pro (2040 to 2043), so value / 10 gives 204 for both sets and
		/// cannot pick out the theme.
		/// </summary>
		Casino_Chip                                 		= 2010,
		Casino_Card                                 		= 2011,
		Casino_Dice                                 		= 2012,
		Casino_Dominoes                             		= 2013,
		
		Pets_Hamster                                		= 2020,
		Pets_ClownFish                              		= 2021,
		Pets_Gecko                                  		= 2022,
		Pets_Turtle                                 		= 2023,

		Planets_Moon                                		= 2030,
		Planets_Jupiter                             		= 2031,
		Planets_Mars                                		= 2032,
		Planets_Neptune                             		= 2033,
		
		Pro_RedHookSpecial                          		= 2040,
		Pro_TheFlamer                               		= 2041,
		Pro_CarbonCranker                           		= 2042,
		Pro_StrikeMaster                            		= 2043,
		
		Racing_Car                                  		= 2044,
		Racing_Motorbike                            		= 2045,
		Racing_Plane                                		= 2046,
		Racing_Powerboat                            		= 2047,
		
		RetroToys_Robot                             		= 2050,
		RetroToys_RacingCar                         		= 2051,
		RetroToys_TeddyBear                         		= 2052,
		RetroToys_Doll                              		= 2053,
		
		Sports_Basketball                           		= 2060,
		Sports_Football                             		= 2061,
		Sports_Tennis                               		= 2062,
		Sports_Baseball                             		= 2063,
		
		Tools_Carpenter                             		= 2064,
		Tools_Electrician                           		= 2065,
		Tools_Mechanic                              		= 2066,
		Tools_Plumber                               		= 2067,
		
		VideoGames_FlightStick                      		= 2080,
		VideoGames_GamesCassette                    		= 2081,
		VideoGames_JoyStick                         		= 2082,
		VideoGames_FloppyDisc                       		= 2083,
		
		Weapons_Boomerang                           		= 2084,
		Weapons_Bow                                 		= 2085,
		Weapons_Shield                              		= 2086,
		Weapons_Sword                               		= 2087,

		// eSports sepcific balls
		eSports_YellowTwister 				        		= 3000,
		/// <summary>
		/// eSports balls are spaced 10 apart from 3000, and the candle pin ball jumps to 3100.
		/// </summary>
		eSports_PurpleMonster 				        		= 3010,
		eSports_RedRocket       	 			        	= 3020,
		eSports_BlueNitro 				            		= 3030,
		eSports_GreenMachine 				        		= 3040,
		eSports_RedCandlePin 				        		= 3100,
		
	}

	

	/// <summary>
	/// INVALID and CamOFlauge both equal 0, so they compare equal, and a switch cannot have a
	/// separate case label for each.
	/// </summary>
	public enum eCPUProfileID
	{
		INVALID = 0,
		CamOFlauge = 0
	}

	/// <summary>
	/// Declaration order is not numeric order. PlayerCard (200000) is declared between Achievements
	/// (100120) and ProShop (100130), so sorting by value moves it after all the 100000-range
	/// entries.
	/// </summary>
	public enum eCarouselItemID
	{
		/// <summary>
		/// Zero is the default, so an unassigned carousel item reads as UNKNOWN.
		/// </summary>
		UNKNOWN                                 = 0,    	// DEFAULT

		Games                            		= 100000,   // SKU_Game
		News                             		= 100010,   // SKU_News
		Restore                          		= 100020,   // SKU_Restore

		HelpEmail                        		= 100060,	// SKU_HelpEmail
		HowToPlay                        		= 100065,	// SKU_HowToPlay

		RemoveAdverts                    	 	= 100110,	// SKU_RemoveAdverts

		Achievements                     		= 100120,	// SKU_StrikeAwards
		PlayerCard                       		= 200000,	// SKU_PlayerCard
		ProShop                          		= 100130,	// SKU_StrikeShop

		ImportGameCenter                 		= 100140,	// SKU_ImportGameCenter
		AccountBackUp                    		= 100150,	// SKU_BackUpRestore

		/// <summary>
		/// Play-mode entries use gaps of 5 or 10, with the rubber band variant at DuckPinBowling +
		/// 1 (300301).
		/// </summary>
		ClassicTenPinSingle              		= 300000,	// SKU_ClassicGame
		ClassicTenPinTaster              		= 300010,	// SKU_TenPinTasterGame
		ClassicTenPinSeries              		= 300015,	// SKU_TenPinSeriesGame
		OnlineVersus                     		= 3000210,	// SKU_OnlineVersus
		MiniGameTaster                   		= 300200,	// SKU_MiniGameTasterMode
		MiniGameSpares                   		= 300210,	// SKU_MiniGameSparesMode
		MiniGameSplits                   		= 300220,	// SKU_MiniGameSplitsMode
		MiniGameKingPin                  		= 300230,	// SKU_MiniGameKingPinMode
		MiniGameMegaLane                 		= 300240,	// SKU_MiniGameMegaLaneMode
		DuckPinBowling                   		= 300300,	// DuckPinBowling
		RubberBandDuckPinBowling          		= 300301,	// RubberBandDuckPinBowling
		CandlePinBowling                 		= 300310,	// CandlePinBowling
		TVGamesPack                      		= 300320,	// SKU_TV_Games_Pack

		PritelioMEApp                      		= 301000,	// SKU_PritelioME
		StrikeESportsApp                 		= 301010,	// SKU_StrikeESports

		/// <summary>
		/// Locations sit in their own 600000 range, 10 apart.
		/// </summary>
		StandardLocation                 		= 600000,	// StandardLocation
		MiniGamesLocation                		= 600010,	// MiniGamesLocation
		MegaLaneLocation                 		= 600020,	// MegaLaneLocation
	}

	/// <summary>
	/// Rules step by 10, with the rubber band variant halfway at 45 between DuckPin (40) and
	/// CandlePin (50). The same midway pattern appears in eLocation (60/65/70), eSceneID
	/// (2050/2055/2060) and eTournament (400/405/410).
	/// </summary>
	public enum eGameRules
	{
		INVALID                          		= 0,
		ClassicTenPin                    		= 10,
		MiniGame                         		= 20,
		MegaLane                         		= 30,
		DuckPin                          		= 40,
		RubberBandDuckPin                		= 45,
		CandlePin                        		= 50,
	}

	/// <summary>
	/// Types step by 10 from OpenPlay, and Skillz is set apart at 100. INVALID at 0 is the default.
	/// </summary>
	public enum eGameType
	{
		INVALID                          		= 0,
		OpenPlay                         		= 10,
		Career                           		= 20,
		MultiPlayer_HotSwap              		= 30,
		MultiPlayer_Online               		= 40,
		Skillz                           		= 100,
	}

	public enum eLevel
	{
		/// <summary>
		/// NA is -1, so default(eLevel) is Easy and not NA. Easy to Expert run 0 to 3 with no gaps,
		/// so each value fits an index into a four-entry array.
		/// </summary>
		[StringValue("Single Level")]       NA = -1,
		[StringValue("Easy")]               Easy = 0,  
		[StringValue("Medium")]             Medium = 1,
		[StringValue("Hard")]               Hard = 2,
		[StringValue("Expert")]             Expert = 3
	}

	public enum eLocation
	{
		/// <summary>
		/// Zero means the user picks, so an unset location field falls to UserChooses.
		/// </summary>
		UserChooses                      		= 0,
		StandardAlley                    		= 10,
		StandardBlueAlley                		= 20,
		BrickAlley                       		= 30,
		MegaLaneAlley                    		= 40,
		RetroAlley                       		= 50,
		DuckPinAlley                     		= 60,
		RubberBandDuckPinAlley            		= 65,
		CandlePinAlley                   		= 70,

		OnlineAlley                      		= 80,
		
		/// <summary>
		/// eSports locations start at 200, and the candle pin pair starts at 300. In each pair the
		/// ZCredits entry is the cash entry + 10.
		/// </summary>
		eSportsCashAlley                 		= 200,
		eSportsZCreditsAlley             		= 210,
		eSportsCandlePinCashAlley        		= 300,
		eSportsCandlePinZCreditsAlley    		= 310,
	}

	public enum ePinType
	{
		/// <summary>
		/// Values run 0 to 5 with no gaps, giving six pin types that fit an index into an array.
		/// Standard is the default.
		/// </summary>
		Standard                         		= 0,
		Glass                            		= 1,
		KingPin                          		= 2,
		DuckPin                          		= 3,
		RubberBandDuckPin                		= 4,
		CandlePin                        		= 5,
	}

	public enum ePlayResult
	{
		/// <summary>
		/// StillPlaying is the only member without a StringValue, and as 0 it is also the default.
		/// </summary>
		StillPlaying                     		= 0,
		/// <summary>
		/// Winner through FourthPlace equal the finishing position, so (ePlayResult)3 is
		/// ThirdPlace.
		/// </summary>
		[StringValue("Winner")]             	Winner = 1,
		[StringValue("2nd")]                  	SecondPlace = 2,
		[StringValue("3rd")]                 	ThirdPlace = 3,
		[StringValue("4th")]                 	FourthPlace = 4,
		[StringValue("Loser")]               	Loser = 5,
		[StringValue("Draw")]                	Draw = 6,
		/// <summary>
		/// The attached string is Finished, which differs from the member name Done.
		/// </summary>
		[StringValue("Finished")]            	Done = 7,
		[StringValue("Forfeited")]           	Forfeited = 8,
	}

	public enum eRank
	{
		/// <summary>
		/// New is -1, so it sorts below Club, and default(eRank) is Club rather than New. The ranks
		/// then rise by 1 up to Legend (8), so comparing values orders them.
		/// </summary>
		New 										= -1,
		Club 										= 0,
		County 										= 1,
		SemiProfessional 							= 2,
		Professional 								= 3,
		Expert 										= 4,
		Maestro 									= 5,
		Sovereign 									= 6,
		Master 										= 7,
		Legend 										= 8,
	}

	public enum eSceneID
	{
		/// <summary>
		/// NOT_USED is the only member without a StringValue.
		/// </summary>
		NOT_USED                                    = 0,
		
		/// <summary>
		/// The 100-range strings carry no Mobile_ prefix, unlike the 1000 range that follows.
		/// </summary>
		[StringValue("LoadingApp")]                 Loading                          = 100,
		[StringValue("TournamentTrophy")]           TournamentTrophy                 = 110,
		[StringValue("TV_Advert")]                  TVAdvert                         = 120,
		
		/// <summary>
		/// Every string in this 1000 range begins with Mobile_, the same text as
		/// Scenes.platformPrefix.
		/// </summary>
		[StringValue("Mobile_Title")]               Title                          	 = 1000,
		[StringValue("Mobile_Carousel")]            Carousel                       	 = 1010,
		[StringValue("Mobile_ProShop")]             ProShop                        	 = 1030,
		[StringValue("Mobile_HowToPlay")]           HowToPlay                      	 = 1040,
		
		/// <summary>
		/// The alley strings use underscores where the member names have none, for example
		/// Standard_Alley for StandardAlley.
		/// </summary>
		[StringValue("Standard_Alley")]             StandardAlley                  	 = 2000,
		[StringValue("Brick_Alley")]                BrickAlley                     	 = 2010,
		[StringValue("MegaLane_Alley")]             MegaLaneAlley                  	 = 2020,
		
		[StringValue("Retro_Alley")]                RetroAlley                     	 = 2040,
		[StringValue("DuckPin_Alley")]              DuckPinAlley                   	 = 2050,
		[StringValue("RubberBand_DuckPin_Alley")]   RubberBandDuckPinAlley         	 = 2055,
		[StringValue("CandlePin_Alley")]            CandlePinAlley                 	 = 2060,
		
		/// <summary>
		/// OnlineAlley continues the alley block 10 past CandlePinAlley.
		/// </summary>
		[StringValue("Online_Alley")]               OnlineAlley                    	 = 2070,
		
		// Alert boxes
		[StringValue("UIObject_StandardAlertBox")]              UIObject_StandardAlertBox           = 3000,
		/// <summary>
		/// Alert boxes fill the 3000 range, mostly in steps of 10, with in-between values such as
		/// 3071, 3155 and 3185.
		/// </summary>
		[StringValue("UIObject_SimpleAlertBox")]                UIObject_SimpleAlertBox             = 3010,
		[StringValue("UIObject_WarningAlertBox")]               UIObject_WarningAlertBox            = 3020,
		[StringValue("UIObject_BusyAlertBox")]                  UIObject_BusyAlertBox               = 3030,
		[StringValue("UIObject_IconAlertBox")]                  UIObject_IconAlertBox               = 3050,
		[StringValue("UIObject_RankingAlertBox")]               UIObject_RankingAlertBox            = 3060,
		[StringValue("UIObject_PlayerDetailsAlertBox")]         UIObject_PlayerDetailsAlertBox      = 3070,
		/// <summary>
		/// Only this entry and UIObject_CreateAccountAlertBox carry the Mobile_ prefix among the
		/// alert-box strings.
		/// </summary>
		[StringValue("Mobile_UIObject_ProfileNameAlertBox")]    UIObject_ProfileNameAlertBox        = 3071,
		[StringValue("UIObject_AccountRecoveryBox")]            UIObject_AccountRecoveryBox         = 3080,
		[StringValue("UIObject_GetCoins")]                      UIObject_GetCoins                   = 3090,
		[StringValue("UIObject_BallRewardOfferAlertBox")]       UIObject_BallRewardOfferAlertBox    = 3100,
		[StringValue("UIObject_SaveAlertBox")]                  UIObject_SaveAlertBox               = 3110,
		[StringValue("UIObject_ResumeAutoSaveAlertBox")]        UIObject_ResumeAutoSaveAlertBox     = 3120,
		[StringValue("UIObject_AchievementsAlertBox")]          UIObject_AchievementsAlertBox       = 3140,
		[StringValue("UIObject_RateGameAlertBox")]              UIObject_RateGameAlertBox           = 3150,
		[StringValue("UIObject_OnlineMatchUpAlertBox")]         UIObject_OnlineMatchUpAlertBox      = 3155,
		[StringValue("UIObject_RematchAlertBox")]               UIObject_RematchAlertBox            = 3160,
		[StringValue("UIObject_NewsAlertBox")]                  UIObject_NewsAlertBox               = 3170,
		/// <summary>
		/// The member name and its attribute string are spelled differently here. Renaming the
		/// member does not change the string.
		/// </summary>
		[StringValue("UIObject_PlayFabConnectionAlertBox")]     UIObject_PlayFabConnecitonAlertBox  = 3180,
		[StringValue("UIObject_GameCenterAlertBox")]            UIObject_GameCenterAlertBox         = 3185,
		/// <summary>
		/// The string names an email alert box while the member is named for account creation, so a
		/// search by one name won't find the other.
		/// </summary>
		[StringValue("Mobile_UIObject_EmailAlertBox")]            		UIObject_CreateAccountAlertBox      = 3190,
		[StringValue("UIObject_PrivacyPolicyAlertBox")]         		UIObject_PrivacyPolicyAlertBox         = 3200,
		
		// intro (these are non-animated scene overlays)
		[StringValue("UIObject_Intro")]							UIObject_Intro				       	= 4000,
		/// <summary>
		/// The intro overlays take 4000 to 4009, one value each after the base.
		/// </summary>
		[StringValue("UIObject_Intro_MiniGame")]				UIObject_Intro_MiniGame				= 4005,
		[StringValue("UIObject_Intro_MiniGame_KingPin")]		UIObject_Intro_MiniGame_KingPin		= 4006,
		/// <summary>
		/// The string uses Versus while the member name uses VS.
		/// </summary>
		[StringValue("UIObject_Intro_Versus")]					UIObject_Intro_VS					= 4007,
		[StringValue("UIObject_Intro_Online_VS")]				UIObject_Intro_Online_VS			= 4008,
		[StringValue("UIObject_Intro_eSports")]					UIObject_Intro_eSports				= 4009,
		
		// Pause UIs		
		[StringValue("UIObject_Pause")]							UIObject_Pause        				= 4010,
		/// <summary>
		/// Pause overlays sit at 4010, 4012 and 4015 within the 4010 block.
		/// </summary>
		[StringValue("UIObject_Pause_Series")]					UIObject_Pause_Series				= 4012,
		[StringValue("UIObject_Pause_Online")]					UIObject_Pause_Online				= 4015,		
		
		// Results		
		[StringValue("UIObject_Results_Classic")]				UIObject_Results_Classic       	  	= 4020,
		/// <summary>
		/// Result screens occupy 4020 to 4050, grouped by rules: classic, mini game, duck pin,
		/// classic versus, then online.
		/// </summary>
		[StringValue("UIObject_Results_TenPinTaster")]			UIObject_Results_TenPinTaster    	= 4021,
		[StringValue("UIObject_Results_Series")]				UIObject_Results_Series     		= 4022,

		[StringValue("UIObject_Results_MiniGame")]				UIObject_Results_MiniGame		    = 4025,
		[StringValue("UIObject_Results_MiniGame_Expert")]		UIObject_Results_MiniGame_Expert	= 4027,
		[StringValue("UIObject_Results_MegaLane")]				UIObject_Results_MegaLane			= 4028,
		
		[StringValue("UIObject_Results_DuckPin")]				UIObject_Results_DuckPin          	= 4030,
		[StringValue("UIObject_Results_DuckPin_VS")]			UIObject_Results_DuckPin_VS       	= 4031,
		[StringValue("UIObject_Results_DuckPin_VS34")]			UIObject_Results_DuckPin_VS34     	= 4032,

		[StringValue("UIObject_Results_Classic_VS")]			UIObject_Results_Classic_VS       	= 4040,
		[StringValue("UIObject_Results_Classic_VS34")]			UIObject_Results_Classic_VS34      	= 4041,
		
		[StringValue("UIObject_Results_Online_VS")]				UIObject_Results_Online_VS        	= 4050,
		
		// Game UI's (HUD)
		[StringValue("Mobile_UIObject_GameUI_Classic")]			UIObject_GameUI_Classic           = 4100,
		[StringValue("Mobile_UIObject_GameUI_Classic_VS")]		UIObject_GameUI_Classic_VS        = 4101,
		[StringValue("Mobile_UIObject_GameUI_Classic_VS34")]	UIObject_GameUI_Classic_VS34      = 4102,
		
		[StringValue("Mobile_UIObject_GameUI_Series")]			UIObject_GameUI_Series            = 4105,
		[StringValue("Mobile_UIObject_GameUI_TenPinTaster")]	UIObject_GameUI_TenPinTaster      = 4110,
		[StringValue("Mobile_UIObject_GameUI_MiniGame")]		UIObject_GameUI_MiniGameTaster    = 4112,
		/// <summary>
		/// This member and UIObject_GameUI_MiniGameTaster carry the same string but different
		/// numbers (4115 and 4112), so the string alone does not tell them apart.
		/// </summary>
		[StringValue("Mobile_UIObject_GameUI_MiniGame")]		UIObject_GameUI_MiniGame          = 4115,
		[StringValue("Mobile_UIObject_GameUI_MegaLane")]		UIObject_GameUI_MegaLane          = 4120,
		
		[StringValue("Mobile_UIObject_GameUI_DuckPin")]			UIObject_GameUI_DuckPin           = 4125,
		[StringValue("Mobile_UIObject_GameUI_DuckPin_VS")]		UIObject_GameUI_DuckPin_VS        = 4126,
		[StringValue("Mobile_UIObject_GameUI_DuckPin_VS34")]	UIObject_GameUI_DuckPin_VS34      = 4127,

			// eSports Game UIs
		[StringValue("UIObject_GameUI_eSports")]				UIObject_GameUI_eSports           = 4200,
		[StringValue("UIObject_GameUI_eSports_CandlePin")]		UIObject_GameUI_eSports_CandlePin = 4210,

		/// <summary>
		/// The 5000 block holds two overlays, 10 apart.
		/// </summary>
		[StringValue("UIObject_MC")]							UIObject_MC                       	= 5000,
		[StringValue("UIObject_ReplayUI")]						UIObject_ReplayUI                 	= 5010,

		// eSports Title and Alleys
		[StringValue("eSports_Title")]				eSports_Title                    				= 6000,
		/// <summary>
		/// In each eSports block, the title comes first, ZCredits alley at title + 10 and cash
		/// alley at title + 20. For example, 6000, 6010 and 6020.
		/// </summary>
		[StringValue("eSports_ZCredits_Alley")]		eSports_ZCredits_Alley                      	= 6010,
		[StringValue("eSports_Cash_Alley")]			eSports_Cash_Alley                              = 6020,

		// eSports CandlePin Title and Alleys
		[StringValue("eSports_CandlePin_Title")]                       eSports_CandlePin_Title      = 7000,
		/// <summary>
		/// The candle pin eSports block repeats the same offsets from 7000.
		/// </summary>
		[StringValue("eSports_CandlePin_ZCredits_Alley")]              eSports_CandlePin_ZCredits_Alley = 7010,
		[StringValue("eSports_CandlePin_Cash_Alley")]                  eSports_CandlePin_Cash_Alley     = 7020,
	}
	
	public enum eTournament
	{
		/// <summary>
		/// Tournaments are grouped by hundreds: classic 10 to 30, mini games 200s, versus 300s, pin
		/// variants 400s, eSports 500s. INVALID at 0 is the default.
		/// </summary>
		INVALID                          		= 0,
		ClassicTenPin_Taster             		= 10,
		ClassicTenPin_Single             		= 20,
		ClassicTenPin_Series             		= 30,
		
		MiniGame_Taster                  		= 200,
		MiniGame_Spares                  		= 210,
		MiniGame_Splits                  		= 220,
		MiniGame_KingPin                 		= 230,
		MiniGame_MegaLane                		= 240,

		ClassicTenPin_Vs_HotSwap         		= 300,
        /// <summary>
        /// Online versus sits 10 above the hot-swap versus entry.
        /// </summary>
        ClassicTenPin_Vs_Online          		= 310,
		
		DuckPinBowling                   		= 400,
		/// <summary>
		/// Each hot-swap variant of a pin game is its base + 1, for example 400 and 401.
		/// </summary>
		DuckPinBowling_Vs_HotSwap        		= 401,

		RubberBand_DuckPinBowling        		= 405,
		/// <summary>
		/// RubberBank_DuckPinBowling_Vs_HotSwap is 406, the hot-swap partner of
		/// RubberBand_DuckPinBowling (405) by the same +1 rule.
		/// </summary>
		RubberBank_DuckPinBowling_Vs_HotSwap   	= 406,
		
		CandlePinBowling                 		= 410,
		CandlePinBowling_Vs_HotSwap      		= 411,

		/// <summary>
		/// In each eSports pair, ZCredits is cash + 1, unlike eLocation, where the pairs differ by
		/// 10.
		/// </summary>
		eSports_ClassicTenPin_Cash       		= 500,
		eSports_ClassicTenPin_ZCredits       	= 501,

		eSports_CandlePin_Cash       			= 510,
		eSports_CandlePin_ZCredits       		= 511,
	}

	//Trophy levels
	[System.Serializable]
	public enum eTrophy
	{
		/// <summary>
		/// Numeric order differs from declaration order here: TotalAchievements (30) is below Club
		/// (1000), so ordering by value puts it before Club.
		/// </summary>
		NoTrophy						= 0,
		Club							= 1000,
		TotalAchievements				= 30,
	}

}
