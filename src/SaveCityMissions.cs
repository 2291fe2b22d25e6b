using System;

// One mission of a street in the cloud save.
[Serializable]
public class SaveCityMissions
{
	public bool isUnlocked, isClaimed;
	public string name;
}
