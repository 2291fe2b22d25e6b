// Stand-in for the Unity engine's social platform interfaces (UnityEngine.SocialPlatforms) and its default platform (UnityEngine.SocialPlatforms.GameCenter), whose user never signs in.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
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
		void ShowAchievementsUI();
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser => this;
		public string id => "";
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		public void ShowAchievementsUI() { }
	}
}
