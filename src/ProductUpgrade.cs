using System;

// One dish of a street's upgrade table; cost and xp arrays hold maxUpgradeLevel + 1 entries, indexed by level
// (upgradeCostGolds[0] is the early-unlock gem price).
[Serializable]
public class ProductUpgrade
{
	public string productName;
	public int productID, upgradeLevel, maxUpgradeLevel, unlockLevel;
	public int[] upgradeCostCoins, upgradeCostGolds, xpRewarded;
}
