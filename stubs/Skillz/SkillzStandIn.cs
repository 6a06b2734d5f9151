// Stand-in only, not part of the Skillz SDK: the Skillz app. It holds the tournaments that the game's developer set up
// on Skillz for each app (a name and the game parameters of each), lets the player pick one of the running app's when
// the game launches Skillz, and begins its match through the game's SkillzMatchDelegate on a later frame. The pick is
// the tournament named by PickedTournament, else by the setting STRIKE_SKILLZ_TOURNAMENT, else the app's first. When a
// match ends (score reported or aborted) the player is back in the app and leaves it for the game (OnSkillzWillExit, a
// later frame). It records how the last match ended. StartMatch begins a match without the app, for a test.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace SkillzSDK.StandIn
{
	public static class SkillzStandIn
	{
		/// <summary>A tournament listed in the Skillz app: the app it is for, its name and the game parameters that its
		/// matches carry.</summary>
		public sealed class Tournament
		{
			public Tournament(string appIdentifier, string name, string tournamentId)
			{
				AppIdentifier = appIdentifier;
				Name = name;
				GameParams = new Dictionary<string, string> { { "tournament", tournamentId } };
			}

			public string AppIdentifier { get; private set; }

			public string Name { get; private set; }

			public IReadOnlyDictionary<string, string> GameParams { get; private set; }
		}

		/// <summary>The tournaments of the apps. The "tournament" parameter is the id that the game gave the tournament
		/// when it was set up on Skillz.</summary>
		public static readonly IReadOnlyList<Tournament> Tournaments = new[]
		{
			new Tournament("com.telnolix.strikeskillz", "Ten Pin Cash", "500"),
			new Tournament("com.telnolix.strikeskillz", "Ten Pin Z Credits", "501"),
			new Tournament("com.telnolix.esportscandlepin", "Candle Pin Cash", "510"),
			new Tournament("com.telnolix.esportscandlepin", "Candle Pin Z Credits", "511"),
		};

		public const string PlayerDisplayName = "Skillz Player";

		/// <summary>The name of the tournament that the player picks at the next launch; null: the setting
		/// STRIKE_SKILLZ_TOURNAMENT, else the running app's first tournament.</summary>
		public static string PickedTournament { get; set; }

		public static bool MatchInProgress { get; private set; }

		public static Player CurrentPlayer { get; private set; }

		// The score of the last match that ended with ReportFinalScore; null if it was aborted or none has ended.
		public static int? ReportedScore { get; private set; }

		public static bool LastMatchAborted { get; private set; }

		static SkillzMatchDelegate matchDelegate;
		static int lastMatchId;

		/// <summary>SkillzCrossPlatform.LaunchSkillz: the app opens with the player signed in, shows the running app's
		/// tournaments, and the player's pick begins on a later frame.</summary>
		internal static void Launch(SkillzMatchDelegate game)
		{
			if (MatchInProgress)
			{
				Debug.LogWarning("Skillz stand-in: LaunchSkillz with a match in progress, ignored");
				return;
			}
			matchDelegate = game;
			if (CurrentPlayer == null)
				CurrentPlayer = new Player(PlayerDisplayName);

			List<Tournament> listed = Tournaments.Where(t => t.AppIdentifier == Application.identifier).ToList();
			Debug.Log("Skillz stand-in: Skillz opened for " + CurrentPlayer.DisplayName + ", tournaments: "
				+ string.Join(", ", listed.Select((t, i) => (i + 1) + ". " + t.Name)));

			string pick = PickedTournament ?? Environment.GetEnvironmentVariable("STRIKE_SKILLZ_TOURNAMENT");
			Tournament tournament = string.IsNullOrEmpty(pick)
				? listed.FirstOrDefault()
				: listed.FirstOrDefault(t => string.Equals(t.Name, pick, StringComparison.OrdinalIgnoreCase));
			if (tournament == null)
			{
				Debug.LogError("Skillz stand-in: no tournament named \"" + pick + "\"; the player leaves Skillz");
				Engine.Post(ExitToGame);
				return;
			}
			Debug.Log("Skillz stand-in: the player picks " + tournament.Name);
			Engine.Post(() => BeginMatch(tournament));
		}

		static void BeginMatch(Tournament tournament)
		{
			Match match = new Match(++lastMatchId, tournament.Name, tournament.GameParams.ToDictionary(p => p.Key, p => p.Value));
			MatchInProgress = true;
			ReportedScore = null;
			LastMatchAborted = false;
			Debug.Log("Skillz stand-in: match " + match.ID + " of " + tournament.Name + " begins");
			if (matchDelegate != null)
				matchDelegate.OnMatchWillBegin(match);
		}

		static void ExitToGame()
		{
			SkillzMatchDelegate game = matchDelegate;
			matchDelegate = null;
			if (game != null)
			{
				Debug.Log("Skillz stand-in: the player leaves Skillz");
				game.OnSkillzWillExit();
			}
		}

		/// <summary>Begins a match for a signed-in player without the app (no delegate is called).</summary>
		public static void StartMatch(string playerDisplayName)
		{
			CurrentPlayer = new Player(playerDisplayName);
			MatchInProgress = true;
			ReportedScore = null;
			LastMatchAborted = false;
		}

		// Back to the starting state: no player, no match, no outcome, no pick, the app closed.
		public static void Reset()
		{
			CurrentPlayer = null;
			MatchInProgress = false;
			ReportedScore = null;
			LastMatchAborted = false;
			PickedTournament = null;
			matchDelegate = null;
			lastMatchId = 0;
		}

		/// <summary>The match has ended (score reported or aborted): the player is back in the app, which the player
		/// leaves for the game on a later frame if the game launched it.</summary>
		internal static void EndMatch(int? score, bool aborted)
		{
			MatchInProgress = false;
			ReportedScore = score;
			LastMatchAborted = aborted;
			if (matchDelegate != null)
				Engine.Post(ExitToGame);
		}
	}
}
