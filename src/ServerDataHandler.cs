using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// The "Splash" start-up: a player who signed in to Google Play before and is online is signed in again
// and the cloud save is restored (under GooglePlayServices' cloud-load timer); otherwise, or when that
// ends, the main menu opens.
public class ServerDataHandler : MonoBehaviour
{
	public static ServerDataHandler instance;
	public static bool isPermissionGranted;
	public string buildVersionNumber = "1.0.0";
	public int applicationCurrentVersionCode = 1;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		Global.isRateEnabledFromServer = GameServer.Server.Setting("isRateEnabled", "true") == "true";
		GoogleCloudSave.instance.InitGameState();
		if (Global.isGoogleplayLoggedinOnce && MenuSystem.CheckInternetConnection())
		{
			StartCoroutine(RestoreFromCloud());
		}
		else
		{
			LoadNextScene();
		}
	}

	IEnumerator RestoreFromCloud()
	{
		GooglePlayServices.instance.StartGoogleCloudTimer();
		int signInResult = 0;
		GooglePlayServices.instance.LogIn(ok => signInResult = ok ? 1 : 2);
		yield return new WaitUntil(() => signInResult != 0);
		if (signInResult == 2)
		{
			LoadNextScene();
			yield break;
		}
		// LogIn started the cloud load. An empty cloud file ends the load with nothing on screen: the menu opens then.
		yield return new WaitUntil(() => GooglePlayServices.isLastCloudCalloutCompleted);
		yield return null;
		GoogleCloudSave cloud = GoogleCloudSave.instance;
		if (SceneManager.GetActiveScene().name == "Splash" && !cloud.resetSyncPopUp.activeSelf && !cloud.resetSyncSuccessPopUp.activeSelf && !cloud.cloudConfirmationPopUp.activeSelf)
		{
			LoadNextScene();
		}
	}

	public void LoadNextScene()
	{
		GooglePlayServices.instance.CancelGoogleCloudTimer();
		// A sign-in during play that found no cloud save leaves the player where they are.
		if (SceneManager.GetActiveScene().name != "Splash" && !GooglePlayServices.isLoadCalled)
		{
			return;
		}
		SceneManager.LoadScene("MainMenu");
	}
}
