using System;

// A Facebook friend shown on a street's level map.
[Serializable]
public class PlayerFbData
{
	public string firstName, lastName, profilePicUrl;
	public int levelReached;
}
