// Missions of street 3 (MissionSystemManager.miss4IDs).
public enum Mission4Ids
{
	DontMakeASingleCustomerSadThroughOutTheLevel, RepeatALevelRightAfterPlayingIt
}
