// Missions of street 1 (MissionSystemManager.miss2IDs).
public enum Mission2Ids
{
	purchaseAnUpgradeWorthAtLeast4000Coins, ClearLevelsWithTipFromAllCustomers
}
