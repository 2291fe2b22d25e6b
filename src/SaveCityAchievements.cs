using System;

// One custom achievement in the cloud save.
[Serializable]
public class SaveCityAchievements
{
	public bool isUnlocked, isClaimed;
	public string name;
}
