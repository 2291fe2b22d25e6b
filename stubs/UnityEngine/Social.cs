// Stand-in for the Unity engine's social API (Social): calls go to the active platform; the default one never signs in.
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

namespace UnityEngine;

public static class Social
{
	static ISocialPlatform active;
	public static ISocialPlatform Active { get => active ??= new GameCenterPlatform(); set => active = value; }
	public static ILocalUser localUser => Active.localUser;
	public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
}
