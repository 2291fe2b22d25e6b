// Stand-in for the Google Play Games plugin (GooglePlayGames): a local sign-in that succeeds unless offline, and the saved-games client.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames;

public class PlayGamesPlatform : ISocialPlatform
{
	static PlayGamesPlatform instance;
	public static string SavesDirectory = "saves";
	public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
	public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
	internal static void Reset() => instance = null;

	public static PlayGamesPlatform Activate()
	{
		Social.Active = Instance;
		return Instance;
	}

	readonly LocalUser user = new LocalUser();
	public ILocalUser localUser => user;
	public ISavedGameClient SavedGame { get; } = new FileSavedGameClient();
	public bool IsAuthenticated() => user.authenticated;
	public void SignOut() => user.authenticated = false;
	/// <summary>
	/// Shows nothing in this stub, unlike the plugin, which opens the achievements screen.
	/// </summary>
	public void ShowAchievementsUI() { }

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		public string id => authenticated ? "g01234567890123456789" : "";

		public void Authenticate(Action<bool> callback)
		{
			if (!EngineHost.Offline) authenticated = true;
			callback?.Invoke(authenticated);
		}
	}
}
