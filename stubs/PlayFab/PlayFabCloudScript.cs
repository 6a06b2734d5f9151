// Stand-in for the PlayFab SDK: the title's CloudScript, which PlayFabClientAPI.ExecuteCloudScript runs on the in-memory
// PlayFabService for the logged-in player. Only the functions the game calls are here; one revision of them, so the
// Live and Latest revisions run the same code. The arguments arrive as JSON and the return value goes back as JSON
// read into PlayFab.Json.JsonObject / List<object>, as the SDK reads it. A function that throws answers with a
// JavascriptException in the result's Error, an unknown function name with CloudScriptNotFound.
//   validateRewardedVideoPrize, validateOfferWallPrize { currCode, amount }: grant the amount of the title's virtual
//     currency to the player; return { reward: { PlayFabId, VirtualCurrency, BalanceChange, Balance } }.
//   MatchResults_WinLose { matchID, winnerGameID, winnerScore, loserGameID, loserScore },
//   MatchResults_Draw { matchID, gameID1, score1, gameID2, score2 },
//   MatchResults_Forfeit { matchID, forfeitingGameID, forfeitingScore, otherGameID, otherMatchScore }: count the match
//     for both players (Wins, Losses, Draws, Forfeits; a score of 0 or more is a finished game, which updates "Best Game
//     Score" and "Bowling Average"); return each player's statistics after it under WinnerStats / LoserStats, Draws1 /
//     Draws2, Forfeits (the forfeiter) / Wins (the other player). A match id already counted is not counted again (both
//     players' games report the same match); its answer is the players' current statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;

namespace PlayFab.StandIn
{
	internal static class PlayFabCloudScript
	{
		const string WinsKey = "Wins";
		const string LossesKey = "Losses";
		const string DrawsKey = "Draws";
		const string ForfeitsKey = "Forfeits";
		const string BestGameScoreKey = "Best Game Score";
		const string BowlingAverageKey = "Bowling Average";

		sealed class ScriptException : Exception
		{
			public ScriptException(string message) : base(message)
			{
			}
		}

		delegate JToken Handler(Account caller, JObject args);

		static readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>
		{
			{ "validateRewardedVideoPrize", ValidatePrize },
			{ "validateOfferWallPrize", ValidatePrize },
			{ "MatchResults_WinLose", MatchResultsWinLose },
			{ "MatchResults_Draw", MatchResultsDraw },
			{ "MatchResults_Forfeit", MatchResultsForfeit }
		};

		// The match ids already counted (in the store file too when the service is shared).
		internal static readonly HashSet<string> countedMatches = new HashSet<string>();

		internal static void Reset()
		{
			countedMatches.Clear();
		}

		internal static ExecuteCloudScriptResult Execute(Account caller, string functionName, string parameterJson)
		{
			if (string.IsNullOrEmpty(functionName))
				throw PlayFabService.BadRequest(PlayFabErrorCode.InvalidParams, "Invalid input parameters", "FunctionName", "The FunctionName field is required.");

			ExecuteCloudScriptResult result = new ExecuteCloudScriptResult { FunctionName = functionName, Logs = new List<LogStatement>() };
			Handler handler;
			if (!handlers.TryGetValue(functionName, out handler))
			{
				result.Error = new ScriptExecutionError
				{
					Error = "CloudScriptNotFound",
					Message = "No function named " + functionName + " was found to execute"
				};
				return result;
			}

			try
			{
				JToken parsed = string.IsNullOrEmpty(parameterJson) ? null : JToken.Parse(parameterJson);
				JObject args = parsed as JObject ?? new JObject();
				result.FunctionResult = Read(handler(caller, args));
			}
			catch (ScriptException e)
			{
				result.Error = new ScriptExecutionError
				{
					Error = "JavascriptException",
					Message = "JavascriptException",
					StackTrace = "Error: " + e.Message + "\n    at handlers." + functionName + " (Script Document:1:1)"
				};
			}
			return result;
		}

		// JSON as the SDK reads it: an object is a JsonObject, an array a List<object>, a number a long or a double.
		static object Read(JToken token)
		{
			if (token == null)
				return null;
			switch (token.Type)
			{
				case JTokenType.Object:
					JsonObject obj = new JsonObject();
					foreach (JProperty property in ((JObject)token).Properties())
						obj[property.Name] = Read(property.Value);
					return obj;
				case JTokenType.Array:
					return token.Select(Read).ToList();
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					return ((JValue)token).Value;
			}
		}

