// Stands in for the Unity engine: Social and the UnityEngine.SocialPlatforms interfaces. There is no game service
// here: the local user is not signed in, and the service answers every request with failure.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
		void ReportProgress(Action<bool> callback);
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
		IUserProfile[] friends { get; }
		void Authenticate(Action<bool> callback);
		void LoadFriends(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}

	internal sealed class LocalUser : ILocalUser
	{
		public string userName
		{
			get { return string.Empty; }
		}

		public string id
		{
			get { return "0"; }
		}

		public bool isFriend
		{
			get { return false; }
		}

		public bool authenticated
		{
			get { return false; }
		}

		public bool underage
		{
			get { return false; }
		}

		public IUserProfile[] friends
		{
			get { return new IUserProfile[0]; }
		}

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}
	}

	internal sealed class NoPlatform : ISocialPlatform
	{
		private readonly LocalUser m_User = new LocalUser();

		public ILocalUser localUser
		{
			get { return m_User; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
			{
				callback(false);
			}
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
			{
				callback(new IAchievement[0]);
			}
		}

		public void ShowAchievementsUI()
		{
		}
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		/// <summary>
		/// The default platform fails every call. Unity's own default local platform behaves
		/// differently: its Authenticate marks the local user as authenticated and calls back with
		/// true.
		/// </summary>
		private static ISocialPlatform s_Active = new NoPlatform();

		public static ISocialPlatform Active
		{
			get { return s_Active; }
			set { s_Active = value ?? new NoPlatform(); }
		}

		public static ILocalUser localUser
		{
			get { return s_Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			s_Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			s_Active.LoadAchievements(callback);
		}

		public static void ShowAchievementsUI()
		{
			s_Active.ShowAchievementsUI();
		}
	}
}
