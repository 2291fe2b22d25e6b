// Missions of street 5 (MissionSystemManager.miss6IDs).
public enum Mission6Ids
{
	ClaimATotalOf1000CoinsAsDailyIncomeFromTheStatisticsWindow, ClearLevelsWith3StarsInARow
}
