/*
 * Tracks missions per street. The static mission sets are built once from ID lists and targets,
 * and Awake loads their saved state. After a level, CheckMissions takes each mission of the
 * current street from a Global counter, while gameplay events call the CheckMission* wrappers for
 * a single mission with a computed value. Both paths go through Progress, which only raises
 * progress up to the target, and then save every set. missionCompletedProgress is the share of
 * unlocked or claimed missions across all sets, computed at load.
 */
using System;
using UnityEngine;

// One mission set a street (missionSet1 = street 0 ...). A check compares the mission's counter with
// its target; a reached mission is unlocked (ready to claim). Saved under "MissionIsUnlocked"+set+i,
// "MissionIsClaimed"+set+i, "MissionCurrentProgress"+set+i, the keys GoogleCloudSave writes too.
public class MissionSystemManager : MonoBehaviour
{
	public static MissionSystemManager instance;
	public static string[] missIDs = { "ClearLevelsServingAllPasta", "ClearLevelsWithoutBurningADish", "ClearLevelsWith3StarsInARow", "ClearLevelsServingAllCheeseCakes" };
	public static string[] miss2IDs = { "purchaseAnUpgradeWorthAtLeast4000Coins", "ClearLevelsWithTipFromAllCustomers" };
	public static string[] miss3IDs = { "ClearLevelsWithoutLosingACustomerInARow", "ClearLevelsWithoutLosingACustomer" };
	public static string[] miss4IDs = { "DontMakeASingleCustomerSadThroughOutTheLevel", "RepeatALevelRightAfterPlayingIt" };
	public static string[] miss5IDs = { "DontLeaveTheGrillForMoreThan5SecondsThroughoutALevel", "DontLeaveASingleCustomerSadDuringALevel" };
	public static string[] miss6IDs = { "ClaimATotalOf1000CoinsAsDailyIncomeFromTheStatisticsWindow", "ClearLevelsWith3StarsInARow" };
	public static string[] miss7IDs = { "DontLoseASingleCustomerInAlevel", "ClearLevelsWithoutLosingACustomerInARowBBQ" };
	/// <summary>
	/// Static initializers run in textual order, so the ID arrays above must stay declared before
	/// these sets or Create would receive null; targets pair with IDs by position.
	/// </summary>
	public static Mission[] missionSet1 = Create(missIDs, 3, 5, 3, 3);
	public static Mission[] missionSet2 = Create(miss2IDs, 4000, 3);
	public static Mission[] missionSet3 = Create(miss3IDs, 3, 10);
	public static Mission[] missionSet4 = Create(miss4IDs, 1, 1);
	public static Mission[] missionSet5 = Create(miss5IDs, 1, 1);
	public static Mission[] missionSet6 = Create(miss6IDs, 1000, 5);
	public static Mission[] missionSet7 = Create(miss7IDs, 1, 5);
	public static float missionCompletedProgress;
	public bool missionRelatedToLevelsInPerInGameSession;

	/// <summary>
	/// Needs at least as many targets as ids; extra targets are ignored.
	/// </summary>
	static Mission[] Create(string[] ids, params int[] targets)
	{
		Mission[] set = new Mission[ids.Length];
		for (int i = 0; i < set.Length; i++)
		{
			set[i] = new Mission { title = ids[i], targetProgress = targets[i] };
		}
		return set;
	}

	/// <summary>
	/// Returns a fresh outer array that holds the same Mission objects, so changes made through it
	/// persist; index s is set s+1, which is street s.
	/// </summary>
	static Mission[][] Sets()
	{
		return new Mission[][] { missionSet1, missionSet2, missionSet3, missionSet4, missionSet5, missionSet6, missionSet7 };
	}

	void Awake()
	{
		instance = this;
		LoadMission();
	}

	public void LoadMission()
	{
		int done = 0, total = 0;
		Mission[][] sets = Sets();
		for (int s = 0; s < sets.Length; s++)
		{
			for (int i = 0; i < sets[s].Length; i++)
			{
				// Keys join the set number and the index as text: set 2, mission 1 gives
				// "MissionIsUnlocked21".
				sets[s][i].isUnlocked = PlayerPrefsX.GetBool("MissionIsUnlocked" + (s + 1) + i, false);
				sets[s][i].isClaimed = PlayerPrefsX.GetBool("MissionIsClaimed" + (s + 1) + i, false);
				sets[s][i].currentProgress = PlayerPrefs.GetInt("MissionCurrentProgress" + (s + 1) + i);
				total++;
				if (sets[s][i].isUnlocked || sets[s][i].isClaimed) done++;
			}
		}
		// Counts all 16 missions, so 4 unlocked or claimed gives 0.25; the check methods do not
		// refresh this value.
		missionCompletedProgress = (float)done / total;
	}

