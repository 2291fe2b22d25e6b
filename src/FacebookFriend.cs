using System;

// One friend in Facebook's answer: the name, the picture's address and the level reached on each street
// (0: not played there).
[Serializable]
public class FacebookFriend
{
	public string first_name, last_name, picture;
	public int[] levels;
}
