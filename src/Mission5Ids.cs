// Missions of street 4 (MissionSystemManager.miss5IDs).
public enum Mission5Ids
{
	DontLeaveTheGrillForMoreThan5SecondsThroughoutALevel, DontLeaveASingleCustomerSadDuringALevel
}
