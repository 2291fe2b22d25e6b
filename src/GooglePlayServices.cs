using System;
using GooglePlayGames;
using UnityEngine;

// Google Play sign-in, achievements UI and the cloud-load timer; GoogleCloudSave reads its flags.
// "Signed in before" is Global.isGoogleplayLoggedinOnce (saved as PlayerPrefs int "isGoogleplayLoggedinOnce").
public class GooglePlayServices : MonoBehaviour
{
	public static GooglePlayServices instance;
	public static bool isiCloudLoadingFail, isLoadCalled, isLastCloudCalloutCompleted, isResetDone, isNoSyncClicked, userClickNoSave, syncSuccessShown;
	public static string cloudStatus = string.Empty;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogIn(Action<bool> done = null)
	{
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				Global.isGoogleplayLoggedinOnce = true;
				// No cloud load has run this session: a save from another device is offered before this one's progress is written.
				if (!isLoadCalled)
				{
					GoogleCloudSave.instance.OnClickLoadDataButton();
				}
			}
			if (done != null)
			{
				done(success);
			}
		});
	}

	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		Global.isGoogleplayLoggedinOnce = false;
	}

	public void DisplayAchievement()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else if (MenuSystem.CheckInternetConnection())
		{
			LogIn();
		}
		else
		{
			MainMenuState.instance.ShowNoInternetPopup();
		}
	}

	public void StartGoogleCloudTimer()
	{
		isLastCloudCalloutCompleted = false;
		Invoke("GoogleCloudTimerEnd", 15f);
	}

	public void CancelGoogleCloudTimer()
	{
		CancelInvoke("GoogleCloudTimerEnd");
	}

	// The cloud did not answer in time: the cloud save is given up for this run and the menu opens.
	void GoogleCloudTimerEnd()
	{
		isiCloudLoadingFail = true;
		cloudStatus = "Cloud load timed out";
		ServerDataHandler.instance.LoadNextScene();
	}
}
