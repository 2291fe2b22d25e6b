/*
 * Callers name one achievement to check. Reached compares a counter from Global, MenuSystem or
 * CustomAchievementsManager with the achievement's goal, and the reported list keeps each
 * achievement from being logged twice.
 */
using System.Collections.Generic;
using UnityEngine;

// Google Play achievements: a check compares the game's counters with the achievement's goal and
// reports a reached one once.
public class GPAchievementManager : MonoBehaviour
{
	public static GPAchievementManager instance;
	/// <summary>
	/// Held in memory only; it is not saved.
	/// </summary>
	static List<GPAchievementID> reported = new List<GPAchievementID>();

	void Awake()
	{
		instance = this;
	}

	public void CheckGPAchievement(GPAchievementID id)
	{
		if (Reached(id) && !reported.Contains(id))
		{
			reported.Add(id);
			Debug.Log("Google Play achievement unlocked: " + id);
		}
	}

	bool Reached(GPAchievementID id)
	{
		switch (id)
		{
		case GPAchievementID.playFor1HourStraight: return MenuSystem.gameTimer >= 3600f;
		case GPAchievementID.loseALevel3TimesInARow: return Global.totalNoOfTimesLevelFailed >= 3;
		// The streak achievements share one counter: a streak of 16 meets 5 and 15 but not 30.
		case GPAchievementID.complete5LevelsWithoutBurningDishInARow: return Global.noOfLevelClearedWithoutBurningDishInARow >= 5;
		case GPAchievementID.complete15LevelsWithoutBurningDishInARow: return Global.noOfLevelClearedWithoutBurningDishInARow >= 15;
		case GPAchievementID.complete30LevelsWithoutBurningDishInARow: return Global.noOfLevelClearedWithoutBurningDishInARow >= 30;
		case GPAchievementID.Complete200Levels: return CustomAchievementsManager.LevelsWithStars(1) >= 200;
		case GPAchievementID.complete20LevelsInADay: return Global.noOfLevelCompletedInADay >= 20;
		// Street indices 0, 3, 4 and 5 pair each all-stars achievement with its street's counts.
		case GPAchievementID.completeEveryLevelInPastaStreetWith3Stars: return Global.allStarLevelsCountPerCity[0] >= Global.totalLevelsPerCity[0];
		case GPAchievementID.CompleteAllLevelsInBakerStreetWith3Stars: return Global.allStarLevelsCountPerCity[3] >= Global.totalLevelsPerCity[3];
		case GPAchievementID.CompleteAllLevelsinSandwichStreetWith3Stars: return Global.allStarLevelsCountPerCity[4] >= Global.totalLevelsPerCity[4];
		case GPAchievementID.CompleteAllLevelsInAsianStreetWith3Stars: return Global.allStarLevelsCountPerCity[5] >= Global.totalLevelsPerCity[5];
		case GPAchievementID.spend50Gems: return Global.totalGemsSpent >= 50;
		case GPAchievementID.Spend2000diamonds: return Global.totalGemsSpent >= 2000;
		}
		// Any other ID is never reached.
		return false;
	}
}
