// The custom achievements, in CustomAchievementsManager.achIDs order (0..noOfAchievements-1).
public enum CustomAchievementsIDs
{
	completeFirstLevel, complete25Levels, get3StarsIn10Levels, spend10000Coins, spend100Gems, earn50000Coins, unlock10Items, serve500Customers
}
