using System;

// One exterior (truck) upgrade of a street, with its timed-upgrade state; costs indexed by level.
[Serializable]
public class InteriorUpgrade
{
	public string name;
	public int upgradeLevel, maxUpgradeLevel;
	public int[] upgradeCostCoins, upgradeCostGolds;
	public float timeProgress;
	public bool isUpgradeStarted;
	public string startDate, timeRemaining;
}
