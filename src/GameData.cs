/*
 * Holds the AllGameData object that is saved. DefineSize replaces it with a fresh one whose arrays
 * are sized from the game's current tables, so it must run before any fields are copied in;
 * anything copied earlier is discarded.
 */
using System;
using UnityEngine;

// The cloud-save model; sits on GoogleCloudSave's object (GoogleCloudSave reads GetComponent<GameData>()).
public class GameData : MonoBehaviour
{
	public static GameData instance;
	public AllGameData allGameData = new AllGameData();

	void Awake()
	{
		instance = this;
	}

	// Sizes every array GoogleCloudSave.OnClickSaveDataButton fills.
	public void DefineSize()
	{
		string[][] missions = { MissionSystemManager.missIDs, MissionSystemManager.miss2IDs, MissionSystemManager.miss3IDs, MissionSystemManager.miss4IDs, MissionSystemManager.miss5IDs, MissionSystemManager.miss6IDs, MissionSystemManager.miss7IDs };
		allGameData = new AllGameData();
		allGameData.city = new SaveCity[Global.citiesUnlocked.Length];
		for (int i = 0; i < allGameData.city.Length; i++)
		{
			SaveCity city = allGameData.city[i] = new SaveCity();
			// Each kitchen array takes the longer of the first streets' upgrade list and one row
			// of the later streets' two-dimensional table (its second dimension), so one size fits
			// every street.
			city.products = new SaveKitchenProducts[Math.Max(UpgradeManager.productUpgradeLevel.Length, UpgradeManager.newCitiesProductUpgradeLevel.GetLength(1))];
			city.appliances = new SaveKitchenAppliances[Math.Max(UpgradeManager.applianceUpgradeLevel.Length, UpgradeManager.newCitiesApplianceUpgradeLevel.GetLength(1))];
			city.ingredients = new SaveKitchenIngredients[Math.Max(UpgradeManager.ingredientUpgradeLevel.Length, UpgradeManager.newCitiesIngredientUpgradeLevel.GetLength(1))];
			// Streets up to and including totalCitiesImplemented get one slot per entry of their
			// exteriorUpgradePerCity list; later streets get an empty array.
			city.exteriorUpgrades = new SaveExteriorUpgrades[i <= Global.totalCitiesImplemented ? UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade.Length : 0];
			// Only the first seven streets have mission lists; streets from index 7 on get empty
			// arrays.
			city.cityMissions = new SaveCityMissions[i < missions.Length ? missions[i].Length : 0];
		}
		allGameData.starsInEachLevel = new int[Global.starsAchievedPerLevel.Length];
		// One slot per custom achievement, in achIDs order.
		allGameData.saveCityAchievements = new SaveCityAchievements[CustomAchievementsManager.achIDs.Length];
		allGameData.starsAchievedPerChallangeLevel = new int[Global.starsAchievedPerChallangeLevel.Length];
		allGameData.isChallengeEnabled = new bool[Global.isChallengeEnabled.Length];
		allGameData.isChallangeUnlocked = new bool[Global.isChallangeUnlocked.Length];
		allGameData.isChallangeCompleted = new bool[Global.isChallangeCompleted.Length];
		allGameData.isChallangeRewardClaimed = new bool[Global.isChallangeRewardClaimed.Length];
		allGameData.latestChallangeLevelUnlocked = new int[Global.latestChallangeLevelUnlocked.Length];
		allGameData.isChallangedtimerEnd = new bool[Global.isChallangedtimerEnd.Length];
		allGameData.challangeTimer = new string[Global.challangeTimer.Length];
	}
}
