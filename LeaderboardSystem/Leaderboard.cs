/*
 * Keeps an in-memory list of entries, capped by count and by age. New entries and higher scores
 * come in through AddOrUpdateUserScore, and stale entries leave through UpdateLimit.
 * RecalculatePosition sorts the list by descending score. Both removal paths report the dropped
 * entries through onRemoveUsers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LeaderboardSystem
{

	public class Leaderboard<T> where T : ILeaderboardUser
	{

		public int ID { get; private set; }

		private int limitUsers;

		private DateTime limitDate;
		private int day;

		public List<T> Scores { get; private set; }

		public Action<int, T> onAddOrUpdateUser;
		public Action<List<T>> onRemoveUsers;

		public Leaderboard(int id, int limitUsers, int day, IEnumerable<T> list)
		{
			this.ID = id;
			this.limitUsers = limitUsers;
			this.day = day;
			if(list == null)
        	{
				list = new List<T>();
            }
			this.Scores = list.ToList();
		}

     

		public List<T> RecalculatePosition() 
		{ 
			// Ties compare equal, and List.Sort is unstable, so tied entries may swap places
			// between calls.
			Scores.Sort((a, b) => {  return a.Score == b.Score ? 0 : a.Score > b.Score ? -1 : 1; });
			return Scores;
		}

		public List<T> UpdateLimit(DateTime now)
		{
			// With day = 7 and now at noon on a Friday, entries last updated before noon on the
			// previous Friday are removed.
			limitDate = now.AddDays( -day );
			var list = Scores.FindAll(x => x.TimeLastUpdate < limitDate);
			Scores.RemoveAll(x => x.TimeLastUpdate < limitDate);
			if(onRemoveUsers != null)
			{
				onRemoveUsers(list);
            }
			return list;
		}

		public void AddOrUpdateUserScore(T user)
		{

			var u = Scores.FirstOrDefault((x) => { return x.IDUser == user.IDUser; });
			// On a full board a new user drops every entry tied at the lowest score, not just one,
			// so the count can fall well below the limit.
			if (u == null && Scores.Count >= limitUsers)
			{
				int minScore = Scores.Min(x=>x.Score);
				// A newcomer scoring below the lowest entry is rejected, and no callback fires.
				if (minScore > user.Score)
					return;
				List<T> list = Scores.FindAll(x => x.Score <= minScore);
				Scores.RemoveAll(x => x.Score <= minScore);

				if(onRemoveUsers != null)
				{
					onRemoveUsers(list);
				}
			}

			if (u == null)
				Scores.Add(user);
			else if (u.Score < user.Score)
			{
				// An existing entry is overwritten only by a strictly higher score, yet
				// onAddOrUpdateUser still fires with the submitted user.
				u.Copy(user);
			}

			if(onAddOrUpdateUser != null)
			{
				onAddOrUpdateUser(ID, user);
			}

		}

   
	}
}
