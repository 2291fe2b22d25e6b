/*
 * Each achievement is the entry of customAchievements at its enum index, built from achIDs and
 * targets. Awake loads the saved state, CheckAchievements refreshes one entry from Global's
 * counters, and SaveCustomAchievements writes the entries back.
 */
using UnityEngine;

// The game's own achievements: each compares a lifetime counter with its target; a reached one is
// unlocked (ready to claim). Saved under "isUnlocked"+i, "isClaimed"+i, "currentProgress"+i, the
// keys GoogleCloudSave writes too.
public class CustomAchievementsManager : MonoBehaviour
{
	public static CustomAchievementsManager instance;
	public static string[] achIDs = { "completeFirstLevel", "complete25Levels", "get3StarsIn10Levels", "spend10000Coins", "spend100Gems", "earn50000Coins", "unlock10Items", "serve500Customers" };
	/// <summary>
	/// Must match achIDs entry for entry, because Create pairs the two arrays by index.
	/// </summary>
	static int[] targets = { 1, 25, 10, 10000, 100, 50000, 10, 500 };
	public static int noOfAchievements = achIDs.Length;
	/// <summary>
	/// Static initializers run in text order, so achIDs and targets already hold their values when
	/// Create runs.
	/// </summary>
	public static CustomAchievement[] customAchievements = Create();
	public static float achievementCompletedProgress;

	static CustomAchievement[] Create()
	{
		CustomAchievement[] list = new CustomAchievement[achIDs.Length];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new CustomAchievement { title = achIDs[i], targetProgress = targets[i] };
		}
		return list;
	}

	void Awake()
	{
		instance = this;
		LoadCustomAchievements();
	}

	public static int LevelsWithStars(int stars)
	{
		int count = 0;
		foreach (int s in Global.starsAchievedPerLevel)
		{
			if (s >= stars) count++;
		}
		return count;
	}

	int Progress(CustomAchievementsIDs id)
	{
		switch (id)
		{
		// Both level achievements count levels with at least one star, against targets of 1 and
		// 25.
		case CustomAchievementsIDs.completeFirstLevel: case CustomAchievementsIDs.complete25Levels: return LevelsWithStars(1);
		case CustomAchievementsIDs.get3StarsIn10Levels: return LevelsWithStars(3);
		case CustomAchievementsIDs.spend10000Coins: return Global.totalCoinsSpent;
		case CustomAchievementsIDs.spend100Gems: return Global.totalGemsSpent;
		case CustomAchievementsIDs.earn50000Coins: return Global.totalCoinsEarnedThroughoutTheGame;
		case CustomAchievementsIDs.unlock10Items: return Global.totalNumberOfItemsUnlocked;
		default: return Global.totalNoOfCustomersServed;
		}
	}

	public void CheckAchievements(CustomAchievementsIDs id)
	{
		CustomAchievement a = customAchievements[(int)id];
		// Unlocked or claimed entries stay frozen.
		if (a.isUnlocked || a.isClaimed) return;
		// Progress is capped at the target: 30 starred levels against complete25Levels stores 25
		// and unlocks it.
		a.currentProgress = Mathf.Min(Progress(id), a.targetProgress);
		a.isUnlocked = a.currentProgress >= a.targetProgress;
	}

	public void LoadCustomAchievements()
	{
		int done = 0;
		for (int i = 0; i < noOfAchievements; i++)
		{
			customAchievements[i].isUnlocked = PlayerPrefsX.GetBool("isUnlocked" + i, false);
			customAchievements[i].isClaimed = PlayerPrefsX.GetBool("isClaimed" + i, false);
			// Missing keys read as false and 0, so a fresh save starts with nothing done.
			customAchievements[i].currentProgress = PlayerPrefs.GetInt("currentProgress" + i);
			if (customAchievements[i].isUnlocked || customAchievements[i].isClaimed) done++;
		}
		// The share of entries unlocked or claimed: 2 of 8 gives 0.25.
		achievementCompletedProgress = (float)done / noOfAchievements;
	}

	public void SaveCustomAchievements()
	{
		for (int i = 0; i < noOfAchievements; i++)
		{
			PlayerPrefsX.SetBool("isUnlocked" + i, customAchievements[i].isUnlocked);
			PlayerPrefsX.SetBool("isClaimed" + i, customAchievements[i].isClaimed);
			PlayerPrefs.SetInt("currentProgress" + i, customAchievements[i].currentProgress);
		}
	}
}
