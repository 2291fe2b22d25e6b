using System;

// Facebook's answer to the friends' progress query: the friends of the signed-in player.
[Serializable]
public class FacebookFriends
{
	public FacebookFriend[] data;
}
