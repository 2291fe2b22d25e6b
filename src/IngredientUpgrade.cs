using System;

// One ingredient of a street's upgrade table; cost and xp arrays hold maxUpgradeLevel + 1 entries, indexed by level.
[Serializable]
public class IngredientUpgrade
{
	public string ingredientName;
	public int upgradeLevel, maxUpgradeLevel, unlockLevel;
	public int[] upgradeCostCoins, upgradeCostGolds, xpRewarded;
}