		// Arguments

		static string ReadString(JObject args, string name)
		{
			JToken token = args[name];
			if (token == null || token.Type != JTokenType.String || string.IsNullOrEmpty((string)token))
				throw new ScriptException("args." + name + " must be a non-empty string");
			return (string)token;
		}

		static int ReadInt(JObject args, string name)
		{
			JToken token = args[name];
			if (token != null && token.Type == JTokenType.Integer)
			{
				long value = (long)token;
				if (value >= int.MinValue && value <= int.MaxValue)
					return (int)value;
			}
			throw new ScriptException("args." + name + " must be an integer");
		}

		static Account ReadPlayer(JObject args, string name)
		{
			string playFabId = ReadString(args, name);
			Account account = PlayFabService.FindAccount(playFabId);
			if (account == null)
				throw new ScriptException("args." + name + ": no player " + playFabId);
			return account;
		}

		// Prizes

		static JToken ValidatePrize(Account caller, JObject args)
		{
			string currencyCode = ReadString(args, "currCode");
			int amount = ReadInt(args, "amount");
			if (!PlayFabService.HasCurrency(currencyCode))
				throw new ScriptException("Unknown virtual currency " + currencyCode);
			if (amount <= 0)
				throw new ScriptException("args.amount must be positive");

			int balance;
			caller.VirtualCurrency.TryGetValue(currencyCode, out balance);
			balance += amount;
			caller.VirtualCurrency[currencyCode] = balance;
			return new JObject
			{
				["reward"] = new JObject
				{
					["PlayFabId"] = caller.PlayFabId,
					["VirtualCurrency"] = currencyCode,
					["BalanceChange"] = amount,
					["Balance"] = balance
				}
			};
		}

		// Match results

		static JToken MatchResultsWinLose(Account caller, JObject args)
		{
			return MatchResults(args, "matchID", "winnerGameID", "winnerScore", WinsKey, "WinnerStats", "loserGameID", "loserScore", LossesKey, "LoserStats");
		}

		static JToken MatchResultsDraw(Account caller, JObject args)
		{
			return MatchResults(args, "matchID", "gameID1", "score1", DrawsKey, "Draws1", "gameID2", "score2", DrawsKey, "Draws2");
		}

		static JToken MatchResultsForfeit(Account caller, JObject args)
		{
			return MatchResults(args, "matchID", "forfeitingGameID", "forfeitingScore", ForfeitsKey, "Forfeits", "otherGameID", "otherMatchScore", WinsKey, "Wins");
		}

		/// <summary>Counts a two-player match once, under each player's result, and answers both players' statistics
		/// under the keys the client reads.</summary>
		static JToken MatchResults(JObject args, string matchKey, string player1Key, string score1Key, string result1Key, string stats1Key,
			string player2Key, string score2Key, string result2Key, string stats2Key)
		{
			string matchID = ReadString(args, matchKey);
			Account player1 = ReadPlayer(args, player1Key);
			int score1 = ReadInt(args, score1Key);
			Account player2 = ReadPlayer(args, player2Key);
			int score2 = ReadInt(args, score2Key);
			if (player1 == player2)
				throw new ScriptException("A match needs two players");

			if (countedMatches.Add(matchID))
			{
				Count(player1, result1Key, score1);
				Count(player2, result2Key, score2);
			}
			return new JObject { [stats1Key] = Statistics(player1), [stats2Key] = Statistics(player2) };
		}

		// One more match under the result's statistic; a finished game (score 0 or more) also counts for the player's
		// best game and average.
		static void Count(Account account, string resultKey, int score)
		{
			int count;
			account.Statistics.TryGetValue(resultKey, out count);
			account.Statistics[resultKey] = count + 1;

			if (score < 0)
				return;
			int best;
			if (!account.Statistics.TryGetValue(BestGameScoreKey, out best) || score > best)
				account.Statistics[BestGameScoreKey] = score;
			account.ScoredGames++;
			account.ScoreTotal += score;
			account.Statistics[BowlingAverageKey] = (int)Math.Round((double)account.ScoreTotal / account.ScoredGames, MidpointRounding.AwayFromZero);
		}

		static JArray Statistics(Account account)
		{
			JArray list = new JArray();
			foreach (StatisticValue stat in PlayFabService.Statistics(account))
				list.Add(new JObject { ["StatisticName"] = stat.StatisticName, ["Value"] = stat.Value });
			return list;
		}
	}
}
