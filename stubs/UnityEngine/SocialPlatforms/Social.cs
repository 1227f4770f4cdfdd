// Stand-in for Unity's UnityEngine.SocialPlatforms (Social, the ISocialPlatform interfaces, Impl.UserProfile/LocalUser): no sign-in
// service is rebuilt, so the default platform's user is never authenticated and its calls answer false or nothing.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	// Only passed around by the project's files.
	public interface IAchievement { }
	public interface IAchievementDescription { }
	public interface IScore { }
	public interface ILeaderboard { }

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
		public string userName { get { return m_UserName; } }
		public string id { get { return m_ID; } }
		public void SetUserName(string name) { m_UserName = name; }
		public void SetUserID(string id) { m_ID = id; }
	}

	// Authenticate goes to the active platform (Social.Active), as in Unity; the user itself is never signed in.
	public class LocalUser : UserProfile, ILocalUser
	{
		public void Authenticate(Action<bool> callback) { Social.Active.Authenticate(this, callback); }
		/// <summary>
		/// Always false in this stub, even after Social.Active is replaced by a platform whose
		/// Authenticate reports success.
		/// </summary>
		public bool authenticated { get { return false; } }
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
		/// <summary>
		/// This stub's default platform answers false or nothing, whereas Unity's Local platform,
		/// its default in the editor, signs the local user in and answers true.
		/// </summary>
		public static ISocialPlatform Active { get { return active ?? (active = new NoSocialPlatform()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
	}
}
