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
	public static bool DebugLogEnabled { get; set; }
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
	public void Authenticate(Action<bool> callback, bool silent = false) => user.Authenticate(callback);
	public void SignOut() => user.authenticated = false;
	public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(Reachable());
	public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback?.Invoke(Reachable());
	public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(Reachable());
	public void ShowAchievementsUI() { }
	public void ShowLeaderboardUI() { }
	bool Reachable() => user.authenticated && !EngineHost.Offline;

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; set; }
		public string id => authenticated ? "g01234567890123456789" : "";
		public string userName => authenticated ? "Player" : "";

		public void Authenticate(Action<bool> callback)
		{
			if (!EngineHost.Offline) authenticated = true;
			callback?.Invoke(authenticated);
		}
	}
}
