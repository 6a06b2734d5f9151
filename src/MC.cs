/*
 * Announces play on screen through two animated labels and an achievement label: a general label
 * for turns, countdown warnings and game endings, and a score label for throw results and
 * countdown seconds. The public methods map to play events, and most of them first hide both
 * labels through ClearAllMsgs before showing new text. Throw results branch on the game's rules.
 * The colour overloads share state: a coloured message leaves that colour on its label until a
 * default-colour overload restores the value captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MC : MonoBehaviour {
	public MCLabel	generalLabel;
	public MCLabel	scoreLabel;
	public Text		achievementLabel;	
	
	/// <summary>
	/// Replaced in Start with the current match's quotes; the mini-game picks one by frame index,
	/// wrapping round.
	/// </summary>
	public string[] successQuotes;			// quotes we say when we clear all pins.
	
	/// <summary>
	/// Read from the labels in Awake, before any message recolours them, so the overloads without a
	/// colour argument can undo a red message.
	/// </summary>
	private Color defaultGeneralColour;
	private Color defaultScoreColour;

	public AudioSource missedSFX;
	public AudioSource throwTimerSFX;
	
	private void Awake() {
		
		defaultGeneralColour	= generalLabel.text.color;
		defaultScoreColour		= scoreLabel.text.color;
		
	}
	
	private void Start() {
		// All three start hidden; the general and score labels come back when MCLabel.Show
		// reactivates them.
		generalLabel.gameObject.SetActive(false);
		scoreLabel.gameObject.SetActive(false);
		achievementLabel.gameObject.SetActive(false);

		successQuotes = TournamentController.instance.CurrentMatchState().mcSuccesQuotes;

	}
	
	private void OnEnable() {
		// Paired with the removal in OnDisable so a disabled MC stops receiving achievement events
		// and the static event drops its handler.
		AchievementsJudicator.newAchievementEvent += OnNewAchievement;	
	}
	
	private void OnDisable() {
		AchievementsJudicator.newAchievementEvent -= OnNewAchievement;
	}
	
	protected void DisplayGeneralMsg(string mainText, string subText, Color mainColour) {	
		generalLabel.text.color = mainColour;
		generalLabel.Show(mainText, subText);
	}
	
	/// <summary>
	/// Two-argument and one-argument forms reset to the default colour; the one-argument form also
	/// blanks the subtitle through MCLabel.Show(msg).
	/// </summary>
	protected void DisplayGeneralMsg(string mainText, string subText) {
		generalLabel.text.color = defaultGeneralColour;
		generalLabel.Show(mainText, subText);
	}
	
	protected void DisplayGeneralMsg(string mainText) {
		generalLabel.text.color = defaultGeneralColour;
		generalLabel.Show(mainText);
	}
	
	protected void DisplayScoreMsg(string mainText, string subText, Color mainColour) {
		scoreLabel.text.color = mainColour;
		scoreLabel.Show(mainText, subText);
	}
	
	protected void DisplayScoreMsg(string mainText, string subText) {
		scoreLabel.text.color = defaultScoreColour;
		scoreLabel.Show(mainText, subText);
	}
	
	protected void DisplayScoreMsg(string mainText) {
		scoreLabel.text.color = defaultScoreColour;
		scoreLabel.Show(mainText);
	}
	
	/// <summary>
	/// Only the general and score labels are hidden; the achievement label is left as it is.
	/// </summary>
	protected void ClearAllMsgs() {
		generalLabel.Hide();
		scoreLabel.Hide();
	}
	
	public void NewGame() {
		ClearAllMsgs();
	}
	
	public void StartGame(MatchState matchState, PlayerController player) {
		ClearAllMsgs();

		// If we've only got one player, there's a whole bunch of stuff we can display:
		if (matchState.profiles.Count == 1) {
			// Single player: "Start", with the first player's games count as the subtitle when the
			// match has several games, so three recorded games give "Game 3".
			string subText = null;

			if (matchState.totalGames>1) {
				subText = string.Format("Game {0}", matchState.matchInfos[0].games.Count);
			}
			DisplayGeneralMsg("Start", subText);

		} else { // This is the multiplayer force-spotlight mode;
			DisplayGeneralMsg(player.name, "To Bowl");
		}
	}
	
	public void StartFrame() {
		ClearAllMsgs();
	}
	
	public void StartThrow(MatchState matchState, PlayerController player) {
		if (matchState.gameType == Strike.eGameType.MultiPlayer_Online) {
			// Online play announces only on the first frame with at most one throw, and only for
			// players numbered above 1; player 1 then keeps whatever is shown, since nothing is
			// cleared. Every later throw just clears.
			if (player.matchInfo.LastGame.frames.Count == 1 && player.matchInfo.LastFrame.throws.Count <= 1) {
				if (player.playerNumber > 1) {
					ClearAllMsgs();
					DisplayGeneralMsg(player.name, "To Bowl");
				} else {					
				}
			} else {
				ClearAllMsgs();
			}
		} else if (matchState.gameType == Strike.eGameType.MultiPlayer_HotSwap) {
			ClearAllMsgs();

			// Hot-swap names the bowler whenever the current frame holds at most one throw.
			if (player.matchInfo.LastFrame.throws.Count <= 1) {
				DisplayGeneralMsg(player.name, "To Bowl");
			}
		} else {
			ClearAllMsgs();
			
			// Standard rule sets show nothing here; MiniGame and MegaLane show the frame number on
			// its first throw, MegaLane adding the pin count, e.g. 1 gives "1 Pin" and 6 gives "6
			// Pins".
			switch (player.matchInfo.LastGame.gameRules) {
				case Strike.eGameRules.ClassicTenPin:
				case Strike.eGameRules.DuckPin:
				case Strike.eGameRules.RubberBandDuckPin:
				case Strike.eGameRules.CandlePin:
					break;
				
				case Strike.eGameRules.MiniGame:
					if (player.matchInfo.LastFrame.throws.Count <= 1) {
						DisplayGeneralMsg("Frame " + player.matchInfo.LastGame.LastFrameNumber());
					}					
					break;
				
				case Strike.eGameRules.MegaLane:
					if (player.matchInfo.LastFrame.throws.Count <= 1) {
						int maxPins		= player.matchInfo.LastThrow.StartingPinLayout.MaxPinNumberAllowed;
						string pinText 	= maxPins + " Pin";
						
						if (maxPins != 1) {
							pinText += "s";
						}
						
						DisplayGeneralMsg("Frame " + player.matchInfo.LastGame.LastFrameNumber(), pinText);
					}
					break;
			}
		}
	}
	
	public void StartedMovingBall(PlayerController bowler) {
		ClearAllMsgs();
	}
	
	/// <summary>
	/// RubberBandDuckPin shares the ten-pin handler while DuckPin and CandlePin share the duck-pin
	/// one; a rule value not listed shows nothing.
	/// </summary>
	public void PinNumbersToppled(PlayerController bowler) {
		PlayerGameInfo	game 	= bowler.matchInfo.LastGame;
		switch (game.gameRules) {
		case Strike.eGameRules.ClassicTenPin:
		case Strike.eGameRules.RubberBandDuckPin:
			PinNumbersToppledInClassicTenPin(bowler);
			break;
			
		case Strike.eGameRules.DuckPin:
		case Strike.eGameRules.CandlePin:
			PinNumbersToppledInDuckPin(bowler);	
			break;
			
		case Strike.eGameRules.MiniGame:
			PinNumbersToppledInMiniGame(bowler);
			break;
			
		case Strike.eGameRules.MegaLane:
			PinNumbersToppledInMegaLaneMiniGame(bowler);
			break;
		
		}
	}
	
	/// <summary>
	/// All pins down gives Spare or Strike with a streak subtitle, a gutter ball from a full rack
	/// gives GutterBall, and anything else gives the throw's points.
	/// </summary>
	private void PinNumbersToppledInClassicTenPin(PlayerController playerController) {
		PlayerGameInfo	game 		= playerController.matchInfo.LastGame;
		PlayerFrameInfo	frame		= playerController.matchInfo.LastFrame;
		PlayerThrowInfo	throw_ 		= playerController.matchInfo.LastThrow;
		
		string mainText = string.Empty;
		string subText = string.Empty;

		if (throw_.AreAllPinsToppled()) {
			// IndexOf is zero-based, so adding one gives a one-based frame number, e.g. index 3 is
			// frame 4.
			int frameNumber		= game.frames.IndexOf(frame)+1;
			int strikesInARow 	= GameRulesJudicator.StrikesInARowAtFrameNumber(game, frameNumber);

			if (strikesInARow == 0) {
				mainText = "Spare!";
			} else {
				mainText = "Strike!";
			}
				
			switch (strikesInARow) {
				case 0:
					// For a spare the subtitle names the split of the layout the throw started
					// from.
					subText = SplitsChecker.SplitName(throw_.StartingPinLayout);
					break;
					
				case 1:
					subText = string.Empty;
					break;
					
				case 2:
					subText = "Double!";
					break;
					
				case 3:
					subText = "Turkey!";
					break;
					
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
					subText = (strikesInARow) + "in a row!!";
					break;
					
				// Twelve replaces the main text and leaves the subtitle empty; streaks above 12
				// match no case and keep just "Strike!".
				case 12:
					mainText = "Perfect Game!!!";
					break;
			}
				
		} else if (throw_.ballLandedInGutter && throw_.StartingPinLayout.IsFullRack() && throw_.ToppledPinLayout.TotalPins == 0) {
			// Needs all three conditions, so a gutter ball after pins have already fallen drops to
			// the pin count, e.g. "0 Pins".
			mainText = "GutterBall";
		} else {
			// Any value but one is pluralised: 1 gives "1 Pin", 0 gives "0 Pins", 7 gives "7
			// Pins".
			mainText = string.Empty + GameRulesJudicator.PointsForThrow(throw_);
			mainText += " Pin";
			
			if (GameRulesJudicator.PointsForThrow(throw_) != 1) {
				mainText += "s";
			}
		}
		
		// Clearing also removes any turn announcement from the general label when the result
		// appears.
		ClearAllMsgs();
		DisplayScoreMsg(mainText, subText);
	}
	
	private void PinNumbersToppledInDuckPin(PlayerController playerController) {
		PlayerGameInfo	game		= playerController.matchInfo.LastGame;
		PlayerFrameInfo	frame		= playerController.matchInfo.LastFrame;
		PlayerThrowInfo	throw_ 		= playerController.matchInfo.LastThrow;

		string mainText = string.Empty;
		string subText = string.Empty;

		// Same as the ten-pin handler, except that all pins down on a frame's third throw is not
		// called a spare or strike and drops to the gutter and pin-count branches.
		if (throw_.AreAllPinsToppled() && frame.throws.Count != 3) {
			int frameNumber		= game.frames.IndexOf(frame)+1;
			int strikesInARow 	= GameRulesJudicator.StrikesInARowAtFrameNumber(game, frameNumber);
			
			if (strikesInARow == 0) {
				mainText = "Spare!";
			} else {
				mainText = "Strike!";
			}
			
			switch (strikesInARow) {
				case 0:
					subText = SplitsChecker.SplitName(throw_.StartingPinLayout);
					break;
					
				case 1:
					subText = string.Empty;
					break;
					
				case 2:
					subText = "Double!";
					break;
					
				case 3:
					subText = "Turkey!";
					break;
					
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
					subText = (strikesInARow) + "in a row!!";
					break;
					
				case 12:
					mainText = "Perfect Game!!!";
					break;
			}
		
		} else if (throw_.ballLandedInGutter && throw_.StartingPinLayout.IsFullRack() && throw_.ToppledPinLayout.TotalPins == 0) {
			mainText = "GutterBall";
			
		} else {
			mainText = string.Empty + GameRulesJudicator.PointsForThrow(throw_);
			mainText += " Pin";
			
			if (GameRulesJudicator.PointsForThrow(throw_) != 1) {
				mainText += "s";
			}				
		}

		ClearAllMsgs();
		DisplayScoreMsg(mainText, subText);
	}
	
	private void PinNumbersToppledInMiniGame(PlayerController playerController) {
		PlayerGameInfo	game		= playerController.matchInfo.LastGame;
		PlayerFrameInfo	frame		= playerController.matchInfo.LastFrame;
		
		// Count minus one is the zero-based index of the latest frame, used only to pick a quote.
		int frameNumber	= game.frames.Count-1; // we've got to subtract one because we're getting the frame Number
		ClearAllMsgs();
		
		if (frame.isCleared) {
			
			// Repeated subtraction wraps the index into the quote array like a modulo: index 7
			// with three quotes becomes 1.
			while (frameNumber >= successQuotes.Length) {
				frameNumber -= successQuotes.Length;
			}
			
			 // Pick a Success Quote to show.
			string successMsg = successQuotes[frameNumber];
			
			DisplayScoreMsg(successMsg);

		} else {
			// A failed frame shows red "Missed" with balls left: 3 gives "3 balls left", 1 gives
			// "1 ball left", zero or less gives no subtitle.
			string mainText	= "Missed";
			string subText	= null;
			
			if (game.totalAttemptsRemaining > 1) {
				subText = game.totalAttemptsRemaining + " balls left";
			} else if (game.totalAttemptsRemaining == 1) {
				subText = "1 ball left";
			} else {
				subText = null;
			}
			
			DisplayScoreMsg(mainText, subText, Color.red);
			missedSFX.Play();
		}
	}
	
	/// <summary>
	/// Clearing shows only "Frame Clear!"; otherwise the gutter or pin-count text pairs with balls
	/// left, worded as in the mini-game miss but in the default colour.
	/// </summary>
	private void PinNumbersToppledInMegaLaneMiniGame(PlayerController playerController) {
		PlayerGameInfo	game		= playerController.matchInfo.LastGame;
		PlayerThrowInfo	throw_		= playerController.matchInfo.LastThrow;
		
		string mainText = string.Empty;
		string subText = string.Empty;
		
		if (throw_.AreAllPinsToppled()) {
			mainText = "Frame Clear!";
		} else {
			
			if (throw_.ballLandedInGutter && throw_.StartingPinLayout.IsFullRack() && throw_.ToppledPinLayout.TotalPins == 0) {
				mainText = "GutterBall";
			} else {
				mainText = string.Empty + GameRulesJudicator.PointsForThrow(throw_);
				mainText += " Pin";
				
				if (GameRulesJudicator.PointsForThrow(throw_) != 1) {
					mainText += "s";
				}
			}

			if (game.totalAttemptsRemaining > 1) {
				subText = game.totalAttemptsRemaining + " balls left";
			} else if (game.totalAttemptsRemaining == 1) {
				subText = "1 ball left";
			} else {
				subText = null;
			}
		}
		ClearAllMsgs();
		DisplayScoreMsg(mainText, subText);
	}
	
	/// <summary>
	/// Nothing at zero or below; at exactly five both labels clear and "Hurry Up!" names the
	/// bowler; from five down to one the score label shows the seconds and the tick plays. Later
	/// ticks don't clear, so the warning stays beside the count.
	/// </summary>
	public void ThrowTimerUpdated(int secondsRemaining, PlayerController bowler) {
		if (secondsRemaining <= 0) { return; }
		
		if (secondsRemaining == 5) {
			ClearAllMsgs();
			
			DisplayGeneralMsg("Hurry Up!", bowler.name);
		}
		
		if (secondsRemaining <= 5) {
			DisplayScoreMsg(string.Format("{0}", secondsRemaining));

			throwTimerSFX.Play();
		}
	}
	
	public void ThrowTimerCancelled() {
		ClearAllMsgs();
	}
	
	public void FailedToLaunchBallInTime() {
		ClearAllMsgs();
		
		// Stays red on the general label until a default-colour general message resets it.
		DisplayGeneralMsg("Out of Time!", "No Score", Color.red);
	}
	
	public void GameOver(MatchState matchState) {
		// Uses the match-wide rules, not the per-player game that the throw handlers read.
		switch (matchState.gameRules) {
			case Strike.eGameRules.ClassicTenPin:
			case Strike.eGameRules.DuckPin:
			case Strike.eGameRules.RubberBandDuckPin:
			case Strike.eGameRules.CandlePin:
			
				ClearAllMsgs();
			
				// Multi-game matches show the first player's games count; one player in a single
				// game sees the score; otherwise just "Finished".
				if (matchState.totalGames > 1) {
					DisplayGeneralMsg("Finished", string.Format("Game {0}", matchState.matchInfos[0].games.Count));
					
				} else if (matchState.profiles.Count == 1) {
					PlayerGameInfo finishedGameInfo = matchState.matchInfos[0].LastGame;
					DisplayGeneralMsg("Finished", string.Format("You Scored {0}", ScoreFormatter.ScoreDescription(finishedGameInfo)));
					
				} else {
					DisplayGeneralMsg("Finished");
				}
				break;
				
			case Strike.eGameRules.MiniGame:
			case Strike.eGameRules.MegaLane:
				// Reads only the first player's last game; clearing every frame gives e.g. "With 2
				// Balls remaining" or "With 1 Ball remaining", otherwise "Game Over".
				PlayerGameInfo gameInfo = matchState.matchInfos[0].LastGame;
				
				string mainText = null;
				string subText = null;
				if (gameInfo.AreAllFramesCleared()) {
					mainText = "MiniGame Completed!";
					subText = "With " + gameInfo.totalAttemptsRemaining + " Ball";
					if (gameInfo.totalAttemptsRemaining != 1) {
						subText += 's';
					}
					subText += " remaining";
				} else {
					mainText = "Game Over";
					subText = "No balls left";
				}
				ClearAllMsgs();
				DisplayGeneralMsg(mainText, subText);
				break;
		}
		
		
	}
	
	public void ShowMedalWon() {
		ClearAllMsgs();	
	}
	
	public void ShowResults() {
		ClearAllMsgs();
	}
	
	/// <summary>
	/// The label stays up; nothing here hides it again after Start.
	/// </summary>
	public void OnNewAchievement(object sender, System.EventArgs e) {
		achievementLabel.gameObject.SetActive(true);
	}
	
}
