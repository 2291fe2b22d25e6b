using UnityEngine;

public static class CustSupport
{
	// Keeps a copy of the player's progress for customer support to restore lost data from.
	public static void SavePlayerLostData()
	{
		PlayerPrefs.SetString("PlayerLostData", "TC=" + GameManager.TC + ";TG=" + GameManager.TG + ";PL=" + PlayerExperience.PL + ";PX=" + PlayerExperience.PX + ";levels=" + string.Join(",", Global.latestLevelUnlocked));
	}

	// The street's special dish among its products: slot 5 on street 0, 0 on street 6, 2 elsewhere.
	public static int SpecialDishSlot(int cityID)
	{
		return cityID == 0 ? 5 : cityID == 6 ? 0 : 2;
	}

	// After a cloud restore or on reaching the dish's level: a street's special dish is unlocked and full once its unlock level is reached.
	public static void UnlockItemsAccordingToLevelProgressionPerCity(int cityID, int latestLevelUnlocked)
	{
		int slot = SpecialDishSlot(cityID);
		if (cityID > 6 || latestLevelUnlocked < UpgradeManager.productUpgradePerCity[cityID].productUpgrade[slot].unlockLevel)
		{
			return;
		}
		switch (cityID)
		{
		case 0: Global.IsSpecialItem_2_Unlocked = 1; Global.SI_2_Count = UpgradeManager.maxSI2; break;
		case 1: Global.ChocolateTruffleUnlocked = 1; Global.ChocolateTruffleCount = UpgradeManager.maxCountChoclateTruffle; break;
		case 2: Global.ChurrosUnlocked = 1; Global.ChurrosCount = UpgradeManager.maxCountChurros; break;
		case 3: Global.DonutUnlocked = 1; Global.DonutCount = UpgradeManager.maxCountDonuts; break;
		case 4: Global.CookiesUnlocked = 1; Global.CookiesCount = UpgradeManager.maxCountCookies; break;
		case 5: Global.AsianPuddingUnlocked = 1; Global.AsianPuddingCount = UpgradeManager.maxCountPudding; break;
		case 6: Global.BBQKeyLimePieUnlock = 1; Global.BBQKeyLimePieCount = UpgradeManager.maxCountKeyLime; break;
		}
	}
}
