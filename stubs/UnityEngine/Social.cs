// Stand-in for the Unity engine's social API (Social): calls go to the active platform; the default one never signs in.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine;

public static class Social
{
	static ISocialPlatform active;
	public static ISocialPlatform Active { get => active ??= new GameCenterPlatform(); set => active = value; }
	public static ILocalUser localUser => Active.localUser;
	public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
	public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
	public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
}
