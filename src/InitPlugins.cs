using UnityEngine;

public class InitPlugins : MonoBehaviour
{
	public static InitPlugins instance;

	void Awake()
	{
		instance = this;
	}

	// Keeps the "signed in before" flag saved while the player is signed in (a reset or a cloud
	// restore wipes PlayerPrefs).
	public void CheckGoogleplayLoggIn()
	{
		if (Social.localUser.authenticated && PlayerPrefs.GetInt(GooglePlayServices.loggedInOnceKey, 0) == 0)
		{
			GooglePlayServices.SetLoggedInOnce(true);
		}
	}
}
