// Missions of street 6 (MissionSystemManager.miss7IDs).
public enum Mission7Ids
{
	DontLoseASingleCustomerInAlevel, ClearLevelsWithoutLosingACustomerInARowBBQ
}
