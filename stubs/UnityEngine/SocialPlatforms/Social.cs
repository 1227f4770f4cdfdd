// Stand-in for Unity's UnityEngine.SocialPlatforms (Social, the ISocialPlatform interfaces, Impl.UserProfile/LocalUser): no sign-in
// service is rebuilt, so the default platform's user is never authenticated and its calls answer false or nothing.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	public struct Range
	{
		public int from, count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void Authenticate(ILocalUser user, Action<bool, string> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		protected string m_UserName = "Uninitialized", m_ID = "0";
		protected bool m_IsFriend;
		protected UserState m_State = UserState.Offline;
		protected Texture2D m_Image;
		public string userName { get { return m_UserName; } }
		public string id { get { return m_ID; } }
		public bool isFriend { get { return m_IsFriend; } }
		public UserState state { get { return m_State; } }
		public Texture2D image { get { return m_Image; } }
		public void SetUserName(string name) { m_UserName = name; }
		public void SetUserID(string id) { m_ID = id; }
		public void SetIsFriend(bool value) { m_IsFriend = value; }
		public void SetState(UserState state) { m_State = state; }
		public void SetImage(Texture2D image) { m_Image = image; }
	}

	// Authenticate and LoadFriends go to the active platform (Social.Active), as in Unity.
	public class LocalUser : UserProfile, ILocalUser
	{
		IUserProfile[] m_Friends = new IUserProfile[0];
		bool m_Authenticated, m_Underage;
		public void Authenticate(Action<bool> callback) { Social.Active.Authenticate(this, callback); }
		public void Authenticate(Action<bool, string> callback) { Social.Active.Authenticate(this, callback); }
		public void LoadFriends(Action<bool> callback) { Social.Active.LoadFriends(this, callback); }
		public IUserProfile[] friends { get { return m_Friends; } }
		public bool authenticated { get { return m_Authenticated; } }
		public bool underage { get { return m_Underage; } }
		public void SetFriends(IUserProfile[] friends) { m_Friends = friends; }
		public void SetAuthenticated(bool value) { m_Authenticated = value; }
		public void SetUnderage(bool value) { m_Underage = value; }
	}

	// The default platform: nothing to sign in to; every request answers false or an empty list.
	internal sealed class NoSocialPlatform : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();
		public ILocalUser localUser { get { return user; } }
		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback?.Invoke(new IUserProfile[0]); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { callback?.Invoke(new IAchievementDescription[0]); }
		public void LoadAchievements(Action<IAchievement[]> callback) { callback?.Invoke(new IAchievement[0]); }
		public IAchievement CreateAchievement() { return null; }
		public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { callback?.Invoke(new IScore[0]); }
		public ILeaderboard CreateLeaderboard() { return null; }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void Authenticate(ILocalUser user, Action<bool> callback) { callback?.Invoke(false); }
		public void Authenticate(ILocalUser user, Action<bool, string> callback) { callback?.Invoke(false, "No social platform"); }
		public void LoadFriends(ILocalUser user, Action<bool> callback) { callback?.Invoke(false); }
		public void LoadScores(ILeaderboard board, Action<bool> callback) { callback?.Invoke(false); }
		public bool GetLoading(ILeaderboard board) { return false; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform active;
		public static ISocialPlatform Active { get { return active ?? (active = new NoSocialPlatform()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}
