// Stand-in for the Unity engine's social platform interfaces (UnityEngine.SocialPlatforms) and its default platform (UnityEngine.SocialPlatforms.GameCenter), whose user never signs in.
using System;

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

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public string userName => "";
		public string id => "";
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
		public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}