	void SaveMissions()
	{
		Mission[][] sets = Sets();
		for (int s = 0; s < sets.Length; s++)
		{
			for (int i = 0; i < sets[s].Length; i++)
			{
				PlayerPrefsX.SetBool("MissionIsUnlocked" + (s + 1) + i, sets[s][i].isUnlocked);
				PlayerPrefsX.SetBool("MissionIsClaimed" + (s + 1) + i, sets[s][i].isClaimed);
				PlayerPrefs.SetInt("MissionCurrentProgress" + (s + 1) + i, sets[s][i].currentProgress);
			}
		}
	}

	// The counters that CheckMissions reads after a level; -1 for missions checked by their own event.
	int Counter(string id)
	{
		switch (id)
		{
		case "ClearLevelsServingAllPasta": return Global.noOfLevelClearedConsecutivelyByServingAllPasta;
		case "ClearLevelsWithoutBurningADish": return Global.noOfLevelClearedWithoutBurningDish;
		case "ClearLevelsWith3StarsInARow": return Global.noOfLevelClearedConsecutivelyWith3Stars;
		case "ClearLevelsServingAllCheeseCakes": return Global.noOfLevelsClearedWithAllCheeseCakeServed;
		case "ClearLevelsWithTipFromAllCustomers": return Global.noOfLevelsClearedWithTipFromAllCustomers;
		case "ClearLevelsWithoutLosingACustomerInARow": return Global.noOfLevelsClearedWithoutLosingCustomerConsecutively;
		case "ClearLevelsWithoutLosingACustomer": return Global.noOfAnyLevelClearedWithoutLosingCustomer;
		case "ClearLevelsWithoutLosingACustomerInARowBBQ": return Global.noOfLevelsClearedWithoutLosingCustomerConsecutivelyBBQ;
		}
		return -1;
	}

	void Progress(Mission mission, int value)
	{
		// Finished missions and negative values, such as Counter's -1, leave the mission
		// untouched.
		if (mission.isUnlocked || mission.isClaimed || value < 0) return;
		// Progress never falls and never exceeds the target: current 2, value 1 and target 3 keep
		// 2; value 4 gives 3, which unlocks the mission.
		mission.currentProgress = Mathf.Min(Mathf.Max(mission.currentProgress, value), mission.targetProgress);
		mission.isUnlocked = mission.currentProgress >= mission.targetProgress;
	}

	void Check(int set, string id, int value)
	{
		Mission[] missions = Sets()[set];
		// The id must match a title in that set, because the found index is used directly.
		Progress(missions[Array.FindIndex(missions, m => m.title == id)], value);
		SaveMissions();
	}

	public void CheckMissions()
	{
		// Only streets 0 to 6 have mission sets.
		if (Global.cityID > 6) return;
		foreach (Mission mission in Sets()[Global.cityID])
		{
			Progress(mission, Counter(mission.title));
		}
		SaveMissions();
	}

	/// <summary>
	/// Set indexes are zero-based (1 is missionSet2, 3 is missionSet4, and so on), and the enum's
	/// name must equal the mission title.
	/// </summary>
	public void CheckMissionSet2(Mission2Ids id) { Check(1, id.ToString(), Global.upgradeCostForMission); }
	public void CheckMissionSet4(Mission4Ids id) { Check(3, id.ToString(), Global.RepetALevelRightAfterPlayingIt); }
	public void CheckMissionSet6(Mission6Ids id) { Check(5, id.ToString(), Global.TotalDailyCoinCollectInAsianStreat); }
	/// <summary>
	/// These event checks pass 1 for a level without the bad event and 0 otherwise; with target 1,
	/// a 1 unlocks the mission and a 0 changes nothing.
	/// </summary>
	public void CheckMissionForEmptyGrill(Mission5Ids id) { Check(4, id.ToString(), Global.isGrillEmptyFor5Sec ? 0 : 1); }
	public void CheckMissionForSadCustomer(Mission4Ids id) { Check(3, id.ToString(), Global.isCustomerWentSad ? 0 : 1); }
	public void CheckMissionForSadCustomerForCity5(Mission5Ids id) { Check(4, id.ToString(), Global.isCustomerWentSad ? 0 : 1); }
	public void CheckMissionForSadCustomerForCity7(Mission7Ids id) { Check(6, id.ToString(), Global.isCustomerLost ? 0 : 1); }
}
