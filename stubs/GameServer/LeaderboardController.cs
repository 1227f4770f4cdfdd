// Stand-in for the game's HTTP server, controller Leaderboard: boards by name, kept by LeaderboardSystem.Leaderboard.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using CommanderData;
using LeaderboardSystem;

namespace GameServer
{
	public static class LeaderboardController
	{
		private static readonly Dictionary<string, Leaderboard<FlagStats>> boards = new Dictionary<string, Leaderboard<FlagStats>>();

		public static void Add(Dictionary<string, Func<NameValueCollection, object>> a)
		{
			// Positions count from 0, highest score first; -1 for a user not on the board.
			a["Leaderboard/Position"] = f => Position(f).FindIndex(x => x.IDUser == f["userID"]);
			a["Leaderboard/PositionOrMax"] = f =>
			{
				var scores = Position(f);
				int i = scores.FindIndex(x => x.IDUser == f["userID"]);
				return i < 0 ? scores.Count : i;
			};
			a["Leaderboard/Score"] = f => Position(f).Find(x => x.IDUser == f["userID"]);
			a["Leaderboard/Scores"] = f => Position(f).Skip(Math.Max(0, int.Parse(f["startPos"]))).Take(int.Parse(f["countUsers"])).ToList();
		}

		/// <summary>
		/// The board's entries in order, after a sent score is recorded for userID (kept only if
		/// higher, as Leaderboard does) and entries older than 30 days are dropped.
		/// </summary>
		private static List<FlagStats> Position(NameValueCollection f)
		{
			var board = Board(f["nameLeaderboard"]);
			if (!string.IsNullOrEmpty(f["score"]))
			{
				CommanderInfo p;
				PlayerController.Profiles.TryGetValue(f["userID"], out p);
				board.AddOrUpdateUserScore(new FlagStats { IDUser = f["userID"], NameUser = p?.Name, Score = int.Parse(f["score"]), TimeLastUpdate = DateTime.UtcNow });
			}
			board.UpdateLimit(DateTime.UtcNow);
			return board.RecalculatePosition();
		}

		private static Leaderboard<FlagStats> Board(string name)
		{
			Leaderboard<FlagStats> board;
			if (!boards.TryGetValue(name ?? "", out board))
			{
				boards[name ?? ""] = board = new Leaderboard<FlagStats>(boards.Count + 1, 1000, 30, null);
			}
			return board;
		}

		/// <summary>
		/// The opponent for userID: the lowest player at or above his score on the board, else the
		/// top one below, else any other player, else himself.
		/// </summary>
		public static string Enemy(string userID, string nameLeaderboard)
		{
			PlayerController.Find(userID);
			var scores = Board(nameLeaderboard).RecalculatePosition();
			var me = scores.Find(x => x.IDUser == userID);
			var others = scores.FindAll(x => x.IDUser != userID && PlayerController.Profiles.ContainsKey(x.IDUser));
			var enemy = others.LastOrDefault(x => me == null || x.Score >= me.Score) ?? others.FirstOrDefault();
			return enemy?.IDUser ?? PlayerController.Profiles.Keys.FirstOrDefault(x => x != userID) ?? userID;
		}

		public static void Rename(CommanderInfo p)
		{
			foreach (var board in boards.Values)
			{
				board.Scores.FindAll(x => x.IDUser == p.ID).ForEach(x => x.NameUser = p.Name);
			}
		}
	}
}
