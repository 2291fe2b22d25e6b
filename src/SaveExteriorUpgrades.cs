using System;

// One upgrade item of a street in the cloud save.
[Serializable]
public class SaveExteriorUpgrades
{
	public int level;
	public string name;
	public bool isUnlocked;
}
