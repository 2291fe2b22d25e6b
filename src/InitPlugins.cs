using UnityEngine;

public class InitPlugins : MonoBehaviour
{
	public static InitPlugins instance;

	void Awake()
	{
		instance = this;
	}

	// Marks a signed-in player as "signed in before" (a cloud restore may have cleared the flag).
	public void CheckGoogleplayLoggIn()
	{
		if (Social.localUser.authenticated && !Global.isGoogleplayLoggedinOnce)
		{
			Global.isGoogleplayLoggedinOnce = true;
		}
	}
}
