using System;

// One appliance of a street's upgrade table; cost and xp arrays hold maxUpgradeLevel + 1 entries, indexed by level.
[Serializable]
public class ApplianceUpgrade
{
	public string applianceName;
	public int upgradeLevel, maxUpgradeLevel, unlockLevel;
	public int[] upgradeCostCoins, upgradeCostGolds, xpRewarded;
}
