using UnityEngine;

// What every street's kitchen offers the menus: restart the level's counters, announce the items a
// level unlocks (the street's special dish unlocked and full at its level, as a cloud restore does), and block the
// dust bin while a popup is open.
public class KitchenManagerBase : MonoBehaviour
{
	public Collider2D dustBinCollider;

	public void ResetProgress()
	{
		Global.noOfPastaServedInALevel = 0;
		Global.noOfPastaOrderedInALevel = 0;
		Global.noOfCheeseCakeServedInALevel = 0;
		Global.noOfCheeseCakeOrderedInALevel = 0;
		Global.totalTipRecievedInALevel = 0;
		Global.totalTipPayableInALevel = 0;
		Global.isDishBurned = false;
		Global.isCustomerLost = false;
		Global.isCustomerWentSad = false;
		Global.isGrillEmptyFor5Sec = false;
	}

	public void CheckForItemUnlocking(int levelNumber)
	{
		foreach (ProductUpgrade item in UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade)
			if (item.unlockLevel == levelNumber) Debug.Log("Unlocked at level " + levelNumber + ": " + item.productName);
		foreach (ApplianceUpgrade item in UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade)
			if (item.unlockLevel == levelNumber) Debug.Log("Unlocked at level " + levelNumber + ": " + item.applianceName);
		foreach (IngredientUpgrade item in UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade)
			if (item.unlockLevel == levelNumber) Debug.Log("Unlocked at level " + levelNumber + ": " + item.ingredientName);
		if (UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[CustSupport.SpecialDishSlot(Global.cityID)].unlockLevel == levelNumber)
			CustSupport.UnlockItemsAccordingToLevelProgressionPerCity(Global.cityID, levelNumber);
	}

	public void EnableDustBinCollider()
	{
		dustBinCollider.enabled = true;
	}

	public void DisableDustBinCollider()
	{
		dustBinCollider.enabled = false;
	}
}
