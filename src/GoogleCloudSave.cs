/*
 * Keeps the player's progress in Google Play Games saved games and moves it between the cloud and
 * the game's static state and PlayerPrefs. Saving copies static values from Global,
 * UpgradeManager, PitchSystem and the mission and achievement managers into one AllGameData
 * object, serializes it with BinaryFormatter and commits it to the gameKey slot, with isSaveCalled
 * blocking overlapping saves. Loading fetches every save, opens the newest, reads and decodes its
 * bytes and compares them with local values; a difference raises a popup where the player keeps
 * the cloud copy (option 1) or the device copy (option 2). Every empty, failed or finished path
 * ends in ServerDataHandler.instance.LoadNextScene.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Runs as one persistent object reached through the static instance field. Each Play Games request
/// below returns through a callback on this object, so the instance fields (gameData, gameKey,
/// isOldDataFound, the XP flags) carry state from one asynchronous step to the next and must not be
/// reset between them.
/// </summary>
public class GoogleCloudSave : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; if a second copy of this component ever runs Awake, that copy replaces
	/// the reference.
	/// </summary>
	public static GoogleCloudSave instance;
	/// <summary>
	/// Metadata from the last successful fetch in LoadAllGames. LoadLatestGameFromCloud sorts it
	/// newest first, and SetResetSyncPopUp reads the timestamp at index 0, so the popup relies on
	/// that sort having run. DeleteAllCloudGames empties it.
	/// </summary>
	[HideInInspector]
	public static List<ISavedGameMetadata> saveGameList = new List<ISavedGameMetadata>();

	/// <summary>
	/// Both arrays are read by index as 0 background, 1 XP icon, 2 coins icon, 3 gems icon, so each
	/// needs at least four sprites; grey marks the unselected panel and blue the selected one.
	/// </summary>
	public Sprite[] cloudPopUpGreyImages;
	public Sprite[] cloudPopUpBlueImages;

	/// <summary>
	/// Green colours the progress bars of the selected panel in OnClickSelectSyncOption; grey is
	/// used for the other panel and for both panels when the popup first opens.
	/// </summary>
	public Color greenProgressBar, greyProgressBar;

	/// <summary>
	/// Null until CaptureScreenshot runs; when set, its PNG encoding becomes the cover image of the
	/// next committed save.
	/// </summary>
	Texture2D screenshotImage;
	private DateTime gameLoadTime;

	/// <summary>
	/// True once a non-empty cloud save has been read and decoded; DecodeCloudData clears it on a
	/// failed decode. SyncData, CheckOldData and ShowSuccess all branch on it.
	/// </summary>
	bool isOldDataFound;
	/// <summary>
	/// After a load it holds the decoded cloud data used by the comparison, the popup and
	/// WriteCloudDataToLocal; before a save, OnClickSaveDataButton points its allGameData at the
	/// component's object and fills it.
	/// </summary>
	GameData gameData = new GameData();
	/// <summary>
	/// Filename of the cloud slot used for saves, save retries and the option-2 delete.
	/// LoadGameStateFromCloudCallback overwrites it with the filename it actually opened, so later
	/// saves go to that same slot.
	/// </summary>
	[HideInInspector]
	public string gameKey = "FoodTruckgame56";
	string GUIStatus = string.Empty;

	static int saveDataCounter;
	public static bool SaveCalledNoInternet;

	/// <summary>
	/// Popups toggled by this class: the sync prompt closed by OnClickNoSync, the
	/// cloud-versus-device chooser, the notice whose dismissal writes cloud data locally, and the
	/// extra confirmation before discarding the side with more XP.
	/// </summary>
	public GameObject syncSuccesPopUp, resetSyncPopUp, resetSyncSuccessPopUp, cloudConfirmationPopUp;

	/// <summary>
	/// Index 0 belongs to option 1 (cloud) and index 1 to option 2 (device) for the radio buttons;
	/// for the confirm buttons index 0 is hidden and index 1 shown once any option is picked.
	/// </summary>
	public GameObject[] resetSyncRadioButton, resetSyncConfirmButton;

	/// <summary>
	/// The two comparison panels of the chooser popup: mobileData shows the local values and
	/// cloudData the decoded cloud values.
	/// </summary>
	public ResetData mobileData, cloudData;

	/// <summary>
	/// Option picked in the chooser: 1 applies the cloud copy, 2 keeps the device copy and deletes
	/// the cloud slot. Any other value, including the initial 0, makes OnClickApply close the popup
	/// without acting.
	/// </summary>
	public int syncOptionChosen;

	private float startTime;
	private float timeA;
	public int fps;
	public int lastFPS;

	static bool isLocalSaveAllGameDataInit;
	/// <summary>
	/// Set by SetResetSyncPopUp from the level and experience comparison and read by OnClickConfirm
	/// to decide whether the chosen option needs a second confirmation.
	/// </summary>
	bool isCloudXPGreater;
	bool isCloudXPSame;
	/// <summary>
	/// Static, so GameData.instance.DefineSize runs at most once per process through the first
	/// save, even if this object is recreated.
	/// </summary>
	static bool isSaveDataCalled;

	/// <summary>
	/// Registers the singleton and keeps this object alive across scene loads, so callbacks that
	/// arrive after a scene change still find their fields.
	/// </summary>
	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Lets the back key close the chooser's follow-up popups, but only on the "Splash" scene; both
	/// checks run, so if both popups are open one press handles both.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if (SceneManager.GetActiveScene().name == "Splash") 
			{
				// Dismissing the success notice this way has the same effect as its button: the
				// cloud data is written locally and the next scene loads.
				if(resetSyncSuccessPopUp.activeSelf)
				{
					DisableResetSyncSuccessPopUp ();
				}

				if(cloudConfirmationPopUp.activeSelf)
				{
					OnClickCancel ();
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a Play Games configuration with saved games enabled and installs it; this has to run
	/// before any SavedGame call below, since the saved-game client is only available when enabled
	/// in the configuration.
	/// </summary>
	public void InitGameState()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames() 
				.Build();
		PlayGamesPlatform.InitializeInstance(config);
	}

	/// <summary>
	/// Guards against overlapping saves: set when a save starts and cleared on every terminal path
	/// (not signed in, retries used up, or either commit result).
	/// </summary>
	bool isSaveCalled = false;

	/// <summary>
	/// Starts a save of whatever gameData.allGameData holds when the open completes, since
	/// serialization happens in the callback, not here. A call made while a save is in flight is
	/// dropped silently.
	/// </summary>
	public void SaveGameStateToCloud(string loGameKey)
	{
		if (!isSaveCalled) {
			isSaveCalled = true;
			// Resets the retry budget for this save so earlier failures do not shorten it.
			saveCounter = 0;
			// Proceeds only when the social user is signed in and GooglePlayServices has not
			// flagged a failed cloud load; otherwise the guard is released so a later call can try
			// again.
			if (Social.Active.localUser.authenticated && !GooglePlayServices.isiCloudLoadingFail) {
			
				GooglePlayServices.cloudStatus = "Saving progress to the cloud = ";

				((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (loGameKey, 
					DataSource.ReadCacheOrNetwork, 
					ConflictResolutionStrategy.UseLongestPlaytime, 
					SaveGameStateToCloudCallback);
			}
			else
			{
				isSaveCalled = false;
			}
		}
	}
	int saveCounter = 0;
	/// <summary>
	/// Second stage of a save. On a successful open it serializes the current data and commits it
	/// with new metadata. On failure it reopens the slot up to two more times, so one save makes at
	/// most three open attempts before the guard is released.
	/// </summary>
	private void SaveGameStateToCloudCallback(SavedGameRequestStatus status, ISavedGameMetadata gameMetadata) {
		if (status == SavedGameRequestStatus.Success && !GooglePlayServices.isiCloudLoadingFail)
		{
			
			GooglePlayServices.cloudStatus = "SavedGameRequestStatus.Success";
				// The byte array is built from gameData.allGameData at this moment, so any change
				// made to it after SaveGameStateToCloud was called but before this callback is
				// included.
				BinaryFormatter bf = new BinaryFormatter(); 
				MemoryStream ms = new MemoryStream(); 

				bf.Serialize (ms, gameData.allGameData); 

				byte[] saveData = ms.ToArray();
				
				byte[] savedImage = screenshotImage != null ? screenshotImage.EncodeToPNG() : null;
			
			
			// Played time is time since the app started; the UseLongestPlaytime strategy compares
			// this value when resolving conflicting copies of the slot.
			TimeSpan playedTime = TimeSpan.FromSeconds(Time.realtimeSinceStartup);
			

			SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
					.WithUpdatedPlayedTime(playedTime)
					.WithUpdatedDescription("Saved Game at " + DateTime.Now);

			// The cover image is attached only when a screenshot was captured; otherwise the
			// metadata keeps its previous image.
			if (savedImage != null)
				builder = builder.WithUpdatedPngCoverImage(savedImage);
			
			SavedGameMetadataUpdate updatedMetadata = builder.Build();

			// Commit the update to the file, using the data, image and metadata we have collected.
			((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(gameMetadata, updatedMetadata, 
				saveData, GameSaveCallback);
			
		} 
		else if (!GooglePlayServices.isiCloudLoadingFail && saveCounter < 2)
		{
			// Retry trace: first failure raises saveCounter 0 to 1 and reopens, the second raises
			// it to 2 and reopens, the third fails the saveCounter < 2 test and falls to the else
			// branch. Retries open gameKey, not the loGameKey passed to the first call.
			saveCounter++;
			isSaveCalled = true;
			GooglePlayServices.cloudStatus = "Error Saving Game: " + status;
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (gameKey, 
				DataSource.ReadCacheOrNetwork, 
				ConflictResolutionStrategy.UseLongestPlaytime, 
				SaveGameStateToCloudCallback);
		}
		else
		{
			isSaveCalled = false;
		}
	}

	/// <summary>
	/// Last stage of a save; both outcomes only release the isSaveCalled guard, so a failed commit
	/// is not retried and is not reported.
	/// </summary>
	void GameSaveCallback(SavedGameRequestStatus status, ISavedGameMetadata gameMetadata) {
		if (status == SavedGameRequestStatus.Success) {
		

			isSaveCalled=false;
			
		} else {
			isSaveCalled=false;
		}
	}
	
	/// <summary>
	/// Issues one asynchronous delete per fetched save and clears the list straight away, without
	/// waiting for the deletes to complete.
	/// </summary>
	public void DeleteAllCloudGames()
	{
		for (int i = 0; i < saveGameList.Count; i++) {
			DeleteSavedGame(saveGameList[i].Filename);
		}
		saveGameList.Clear ();
	}

	/// <summary>
	/// Entry point of the load path: fetch all save metadata, then LoadAllGames,
	/// LoadLatestGameFromCloud, LoadGameStateFromCloudCallback and LoadGameCallback run in that
	/// order.
	/// </summary>
	public void OnClickLoadDataButton()
	{
		GooglePlayServices.cloudStatus = "OnClickLoadDataButton Start";
		((PlayGamesPlatform)Social.Active).SavedGame.FetchAllSavedGames (DataSource.ReadCacheOrNetwork, LoadAllGames);
	}

	/// <summary>
	/// A successful fetch with at least one save moves on to open the newest one; an empty list, a
	/// failed cloud-load flag or a failed fetch skips the cloud entirely and loads the next scene.
	/// </summary>
	public void LoadAllGames(SavedGameRequestStatus status, List<ISavedGameMetadata> gameList) {

		if (status == SavedGameRequestStatus.Success) {
			if (gameList.Count > 0 && !GooglePlayServices.isiCloudLoadingFail) {
				isOldDataFound = true;
				// The fetched list replaces the static one, so later reads of saveGameList see
				// these saves.
				saveGameList = gameList;
				GooglePlayServices.isLoadCalled = true;
				GooglePlayServices.cloudStatus = "LoadAllGames Success";
				LoadLatestGameFromCloud ();
			}
			else
			{
				isOldDataFound = false;
				ServerDataHandler.instance.LoadNextScene ();
			}

		}else{
			ServerDataHandler.instance.LoadNextScene ();
		}
		
	}

	/// <summary>
	/// Sorts so the most recently modified save is first and opens it; requires a non-empty
	/// saveGameList, which LoadAllGames ensures before calling.
	/// </summary>
	public void LoadLatestGameFromCloud()
	{
		GooglePlayServices.cloudStatus = "LoadLatestGameFromCloud Start";
		// Comparison is b to a, giving descending order: timestamps 10:00, 12:00, 11:00 become
		// 12:00, 11:00, 10:00.
		saveGameList.Sort((a, b) => b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp));
		((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (saveGameList [0].Filename, 
			DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, 
			LoadGameStateFromCloudCallback);
	}
	
	/// <summary>
	/// Opens a named slot directly, after checking the connection and the cloud-load flag; either
	/// failing shows the no-internet popup and nothing is requested.
	/// </summary>
	public void LoadGameStateFromCloud(string loGameKey)
	{
	
		if (!MenuSystem.CheckInternetConnection () || GooglePlayServices.isiCloudLoadingFail) {
			MainMenuState.instance.ShowNoInternetPopup ();
			return;
		}

		((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (loGameKey, 
			DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, 
			LoadGameStateFromCloudCallback);

	}
	
	/// <summary>
	/// Runs after a slot is opened for loading. It checks the connection again because the open may
	/// have taken a while, then reads the slot's bytes. The decision uses only whether metadata
	/// came back; a null metadata skips to the next scene.
	/// </summary>
	private void LoadGameStateFromCloudCallback(SavedGameRequestStatus status, ISavedGameMetadata gameMetadata)
	{
		GooglePlayServices.cloudStatus = "LoadGameStateFromCloudCallback called";
		if (!MenuSystem.CheckInternetConnection () || GooglePlayServices.isiCloudLoadingFail) {
			GooglePlayServices.cloudStatus = "LoadGameStateFromCloudCallback Load Game Error";
			MainMenuState.instance.ShowNoInternetPopup ();
			return;
		}

		if (gameMetadata != null && !GooglePlayServices.isiCloudLoadingFail)
		{
			// Remembering the opened filename makes later saves and option-2 deletes target the
			// slot the data came from.
			gameKey = gameMetadata.Filename;
			GooglePlayServices.cloudStatus = "LoadGameStateFromCloudCallback OK";
			((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData (gameMetadata, LoadGameCallback);

		}
		else
		{
			GooglePlayServices.cloudStatus = "LoadGameStateFromCloudCallback Fail";
			ServerDataHandler.instance.LoadNextScene();
		}
	}
	
	/// <summary>
	/// Final load stage. The callout is marked complete and the cloud timer cancelled before
	/// anything else, so those run even on failure. On success it decodes the bytes, compares them
	/// with local values and then shows the chooser, applies the cloud data, or moves on.
	/// </summary>
	public void LoadGameCallback (SavedGameRequestStatus status, byte[] data)
	{
		
		GooglePlayServices.isLastCloudCalloutCompleted = true;
		GooglePlayServices.instance.CancelGoogleCloudTimer ();
		if (status == SavedGameRequestStatus.Success)
		{
			
			GooglePlayServices.cloudStatus = "LoadGameCallback Enter";
			if (!MenuSystem.CheckInternetConnection () || GooglePlayServices.isiCloudLoadingFail) {
				GooglePlayServices.cloudStatus = "LoadGameCallback No Internet";
				MainMenuState.instance.ShowNoInternetPopup ();
				
				return;
			}

			// An empty byte array counts as no cloud progress, so isOldDataFound is cleared and
			// nothing is decoded.
			if (data.Length == 0)
			{
				isOldDataFound = false;
				}
			else
			{
			isOldDataFound=true;
			DecodeCloudData(data);
			// DecodeCloudData clears isOldDataFound when the bytes cannot be deserialized, and has
			// already loaded the next scene in that case, so the comparison is skipped.
			if (!isOldDataFound) return;
			bool isSomethingFromAnotherDevice = false;
			
			// Loads per-level stars into Global before the comparison; IsCityDataSame then loads
			// city details itself.
			Global.LoadStarsAchievedPerLevel();

			// Flags a difference when TC, TG, the city data or PL differ from the cloud, or when
			// PL matches but PX differs. Example: PL 5 on both sides with PX 40 locally and 30 in
			// the cloud gives 10, so the flag is set.
			if(GameManager.TC-gameData.allGameData.coins!=0 || GameManager.TG-gameData.allGameData.gems!=0 || !IsCityDataSame() || PlayerExperience.PL-gameData.allGameData.playerLevel!=0 || 
				(PlayerExperience.PL-gameData.allGameData.playerLevel==0 && PlayerExperience.PX-gameData.allGameData.playerExperience!=0)
			  )
			{
				isSomethingFromAnotherDevice = true;
			}
			
			// A device with TC 0, TG 0, PL 1 and PX 0 is treated as having no progress of its own,
			// so the cloud copy is taken without asking; any other difference raises the chooser.
			if(GameManager.TC==0 && GameManager.TG==0 && PlayerExperience.PL==1 && PlayerExperience.PX==0)
			{
				isSomethingFromAnotherDevice = false;
			}
			
			// With a difference the chooser is filled and shown; without one, SyncData shows the
			// success notice (isOldDataFound is true here) unless the player earlier declined
			// syncing, in which case the next scene loads directly.
			if((GooglePlayServices.isResetDone && isSomethingFromAnotherDevice) || isSomethingFromAnotherDevice)
			{
				SetResetSyncPopUp(gameData);
				resetSyncPopUp.SetActive(true);
			}
			else if(!GooglePlayServices.isNoSyncClicked)
			{
				SyncData();
			}
			else
			{
				ServerDataHandler.instance.LoadNextScene();
			}

			
			}
		}
		else
		{
			ServerDataHandler.instance.LoadNextScene();
		}
	}

	/// <summary>
	/// Returns true only when the count of unlocked cities matches and every compared city has the
	/// same unlockedLevels on both sides. Global.LoadCityDetails runs first so the local arrays
	/// hold stored values.
	/// </summary>
	bool IsCityDataSame()
	{
		Global.LoadCityDetails ();
		bool isCityDataSame = true;
		int cloudCitiesUnlocked = 0, localCitiesUnlocked = 0;
		for(int i=0; i<Global.citiesUnlocked.Length; i++)
		{
			if(Global.citiesUnlocked[i])
			{
				localCitiesUnlocked++;
			}
		}
		
		for(int j=0; j<gameData.allGameData.city.Length; j++)
		{
			if(gameData.allGameData.city[j].isUnlocked)
			{
				cloudCitiesUnlocked++;
			}
		}
		
		// Example: three cities unlocked in the cloud and two locally gives 1, so the result is
		// false without comparing levels; equal counts go on to compare per-city unlocked levels.
		if(cloudCitiesUnlocked-localCitiesUnlocked == 0)
		{
			for(int k=0; k<gameData.allGameData.city.Length; k++)
			{
				// Break on k greater than totalCitiesImplemented, so index totalCitiesImplemented
				// itself is still compared: with a value of 2, cities 0, 1 and 2 are checked.
				if(k > Global.totalCitiesImplemented)
				{
					break;
				}
				
				if(gameData.allGameData.city[k].unlockedLevels-Global.latestLevelUnlocked[k]!=0)
				{
					isCityDataSame = false;
				}
			}
		}
		else
		{
			isCityDataSame = false;
		}
		return isCityDataSame;
	}
	
	/// <summary>
	/// Button handler for the success notice: marks the load as done, cancels the cloud timer, then
	/// writes the decoded cloud data over local progress, which ends by loading the next scene.
	/// </summary>
	public void DisableResetSyncSuccessPopUp()
	{
		GooglePlayServices.isLoadCalled = true;
		GooglePlayServices.instance.CancelGoogleCloudTimer ();
		GooglePlayServices.cloudStatus = "CancelGoogleCloudTimer1";
		WriteCloudDataToLocal (gameData);
		resetSyncSuccessPopUp.SetActive(false);
	}
	
	/// <summary>
	/// Asks for a second confirmation when the choice would discard the side with more XP: option 2
	/// while the cloud is ahead or equal, or option 1 while the device is strictly ahead. Example:
	/// isCloudXPGreater true and option 2 opens the confirmation; option 1 applies at once.
	/// </summary>
	public void OnClickConfirm()
	{
		if(isCloudXPGreater && syncOptionChosen == 2)
		{
			cloudConfirmationPopUp.SetActive(true);
		}
		else if(!isCloudXPGreater && syncOptionChosen == 1 && !isCloudXPSame)
		{
			cloudConfirmationPopUp.SetActive(true);
		}
		else
		{
			OnClickApply();
		}
	}
	
	/// <summary>
	/// Closes only the confirmation; the chooser stays open so the player can pick again.
	/// </summary>
	public void OnClickCancel()
	{
		cloudConfirmationPopUp.SetActive(false);
	}
	
	/// <summary>
	/// Applies the chosen option. Option 1 goes through SyncData, whose notice leads to
	/// WriteCloudDataToLocal. Option 2 deletes the cloud slot named by gameKey, marks loading done
	/// and moves to the next scene, leaving local progress untouched.
	/// </summary>
	public void OnClickApply()
	{
		GooglePlayServices.isResetDone = false;
		
		instance.resetSyncPopUp.SetActive(false);
		
		switch(syncOptionChosen)
		{
		case 1:
			instance.SyncData();
			break;
			
		case 2:
			instance.DeleteSavedGame(gameKey);
			GooglePlayServices.isLoadCalled = true;
			GooglePlayServices.instance.CancelGoogleCloudTimer ();
			GooglePlayServices.cloudStatus = "CancelGoogleCloudTimer2";
			ServerDataHandler.instance.LoadNextScene();
			break;
		}
	}
	
	/// <summary>
	/// Fills both chooser panels: resets them to the grey look, writes the device values (PL, PX,
	/// TC, TG, now) and cloud values (level, experience, coins, gems, newest save time), then sets
	/// each bar to 1 for the larger side and 0.5 for the other, with zero values forced to an empty
	/// bar.
	/// </summary>
	public void SetResetSyncPopUp(GameData cloudGameData)
	{
		cloudData.parentBg.sprite = cloudPopUpGreyImages[0];
		cloudData.xpImage.sprite = cloudPopUpGreyImages[1];
		cloudData.coinsImage.sprite = cloudPopUpGreyImages[2];
		cloudData.gemsImage.sprite = cloudPopUpGreyImages[3];
		
		cloudData.xpProgressBar.color = greyProgressBar;
		cloudData.coinsProgressBar.color = greyProgressBar;
		cloudData.gemsProgressBar.color = greyProgressBar;
		
		mobileData.parentBg.sprite = cloudPopUpGreyImages[0];
		mobileData.xpImage.sprite = cloudPopUpGreyImages[1];
		mobileData.coinsImage.sprite = cloudPopUpGreyImages[2];
		mobileData.gemsImage.sprite = cloudPopUpGreyImages[3];
		
		mobileData.xpProgressBar.color = greyProgressBar;
		mobileData.coinsProgressBar.color = greyProgressBar;
		mobileData.gemsProgressBar.color = greyProgressBar;
		
		// Indexes the target table at PL - 1, so PL must be at least 1 here; the text reads like
		// "4 (120/300)".
		mobileData.xp.text = PlayerExperience.PL + " (" + PlayerExperience.PX + "/" + UpgradeManager.playerXP.target[PlayerExperience.PL-1] + ")" ;
		mobileData.coins.text = GameManager.TC.ToString();
		mobileData.gems.text = GameManager.TG.ToString();
		mobileData.time.text = DateTime.Now.ToString();
		
		cloudData.xp.text = gameData.allGameData.playerLevel + " (" + gameData.allGameData.playerExperience + "/" + gameData.allGameData.playerExperienceTarget + ")" ;
		cloudData.coins.text = gameData.allGameData.coins.ToString();
		cloudData.gems.text = gameData.allGameData.gems.ToString();
		// Shows the timestamp of saveGameList[0], which is the newest save only because
		// LoadLatestGameFromCloud sorted the list.
		cloudData.time.text = saveGameList[0].LastModifiedTimestamp.ToString();
		
		
		
		// Compares level first and experience only on equal level. Example: PL 4 against cloud
		// level 4 with PX 120 against 80 gives the device the full bar and clears
		// isCloudXPGreater; equal level and experience lands in the else branch with both
		// isCloudXPSame and isCloudXPGreater true.
		if(PlayerExperience.PL>cloudGameData.allGameData.playerLevel || (PlayerExperience.PL==cloudGameData.allGameData.playerLevel && PlayerExperience.PX>cloudGameData.allGameData.playerExperience))
		{
			mobileData.xpProgressBar.fillAmount = 1f;
			cloudData.xpProgressBar.fillAmount = 0.5f;
			
			isCloudXPGreater = false;
		}
		else
		{
			if(PlayerExperience.PL==cloudGameData.allGameData.playerLevel && PlayerExperience.PX==cloudGameData.allGameData.playerExperience)
			{
				isCloudXPSame = true;
			}
			else
			{
				isCloudXPSame = false;
			}
			isCloudXPGreater = true;
			
			mobileData.xpProgressBar.fillAmount = 0.5f;
			cloudData.xpProgressBar.fillAmount = 1f;
		}
		
		// Ties go to the cloud: TC 500 against 500 cloud coins fails the greater-than test, so the
		// cloud bar is full and the device bar half.
		if(GameManager.TC>cloudGameData.allGameData.coins)
		{
			mobileData.coinsProgressBar.fillAmount = 1f;
			cloudData.coinsProgressBar.fillAmount = 0.5f;
		}
		else
		{
			mobileData.coinsProgressBar.fillAmount = 0.5f;
			cloudData.coinsProgressBar.fillAmount = 1f;
		}
		
		if(GameManager.TG>cloudGameData.allGameData.gems)
		{
			mobileData.gemsProgressBar.fillAmount = 1f;
			cloudData.gemsProgressBar.fillAmount = 0.5f;
		}
		else
		{
			mobileData.gemsProgressBar.fillAmount = 0.5f;
			cloudData.gemsProgressBar.fillAmount = 1f;
		}
		
		// These overrides run after the comparisons so a zero value always shows an empty bar,
		// even on the side that won; the device XP bar empties only for PL 1 with PX 0, the cloud
		// one for level 0.
		if(GameManager.TG == 0)
		{
			mobileData.gemsProgressBar.fillAmount = 0f;
		}
		
		if(GameManager.TC == 0)
		{
			mobileData.coinsProgressBar.fillAmount = 0f;
		}
		
		if(PlayerExperience.PX == 0 && PlayerExperience.PL == 1)
		{
			mobileData.xpProgressBar.fillAmount = 0f;
		}
		
		if(cloudGameData.allGameData.gems == 0)
		{
			cloudData.gemsProgressBar.fillAmount = 0f;
		}
		
		if(cloudGameData.allGameData.coins == 0)
		{
			cloudData.coinsProgressBar.fillAmount = 0f;
		}
		
		if(cloudGameData.allGameData.playerLevel == 0)
		{
			cloudData.xpProgressBar.fillAmount = 0f;
		}
		
	}
	
	/// <summary>
	/// Records the option and restyles the panels: the chosen side becomes blue with green bars,
	/// the other grey; the matching radio button is shown and the enabled confirm button replaces
	/// the disabled one. Values other than 1 or 2 store the option and swap the buttons but leave
	/// the panels as they were.
	/// </summary>
	public void OnClickSelectSyncOption(int option)
	{
		syncOptionChosen = option;
		
		resetSyncConfirmButton[0].SetActive(false);
		resetSyncConfirmButton[1].SetActive(true);
		switch(option)
		{
		case 1:
			cloudData.parentBg.sprite = cloudPopUpBlueImages[0];
			cloudData.xpImage.sprite = cloudPopUpBlueImages[1];
			cloudData.coinsImage.sprite = cloudPopUpBlueImages[2];
			cloudData.gemsImage.sprite = cloudPopUpBlueImages[3];
			
			cloudData.xpProgressBar.color = greenProgressBar;
			cloudData.coinsProgressBar.color = greenProgressBar;
			cloudData.gemsProgressBar.color = greenProgressBar;
			
			mobileData.parentBg.sprite = cloudPopUpGreyImages[0];
			mobileData.xpImage.sprite = cloudPopUpGreyImages[1];
			mobileData.coinsImage.sprite = cloudPopUpGreyImages[2];
			mobileData.gemsImage.sprite = cloudPopUpGreyImages[3];
			
			mobileData.xpProgressBar.color = greyProgressBar;
			mobileData.coinsProgressBar.color = greyProgressBar;
			mobileData.gemsProgressBar.color = greyProgressBar;
			
			resetSyncRadioButton[0].SetActive(true);
			resetSyncRadioButton[1].SetActive(false);
			
			break;
			
		case 2:
			cloudData.parentBg.sprite = cloudPopUpGreyImages[0];
			cloudData.xpImage.sprite = cloudPopUpGreyImages[1];
			cloudData.coinsImage.sprite = cloudPopUpGreyImages[2];
			cloudData.gemsImage.sprite = cloudPopUpGreyImages[3];
			
			cloudData.xpProgressBar.color = greyProgressBar;
			cloudData.coinsProgressBar.color = greyProgressBar;
			cloudData.gemsProgressBar.color = greyProgressBar;
			
			mobileData.parentBg.sprite = cloudPopUpBlueImages[0];
			mobileData.xpImage.sprite = cloudPopUpBlueImages[1];
			mobileData.coinsImage.sprite = cloudPopUpBlueImages[2];
			mobileData.gemsImage.sprite = cloudPopUpBlueImages[3];
			
			mobileData.xpProgressBar.color = greenProgressBar;
			mobileData.coinsProgressBar.color = greenProgressBar;
			mobileData.gemsProgressBar.color = greenProgressBar;
			
			resetSyncRadioButton[0].SetActive(false);
			resetSyncRadioButton[1].SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// Deserializes cloud bytes into gameData.allGameData. Empty input moves to the next scene; a
	/// lost connection shows the no-internet popup without decoding; a failed deserialization
	/// clears isOldDataFound and moves on, which LoadGameCallback checks after this returns.
	/// </summary>
	public void DecodeCloudData (byte[] cloudData)
	{
		if (cloudData.Length == 0) {
			ServerDataHandler.instance.LoadNextScene();
			return;
		}

		if (!MenuSystem.CheckInternetConnection ()) {
			MainMenuState.instance.ShowNoInternetPopup();
			return;
		}
		MemoryStream ms = new MemoryStream();
		BinaryFormatter bf = new BinaryFormatter();
		
		ms.Write(cloudData, 0, cloudData.Length);
		// Write leaves the stream position at the end, so it is rewound to 0 before deserializing;
		// without this the formatter would start at the end of the data and fail.
		ms.Position = 0;
		
		try {

			// The as cast yields null when the stream holds a different type instead of throwing,
			// so only a stream the formatter cannot read reaches the catch.
			gameData.allGameData = bf.Deserialize(ms) as AllGameData;
			string cloudDataJson = JsonUtility.ToJson(gameData.allGameData);
			
		}
		catch (Exception) {
			isOldDataFound = false;
			ServerDataHandler.instance.LoadNextScene();
			return;
		}
	}
	
	/// <summary>
	/// Sets the sync prompt text: with cloud progress found it offers to update from the server,
	/// otherwise it offers to start saving to the Google account; either way the prompt is shown.
	/// </summary>
	public void CheckOldData()
	{	
		if(isOldDataFound)
		{
			CitySelectionState.instance.syncSuccessText.text="It seems like your game's progress is out of date.\nWould you like us to update it from the server?\n\nCAUTION: Choosing 'NO' will overwrite the cloud \ndata with your current progress.";
		}
		else
		{
			CitySelectionState.instance.syncSuccessText.text="Would you like us to save your progress with your Google account? This will ensure that you can reinstall or play on multiple devices without losing your progress.";
		}
		
		CitySelectionState.instance.syncSuccess.SetActive(true);
	}
	
	/// <summary>
	/// With cloud progress the success notice is shown and its dismissal applies the cloud data;
	/// without it the next scene loads directly.
	/// </summary>
	public void SyncData()
	{
		if (isOldDataFound) {
			resetSyncSuccessPopUp.SetActive (true);
		} else {
			ServerDataHandler.instance.LoadNextScene();
		}
	}

	/// <summary>
	/// Records that the player declined saving, hides the prompt and moves on.
	/// </summary>
	public void OnClickNoSync()
	{
		GooglePlayServices.userClickNoSave = true;
		syncSuccesPopUp.SetActive (false);
		ServerDataHandler.instance.LoadNextScene();
	}
	
	/// <summary>
	/// Opens the library's saved-game picker for up to five entries, without a create-new entry and
	/// including all saves; the chosen entry arrives in OnSavedGameSelected.
	/// </summary>
	public void ShowSelectUI(string loGameKey)
	{
		uint maxNumToDisplay = 5;
		
		bool createNewGameOnTop = false;
		
		bool showAllSaves = true;


		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

      savedGameClient.ShowSelectSavedGameUI(loGameKey, maxNumToDisplay,
          createNewGameOnTop, showAllSaves, OnSavedGameSelected);
	}

	/// <summary>
	/// Both outcomes are left empty, so a selection in the picker has no effect on game state.
	/// </summary>
	public void OnSavedGameSelected (SelectUIStatus status, ISavedGameMetadata game) {
		
		if (status == SelectUIStatus.SavedGameSelected) {
			
		}
		else {
			
		}
	}
	
	/// <summary>
	/// Reads the whole screen area of the current render target into a new texture; Apply uploads
	/// the pixels so EncodeToPNG in the save callback sees them. The texture stays in
	/// screenshotImage and is reused by every later save.
	/// </summary>
	public void CaptureScreenshot()
	{
		screenshotImage = new Texture2D(Screen.width, Screen.height);
		screenshotImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshotImage.Apply();
	}
	
	/// <summary>
	/// Builds the full outgoing save from static game state and then starts the cloud save. It
	/// stops early only when there is no connection and the cloud-load flag is clear; with the flag
	/// set it continues, and SaveGameStateToCloud then declines to send.
	/// </summary>
	public void OnClickSaveDataButton()
	{
		if (!MenuSystem.CheckInternetConnection () && !GooglePlayServices.isiCloudLoadingFail) 
		{
			GooglePlayServices.cloudStatus = "Cloud Data Not Saved";
			return;
		}

		// First-save fallback: creates an AllGameData and sizes the component's arrays so the
		// copies below have somewhere to go.
		if (gameData.allGameData == null) 
		{
			gameData.allGameData = new AllGameData ();
			Debug.Log ("Define size OnClickSaveDataButton");
			GameData.instance.DefineSize ();
		}


		// Sizes the component's arrays once per process; later saves reuse them, so their lengths
		// must still fit the loops below.
		if(!isSaveDataCalled)
		{
			GameData.instance.DefineSize();
			isSaveDataCalled=true;
		}

		// From here on the field and the GameData component share one AllGameData object (it is a
		// reference type, as the as cast in DecodeCloudData requires), so every assignment below
		// also changes the component's data.
		gameData.allGameData = GetComponent<GameData> ().allGameData;

		gameData.allGameData.isGoogleplayLoggedinOnce = Global.isGoogleplayLoggedinOnce;
		gameData.allGameData.isTwitterFollowed = StoreMenuState.isTwitterFollowed;
		gameData.allGameData.twitterFollowedPopShown = StoreMenuState.twitterFollowedPopShown;
		gameData.allGameData.coins = GameManager.TC;
		gameData.allGameData.gems = GameManager.TG;
		gameData.allGameData.playerExperience = PlayerExperience.PX;
		gameData.allGameData.playerExperienceTarget = PlayerExperience.Target;
		gameData.allGameData.playerLevel = PlayerExperience.PL;

		// pitch system
		gameData.allGameData.isAutoCookerUnlockedForPasta = Global.isAutoCookerUnlockedForPasta;
		gameData.allGameData.isAutoCookerEnabledForPasta = Global.isAutoCookerEnabledForPasta;
		gameData.allGameData.isAutoCookerPurchased = Global.isAutoCookerPurchased;

		gameData.allGameData.isAutoCookerEnabledForMaxicon = Global.isAutoCookerEnabledForMaxicon;
		gameData.allGameData.isAutoCookerUnlockedForMaxicon = Global.isAutoCookerUnlockedForMaxicon;
		gameData.allGameData.isAutoCookerPurchasedForMaxicon = Global.isAutoCookerPurchasedForMaxicon;

		gameData.allGameData.canShowPitchingSystem = Global.canShowPitchingSystem;
		gameData.allGameData.isPitchingSystemVariableSet = Global.isPitchingSystemVariableSet;

		gameData.allGameData.IsStarterPackTimerEnded = PitchSystem.IsStarterPackTimerEnded;
		gameData.allGameData.IsStarterPackTimerStarted = PitchSystem.IsStarterPackTimerStarted;
		gameData.allGameData.IsStarterPackShown = PitchSystem.IsStarterPackShown;
		gameData.allGameData.IsPurchasedHigherThanStarterPack = PitchSystem.IsPurchasedHigherThanStarterPack;
		gameData.allGameData.PurchasedIAP_ID = PitchSystem.PurchasedIAP_ID;
		gameData.allGameData.CityIDStr = PitchSystem.CityIDStr;
		gameData.allGameData.IsPurchasedStarterPack = PitchSystem.IsPurchasedStarterPack;
		
		// City loops stop after index totalCitiesImplemented, so the destination city array must
		// have at least totalCitiesImplemented + 1 entries; a shorter array throws and no save is
		// started.
		for(int i=0; i<Global.citiesUnlocked.Length; i++)
		{
			if(i > Global.totalCitiesImplemented)
			{
				break;
			}
			
			gameData.allGameData.city[i].isUnlocked = Global.citiesUnlocked[i];
			gameData.allGameData.city[i].allStarLevelsCountPerCity = Global.allStarLevelsCountPerCity[i];
			gameData.allGameData.city[i].lastLevelPopUpShowedPerCity = Global.lastLevelPopUpShowedPerCity[i];
		}
		
		// Copies every per-level star value; the destination must be at least as long as
		// Global.starsAchievedPerLevel.
		for(int i=0; i<Global.starsAchievedPerLevel.Length; i++)
		{
			gameData.allGameData.starsInEachLevel[i] = Global.starsAchievedPerLevel[i];
		}

		for(int i=0; i<Global.latestLevelUnlocked.Length; i++)
		{
			if(i > Global.totalCitiesImplemented)
			{
				break;
			}
			gameData.allGameData.city[i].unlockedLevels = Global.latestLevelUnlocked[i];
		}
		
		// City 0 reads the flat UpgradeManager arrays; cities 1 to 6 read row i - 1 of the
		// two-dimensional newCities arrays. Each entry is rebuilt from scratch, so values left
		// from a previous save are replaced.
		for(int i=0; i<Global.citiesUnlocked.Length; i++)
		{
			if(i > Global.totalCitiesImplemented)
			{
				break;
			}
			
			switch(i)
			{
			case 0:
				for(int j=0; j<UpgradeManager.productUpgradeLevel.Length; j++)
				{
					gameData.allGameData.city[i].products[j] = new SaveKitchenProducts();
					
					gameData.allGameData.city[i].products[j].level = UpgradeManager.productUpgradeLevel[j];
					gameData.allGameData.city[i].products[j].name = UpgradeManager.productUpgradePerCity[i].productUpgrade[j].productName;
					// For city 0 an item counts as unlocked when Global.levelNumber has reached
					// its unlockLevel; example: unlockLevel 8 with levelNumber 10 marks it
					// unlocked.
					if(Global.levelNumber >= UpgradeManager.productUpgradePerCity[i].productUpgrade[j].unlockLevel)
					{
						gameData.allGameData.city[i].products[j].isUnlocked = true;
					}
					else
					{
						gameData.allGameData.city[i].products[j].isUnlocked = false;
					}
				}
				
				for(int j=0; j<UpgradeManager.applianceUpgradeLevel.Length; j++)
				{
					gameData.allGameData.city[i].appliances[j] = new SaveKitchenAppliances();
					
					gameData.allGameData.city[i].appliances[j].level = UpgradeManager.applianceUpgradeLevel[j];
					gameData.allGameData.city[i].appliances[j].name = UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade[j].applianceName;
					if(Global.levelNumber >= UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade[j].unlockLevel)
					{
						gameData.allGameData.city[i].appliances[j].isUnlocked = true;
					}
					else
					{
						gameData.allGameData.city[i].appliances[j].isUnlocked = false;
					}
				}
				
				for(int j=0; j<UpgradeManager.ingredientUpgradeLevel.Length; j++)
				{
					gameData.allGameData.city[i].ingredients[j] = new SaveKitchenIngredients();
					
					gameData.allGameData.city[i].ingredients[j].level = UpgradeManager.ingredientUpgradeLevel[j];
					gameData.allGameData.city[i].ingredients[j].name = UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade[j].ingredientName;
					if(Global.levelNumber >= UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade[j].unlockLevel)
					{
						gameData.allGameData.city[i].ingredients[j].isUnlocked = true;
					}
					else
					{
						gameData.allGameData.city[i].ingredients[j].isUnlocked = false;
					}
				}
				
				for(int j=0; j<UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade.Length; j++)
				{
					gameData.allGameData.city[i].exteriorUpgrades[j] = new SaveExteriorUpgrades();
					
					gameData.allGameData.city[i].exteriorUpgrades[j].level = UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].upgradeLevel;
					gameData.allGameData.city[i].exteriorUpgrades[j].name = UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].name;
					// An exterior upgrade is recorded as unlocked exactly when its upgradeLevel is
					// above 0.
					if(UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].upgradeLevel > 0)
					{
						gameData.allGameData.city[i].exteriorUpgrades[j].isUnlocked = true;
					}
					else
					{
						gameData.allGameData.city[i].exteriorUpgrades[j].isUnlocked = false;
					}
				}
				break;
				
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				if(gameData.allGameData.city[i].products == null)
				{
				}
				// The loop covers the full width of the shared table, but only slots within this
				// city's own upgrade list get values; extra slots are saved as new entries with
				// default fields. Example: width 6 and a city with 4 products leaves products 4
				// and 5 empty.
				for(int j=0; j<UpgradeManager.newCitiesProductUpgradeLevel.GetLength(1); j++)
				{
					gameData.allGameData.city[i].products[j] = new SaveKitchenProducts();
					if(j < UpgradeManager.productUpgradePerCity[i].productUpgrade.Length)
					{
						gameData.allGameData.city[i].products[j].level = UpgradeManager.newCitiesProductUpgradeLevel[i-1,j];
						gameData.allGameData.city[i].products[j].name = UpgradeManager.productUpgradePerCity[i].productUpgrade[j].productName;
						// Cities 1 to 6 decide unlocks from that city's latestLevelUnlocked rather
						// than Global.levelNumber.
						if(Global.latestLevelUnlocked[i] >= UpgradeManager.productUpgradePerCity[i].productUpgrade[j].unlockLevel)
						{
							gameData.allGameData.city[i].products[j].isUnlocked = true;
						}
						else
						{
							gameData.allGameData.city[i].products[j].isUnlocked = false;
						}
					}
				}

				for(int j=0; j<UpgradeManager.newCitiesApplianceUpgradeLevel.GetLength(1); j++)
				{
					gameData.allGameData.city[i].appliances[j] = new SaveKitchenAppliances();
					if(j < UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade.Length)
					{
						// Row i - 1 maps city 1 to row 0 and city 6 to row 5.
						gameData.allGameData.city[i].appliances[j].level = UpgradeManager.newCitiesApplianceUpgradeLevel[i-1,j];
						gameData.allGameData.city[i].appliances[j].name = UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade[j].applianceName;
						if(Global.latestLevelUnlocked[i] >= UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade[j].unlockLevel)
						{
							gameData.allGameData.city[i].appliances[j].isUnlocked = true;
						}
						else
						{
							gameData.allGameData.city[i].appliances[j].isUnlocked = false;
						}
					}
				}
			
				for(int j=0; j<UpgradeManager.newCitiesIngredientUpgradeLevel.GetLength(1); j++)
				{
					gameData.allGameData.city[i].ingredients[j] = new SaveKitchenIngredients();
					if(j < UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade.Length)
					{
						gameData.allGameData.city[i].ingredients[j].level = UpgradeManager.newCitiesIngredientUpgradeLevel[i-1,j];
						gameData.allGameData.city[i].ingredients[j].name = UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade[j].ingredientName;
						if(Global.latestLevelUnlocked[i] >= UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade[j].unlockLevel)
						{
							gameData.allGameData.city[i].ingredients[j].isUnlocked = true;
						}
						else
						{
							gameData.allGameData.city[i].ingredients[j].isUnlocked = false;
						}
					}
				}
				
				for(int j=0; j<UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade.Length; j++)
				{
					gameData.allGameData.city[i].exteriorUpgrades[j] = new SaveExteriorUpgrades();
					
					gameData.allGameData.city[i].exteriorUpgrades[j].level = UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].upgradeLevel;
					gameData.allGameData.city[i].exteriorUpgrades[j].name = UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].name;
					if(UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].upgradeLevel > 0)
					{
						gameData.allGameData.city[i].exteriorUpgrades[j].isUnlocked = true;
					}
					else
					{
						gameData.allGameData.city[i].exteriorUpgrades[j].isUnlocked = false;
					}
				}
				break;
			}
		}
		
		gameData.allGameData.isWelcomingOnBoardingDone = Global.isWelcomingOnBoardingDone;
		gameData.allGameData.isLevelUpOnBoardingDone = Global.isLevelUpOnBoardingDone;
		gameData.allGameData.isPastaOnboardingDone = Global.isPastaOnBoardingDone;
		gameData.allGameData.isBurnedPastaOnBoardingDone = Global.isBurnedPastaOnBoardingDone;
		gameData.allGameData.isLemonTeaOnBoardingDone = Global.isLemonTeaOnBoardingDone;
		gameData.allGameData.isCheeseCakeOnBoardingDone = Global.isCheeseCakeOnBoardingDone;
		gameData.allGameData.isRanOutOfCheeseOnBoardingDone = Global.isRanOutOfCheeseOnBoardingDone;
		gameData.allGameData.isRanOutOfBruschettaOnBoardingDone = Global.isRanOutOfBruschettaOnBoardingDone;
		gameData.allGameData.isPeachTeaOnBoardingDone = Global.isPeachTeaOnBoardingDone;
		gameData.allGameData.isBruschettaOnBoardingDone = Global.isBruschettaOnBoardingDone;
		gameData.allGameData.isCollectAllCoinsOnBoardingDone = Global.isCollectAllCoinsOnBoardingDone;
		gameData.allGameData.pizzaFirstOrder = Global.pizzaFirstOrder;
		gameData.allGameData.pizzaUnlockCheese = Global.pizzaUnlockCheese;
		gameData.allGameData.showOnBoardingForMissions = Global.showOnBoardingForMissions;
		gameData.allGameData.totalNoOfWaffleServed = Global.totalNoOfWaffleServed;

		// Achievement slots are recreated from CustomAchievementsManager in order; the loop length
		// comes from achIDs, so customAchievements and the destination need at least that many
		// entries.
		for(int i=0;i<CustomAchievementsManager.achIDs.Length;i++)
		{
			gameData.allGameData.saveCityAchievements[i] = new SaveCityAchievements();
			gameData.allGameData.saveCityAchievements [i].isUnlocked = CustomAchievementsManager.customAchievements [i].isUnlocked;
			gameData.allGameData.saveCityAchievements [i].isClaimed = CustomAchievementsManager.customAchievements [i].isClaimed;
			gameData.allGameData.saveCityAchievements [i].name = CustomAchievementsManager.customAchievements [i].title;
		}
		
		// Each city index maps to its own mission set: city 0 to missionSet1 through city 6 to
		// missionSet7, with the loop length taken from the matching ID array.
		for(int i=0; i<Global.citiesUnlocked.Length; i++)
		{
			if(i > Global.totalCitiesImplemented)
			{
				break;
			}
			
			switch(i)
			{
			case 0:
				for(int j=0;j<MissionSystemManager.missIDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet1[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet1[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet1[j].title;
				}
				break;
			case 1:
				for(int j=0;j<MissionSystemManager.miss2IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet2[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet2[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet2[j].title;
				}
				break;
			case 2:
				for(int j=0;j<MissionSystemManager.miss3IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet3[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet3[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet3[j].title;
				}
				break;
			case 3:
				for(int j=0;j<MissionSystemManager.miss4IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet4[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet4[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet4[j].title;
				}
				break;
			case 4:
				for(int j=0;j<MissionSystemManager.miss5IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet5[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet5[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet5[j].title;
				}
				break;
			case 5:
				for(int j=0;j<MissionSystemManager.miss6IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet6[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet6[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet6[j].title;
				}
				break;
			case 6:
				for(int j=0;j<MissionSystemManager.miss7IDs.Length;j++)
				{
					gameData.allGameData.city[i].cityMissions[j] = new SaveCityMissions();
					gameData.allGameData.city[i].cityMissions[j].isUnlocked = MissionSystemManager.missionSet7[j].isUnlocked;
					gameData.allGameData.city[i].cityMissions[j].isClaimed = MissionSystemManager.missionSet7[j].isClaimed;
					gameData.allGameData.city[i].cityMissions[j].name = MissionSystemManager.missionSet7[j].title;
				}
				break;
			}
		}
		
		// The challenge arrays are copied element by element from Global, so each destination must
		// be at least as long as its Global source.
		for(int i=0; i<Global.starsAchievedPerChallangeLevel.Length; i++)
		{
			gameData.allGameData.starsAchievedPerChallangeLevel[i] = Global.starsAchievedPerChallangeLevel[i];
		}
		
		for(int i=0; i<Global.isChallengeEnabled.Length; i++)
		{
			gameData.allGameData.isChallengeEnabled[i] = Global.isChallengeEnabled[i];
		}
		
		for(int i=0; i<Global.isChallangeUnlocked.Length; i++)
		{
			gameData.allGameData.isChallangeUnlocked[i] = Global.isChallangeUnlocked[i];
		}
		
		for(int i=0; i<Global.isChallangeCompleted.Length; i++)
		{
			gameData.allGameData.isChallangeCompleted[i] = Global.isChallangeCompleted[i];
		}
		
		for(int i=0; i<Global.isChallangeRewardClaimed.Length; i++)
		{
			gameData.allGameData.isChallangeRewardClaimed[i] = Global.isChallangeRewardClaimed[i];
		}
		
		for(int i=0; i<Global.latestChallangeLevelUnlocked.Length; i++)
		{
			gameData.allGameData.latestChallangeLevelUnlocked[i] = Global.latestChallangeLevelUnlocked[i];
		}
		
		for(int i=0; i<Global.isChallangedtimerEnd.Length; i++)
		{
			gameData.allGameData.isChallangedtimerEnd[i] = Global.isChallangedtimerEnd[i];
		}
		
		for(int i=0; i<Global.challangeTimer.Length; i++)
		{
			gameData.allGameData.challangeTimer[i] = Global.challangeTimer[i];
		}
		
		gameData.allGameData.challangeElapsedTime = Global.challangeElapsedTime;
		gameData.allGameData.challangeStartDate = Global.challangeStartDate;
		gameData.allGameData.challangeStartMonth = Global.challangeStartMonth;
		gameData.allGameData.challangeStartYear = Global.challangeStartYear;
		gameData.allGameData.challangeStartTime = Global.challangeStartTime;
		gameData.allGameData.challengeFirstTime = Global.ChallengeFirstTime;

		gameData.allGameData.CookiesUnlocked = Global.CookiesUnlocked;

		// Starts the upload last so that every field above is filled before the save is serialized
		// in the callback.
		SaveGameStateToCloud(gameKey);
	}
	
	#region Load Game State
	/// <summary>
	/// Opens the saved-game picker for the current gameKey.
	/// </summary>
	public void OnClickShowUIButton()
	{
		ShowSelectUI(gameKey);
	}
	
	/// <summary>
	/// Replaces local progress with the decoded cloud data: clears PlayerPrefs, copies each cloud
	/// value into the static game state, then calls the Save methods so the values are written back
	/// to PlayerPrefs. An exception at any point stops the copying there and still loads the next
	/// scene.
	/// </summary>
	public void WriteCloudDataToLocal(GameData gameData)
	{
		// Deleting all PlayerPrefs first ensures only cloud values remain after the Save calls
		// below; anything not rewritten in this method is left at its default.
		PlayerPrefs.DeleteAll();
		GooglePlayServices.userClickNoSave = false;
		
		try
		{
			GameManager.TC = gameData.allGameData.coins;
			GameManager.TG = gameData.allGameData.gems;

			Global.isGoogleplayLoggedinOnce = gameData.allGameData.isGoogleplayLoggedinOnce;
			StoreMenuState.isFBPageLiked = gameData.allGameData.isFBLikedOnce;
			FacebookManager.launchedOnce = gameData.allGameData.isFBLoggedinOnce;
			StoreMenuState.isTwitterFollowed = gameData.allGameData.isTwitterFollowed;
			StoreMenuState.twitterFollowedPopShown = gameData.allGameData.twitterFollowedPopShown;

			PlayerExperience.PX = gameData.allGameData.playerExperience;
			PlayerExperience.Target = gameData.allGameData.playerExperienceTarget;
			// A cloud level of 0 or below is replaced by 1, so PL is always at least 1 afterwards;
			// SetResetSyncPopUp indexes by PL - 1 and needs that.
			if(gameData.allGameData.playerLevel > 0)
			{
				PlayerExperience.PL = gameData.allGameData.playerLevel;
			}
			else
			{
				PlayerExperience.PL = 1;
			}
			
			// Cheking and setting the abandon time of StarterPack, when the player is loading first time according to PlayerLevel>=3
			if (PlayerExperience.PL >= 3 && 
				!PitchSystem.IsStarterPackTimerEnded && !PitchSystem.IsOfferAvailable) {
				// For players at PL 3 or higher whose starter-pack timer has not ended and with no
				// offer available, the offer trigger time is set to now.
				Global.OfferTriggerTime = DateTime.Now.ToString();
			}
			//=====================	
			// new PitchSaystem logic

			Global.isAutoCookerUnlockedForPasta = gameData.allGameData.isAutoCookerUnlockedForPasta;
			Global.isAutoCookerEnabledForPasta = gameData.allGameData.isAutoCookerEnabledForPasta;
			Global.isAutoCookerPurchased = gameData.allGameData.isAutoCookerPurchased;

			Global.isAutoCookerEnabledForMaxicon = gameData.allGameData.isAutoCookerEnabledForMaxicon;
			Global.isAutoCookerUnlockedForMaxicon = gameData.allGameData.isAutoCookerUnlockedForMaxicon;
			Global.isAutoCookerPurchasedForMaxicon = gameData.allGameData.isAutoCookerPurchasedForMaxicon;
			Global.CookiesUnlocked = gameData.allGameData.CookiesUnlocked;
			
			PitchSystem.IsStarterPackShown = gameData.allGameData.IsStarterPackShown;
			PitchSystem.IsPurchasedHigherThanStarterPack = gameData.allGameData.IsPurchasedHigherThanStarterPack;
			PitchSystem.PurchasedIAP_ID = gameData.allGameData.PurchasedIAP_ID;
			
			// A null city string from the cloud keeps the local value instead of clearing it.
			if(gameData.allGameData.CityIDStr != null)
			{
				PitchSystem.CityIDStr = gameData.allGameData.CityIDStr;
			}
			
			PitchSystem.IsPurchasedStarterPack = gameData.allGameData.IsPurchasedStarterPack;
			
			Global.canShowPitchingSystem = gameData.allGameData.canShowPitchingSystem;
			Global.isPitchingSystemVariableSet = gameData.allGameData.isPitchingSystemVariableSet;
			
			PitchSystem.IsStarterPackTimerEnded = gameData.allGameData.IsStarterPackTimerEnded;
			PitchSystem.IsStarterPackTimerStarted = gameData.allGameData.IsStarterPackTimerStarted;
			
			// Null city entries are skipped, leaving the local values for that index; the loop
			// still stops after totalCitiesImplemented.
			for(int i=0; i<gameData.allGameData.city.Length; i++)
			{
				if(i > Global.totalCitiesImplemented)
				{
					break;
				}
				
				if(gameData.allGameData.city[i] != null)
				{
					Global.citiesUnlocked[i] = gameData.allGameData.city[i].isUnlocked;
					Global.allStarLevelsCountPerCity[i] = gameData.allGameData.city[i].allStarLevelsCountPerCity;
					Global.lastLevelPopUpShowedPerCity[i] = gameData.allGameData.city[i].lastLevelPopUpShowedPerCity;
				}
				
			}
			
			for(int i=0; i<gameData.allGameData.starsInEachLevel.Length; i++)
			{
				Global.starsAchievedPerLevel[i] = gameData.allGameData.starsInEachLevel[i];
			}

			for(int i=0; i<gameData.allGameData.city.Length; i++)
			{
				if(i > Global.totalCitiesImplemented)
				{
					break;
				}
				
				if(gameData.allGameData.city[i] != null)
				{
					Global.latestLevelUnlocked[i] = gameData.allGameData.city[i].unlockedLevels;
				}
			}
			
			for(int i=0; i<Global.citiesUnlocked.Length; i++)
			{
				if(i > Global.totalCitiesImplemented)
				{
					break;
				}
				
				// Upgrade levels are restored only for cities that are unlocked after the cloud
				// values were applied; locked cities keep whatever the static arrays already held.
				if(!Global.citiesUnlocked[i])
				{
					continue;
				}
				
				switch(i)
				{
				case 0:
					for(int j=0; j<UpgradeManager.productUpgradeLevel.Length; j++)
					{
						// Each entry is applied only when both the array and the element exist, so
						// a cloud save with fewer or missing entries leaves the local levels in
						// those slots.
						if(gameData.allGameData.city[i].products != null && gameData.allGameData.city[i].products[j]!=null)
						{
							UpgradeManager.productUpgradeLevel[j] = gameData.allGameData.city[i].products[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.applianceUpgradeLevel.Length; j++)
					{
						if(gameData.allGameData.city[i].appliances != null && gameData.allGameData.city[i].appliances[j]!=null)
						{
							UpgradeManager.applianceUpgradeLevel[j] = gameData.allGameData.city[i].appliances[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.ingredientUpgradeLevel.Length; j++)
					{
						if(gameData.allGameData.city[i].ingredients != null && gameData.allGameData.city[i].ingredients[j]!=null)
						{
							UpgradeManager.ingredientUpgradeLevel[j] = gameData.allGameData.city[i].ingredients[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade.Length; j++)
					{
						if(gameData.allGameData.city[i].exteriorUpgrades != null && gameData.allGameData.city[i].exteriorUpgrades[j]!=null)
						{
							UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade[j].upgradeLevel = gameData.allGameData.city[i].exteriorUpgrades[j].level;
						}
					}
					break;
					
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
					// Writes back to row i - 1 of the shared tables, mirroring the save path, and
					// only for slots within the city's own upgrade list.
					for(int j=0; j<UpgradeManager.newCitiesProductUpgradeLevel.GetLength(1); j++)
					{
						if(j < UpgradeManager.productUpgradePerCity[i].productUpgrade.Length && gameData.allGameData.city[i].products != null && gameData.allGameData.city[i].products[j]!=null)
						{
							UpgradeManager.newCitiesProductUpgradeLevel[i-1,j] = gameData.allGameData.city[i].products[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.newCitiesApplianceUpgradeLevel.GetLength(1); j++)
					{
						if(j < UpgradeManager.applianceUpgradePerCity[i].applianceUpgrade.Length && gameData.allGameData.city[i].appliances != null && gameData.allGameData.city[i].appliances[j]!=null)
						{
							UpgradeManager.newCitiesApplianceUpgradeLevel[i-1,j] = gameData.allGameData.city[i].appliances[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.newCitiesIngredientUpgradeLevel.GetLength(1); j++)
					{
						if(j < UpgradeManager.ingredientUpgardePerCity[i].ingredientUpgrade.Length && gameData.allGameData.city[i].ingredients != null && gameData.allGameData.city[i].ingredients[j]!=null)
						{
							UpgradeManager.newCitiesIngredientUpgradeLevel[i-1,j] = gameData.allGameData.city[i].ingredients[j].level;
						}
					}
					
					for(int j=0; j<UpgradeManager.exteriorUpgradePerCity[i].interiorUpgrade.Length; j++)
					{
						if (gameData.allGameData.city [i].exteriorUpgrades != null && gameData.allGameData.city[i].exteriorUpgrades[j] != null)
						{
							UpgradeManager.exteriorUpgradePerCity [i].interiorUpgrade [j].upgradeLevel = gameData.allGameData.city [i].exteriorUpgrades [j].level;
						}
					}
					break;
				}
			}
			
			for(int i=0; i<Global.latestLevelUnlocked.Length; i++)
			{
				if(i > Global.totalCitiesImplemented)
				{
					break;
				}
				// Runs after latestLevelUnlocked has been restored, so the per-city unlock pass
				// uses the cloud's level progress.
				CustSupport.UnlockItemsAccordingToLevelProgressionPerCity(i, Global.latestLevelUnlocked[i]);
			}
			
			//=====================
				
			Global.isBurnedPastaOnBoardingDone = gameData.allGameData.isBurnedPastaOnBoardingDone;
			Global.isCheeseCakeOnBoardingDone = gameData.allGameData.isCheeseCakeOnBoardingDone;
			Global.isRanOutOfCheeseOnBoardingDone = gameData.allGameData.isRanOutOfCheeseOnBoardingDone;
			Global.isRanOutOfBruschettaOnBoardingDone = gameData.allGameData.isRanOutOfBruschettaOnBoardingDone;
			Global.isBruschettaOnBoardingDone = gameData.allGameData.isBruschettaOnBoardingDone;
			Global.isCollectAllCoinsOnBoardingDone = gameData.allGameData.isCollectAllCoinsOnBoardingDone;
			Global.pizzaFirstOrder = gameData.allGameData.pizzaFirstOrder;
			Global.pizzaUnlockCheese = gameData.allGameData.pizzaUnlockCheese;
			Global.showOnBoardingForMissions = gameData.allGameData.showOnBoardingForMissions;
			Global.totalNoOfWaffleServed = gameData.allGameData.totalNoOfWaffleServed;
			
			for(int i=0; i<Global.citiesUnlocked.Length; i++)
			{
				if(i > Global.totalCitiesImplemented)
				{
					break;
				}
				
				if(!Global.citiesUnlocked[i])
				{
					continue;
				}
				switch(i)
				{
				case 0:
					for(int j=0;j<MissionSystemManager.missIDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null) {
							MissionSystemManager.missionSet1 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet1 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							// A mission restored as unlocked or claimed gets its progress set to
							// the target, since the save does not carry progress values.
							if (MissionSystemManager.missionSet1 [j].isUnlocked || MissionSystemManager.missionSet1 [j].isClaimed)
							{
								MissionSystemManager.missionSet1 [j].currentProgress=MissionSystemManager.missionSet1 [j].targetProgress;
							}
						}
					}
					break;
				case 1:
					for(int j=0;j<MissionSystemManager.miss2IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet2 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet2 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet2 [j].isUnlocked || MissionSystemManager.missionSet2 [j].isClaimed)
							{
								MissionSystemManager.missionSet2 [j].currentProgress=MissionSystemManager.missionSet2 [j].targetProgress;
							}
						}
					}
					break;
				case 2:
					for(int j=0;j<MissionSystemManager.miss3IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet3 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet3 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet3 [j].isUnlocked || MissionSystemManager.missionSet3 [j].isClaimed)
							{
								MissionSystemManager.missionSet3 [j].currentProgress=MissionSystemManager.missionSet3 [j].targetProgress;
							}
						}
					}
					break;
				case 3:
					for(int j=0;j<MissionSystemManager.miss4IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet4 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet4 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet4 [j].isUnlocked || MissionSystemManager.missionSet4 [j].isClaimed)
							{
								MissionSystemManager.missionSet4 [j].currentProgress=MissionSystemManager.missionSet4 [j].targetProgress;
							}
						}
					}
					break;
				case 4:
					for(int j=0;j<MissionSystemManager.miss5IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet5 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet5 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet5 [j].isUnlocked || MissionSystemManager.missionSet5 [j].isClaimed)
							{
								MissionSystemManager.missionSet5 [j].currentProgress=MissionSystemManager.missionSet5 [j].targetProgress;
							}
						}
					}
					break;
				case 5:
					for(int j=0;j<MissionSystemManager.miss6IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet6 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet6 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet6 [j].isUnlocked || MissionSystemManager.missionSet6 [j].isClaimed)
							{
								MissionSystemManager.missionSet6 [j].currentProgress=MissionSystemManager.missionSet6 [j].targetProgress;
							}
						}
					}
					break;
				case 6:
					for(int j=0;j<MissionSystemManager.miss7IDs.Length;j++)
					{
						if (gameData.allGameData.city [i].cityMissions != null && gameData.allGameData.city [i].cityMissions [j] != null)
						{
							MissionSystemManager.missionSet7 [j].isUnlocked = gameData.allGameData.city [i].cityMissions [j].isUnlocked;
							MissionSystemManager.missionSet7 [j].isClaimed = gameData.allGameData.city [i].cityMissions [j].isClaimed;
							if (MissionSystemManager.missionSet7 [j].isUnlocked || MissionSystemManager.missionSet7 [j].isClaimed)
							{
								MissionSystemManager.missionSet7 [j].currentProgress=MissionSystemManager.missionSet7 [j].targetProgress;
							}
						}
					}
					break;
				}
			}
			
			// Recomputes each unlocked city's daily bonus from the restored stars; star values
			// other than 0 to 3 are ignored by the switch.
			for(int i=0; i<Global.citiesUnlocked.Length; i++)
			{
				if(!Global.citiesUnlocked[i])
				{
					continue;
				}
				
				// Example: city 1 with totalLevelsPerCity[1] of 20 starts at 20 and counts levels
				// 20 to 39.
				int start = i*Global.totalLevelsPerCity[i];
				int oneStar = 0;
				int twoStar = 0;
				int threeStar = 0;
				int zeroStar = 0;
				
				int totalLevelPlayedCount = 0;

				for(int j=start; j<start+Global.totalLevelsPerCity[i]; j++)
				{
					switch(Global.starsAchievedPerLevel[j])
					{
					case 3:
						threeStar++;
						totalLevelPlayedCount++;
						break;
						
					case 2:
						twoStar++;
						totalLevelPlayedCount++;
						break;
						
					case 1:
						oneStar++;
						totalLevelPlayedCount++;
						break;
						
					case 0:
						zeroStar++;
						break;
					}
				}
				// Example: 5 one-star and 3 three-star levels give defaultDailyBonusAmount[i] +
				// table[i,1]*5 + table[i,3]*3; zero-star levels add nothing.
				Global.dailyBonusAmount[i] = CitySelectionState.defaultDailyBonusAmount[i] + CitySelectionState.dailyBonusAmountBasedOnStarsAchieved[i,1]*oneStar + 
					CitySelectionState.dailyBonusAmountBasedOnStarsAchieved[i,2]*twoStar + CitySelectionState.dailyBonusAmountBasedOnStarsAchieved[i,3]*threeStar;
				
				// A bonus above the default with no timer yet starts the timer now and saves it;
				// existing timers are kept.
				if(Global.dailyBonusAmount[i] > CitySelectionState.defaultDailyBonusAmount[i] && string.IsNullOrEmpty(Global.dailyBonusTimer[i]))
				{
					Global.dailyBonusTimer[i] = System.DateTime.Now.ToString();
					Global.SaveDailyBonus(i);
				}
			}
			
			
			// These writes must follow the copying above, since PlayerPrefs was cleared at the
			// start and these calls restore the stored values.
			UpgradeManager.SaveUpgradeLevel();
			UpgradeManager.SaveObject();
			Global.SaveCityDetails();
			Global.SaveStarsAchievedPerLevel();
			Global.SaveCurrentLevelOfCities();
			SaveMissions();
			// Achievements have their own try so a failure here does not stop the challenge data
			// and scene change that follow.
			try
			{
				for(int i=0;i<CustomAchievementsManager.noOfAchievements;i++)
				{
					// A cloud save with fewer achievement entries leaves the remaining local
					// achievements as they are, though their progress is still raised to target if
					// unlocked or claimed.
					if (gameData.allGameData.saveCityAchievements != null && i < gameData.allGameData.saveCityAchievements.Length && gameData.allGameData.saveCityAchievements[i] != null) {
						CustomAchievementsManager.customAchievements [i].isUnlocked = gameData.allGameData.saveCityAchievements [i].isUnlocked;
						CustomAchievementsManager.customAchievements [i].isClaimed = gameData.allGameData.saveCityAchievements [i].isClaimed;
					}

					if (CustomAchievementsManager.customAchievements [i].isUnlocked || CustomAchievementsManager.customAchievements [i].isClaimed)
					{
						CustomAchievementsManager.customAchievements [i].currentProgress=CustomAchievementsManager.customAchievements [i].targetProgress;
					}
				
				}
				SaveAchievements();
			}
			catch(Exception)
			{
				
			}
			//=====================
			if(gameData.allGameData.starsAchievedPerChallangeLevel != null)
			{
				// Unlike the other challenge copies, this loop runs over the local array's length,
				// so the cloud array must be at least as long.
				for(int i=0; i<Global.starsAchievedPerChallangeLevel.Length; i++)
				{
					Global.starsAchievedPerChallangeLevel[i] = gameData.allGameData.starsAchievedPerChallangeLevel[i];
				}
			}
			
			if(gameData.allGameData.isChallangeUnlocked != null)
			{
				for(int i=0; i<gameData.allGameData.isChallangeUnlocked.Length; i++)
				{
					Global.isChallangeUnlocked[i] = gameData.allGameData.isChallangeUnlocked[i];
				}
			}
			
			if(gameData.allGameData.isChallengeEnabled != null)
			{
				for(int i=0; i<gameData.allGameData.isChallengeEnabled.Length; i++)
				{
					Global.isChallengeEnabled[i] = gameData.allGameData.isChallengeEnabled[i];
				}
			}
			
			if(gameData.allGameData.isChallangeCompleted != null)
			{
				for(int i=0; i<gameData.allGameData.isChallangeCompleted.Length; i++)
				{
					Global.isChallangeCompleted[i] = gameData.allGameData.isChallangeCompleted[i];
				}
			}
			
			if(gameData.allGameData.isChallangeRewardClaimed != null)
			{
				for(int i=0; i<gameData.allGameData.isChallangeRewardClaimed.Length; i++)
				{
					Global.isChallangeRewardClaimed[i] = gameData.allGameData.isChallangeRewardClaimed[i];
				}
			}
			
			if(gameData.allGameData.latestChallangeLevelUnlocked != null)
			{
				for(int i=0; i<gameData.allGameData.latestChallangeLevelUnlocked.Length; i++)
				{
					Global.latestChallangeLevelUnlocked[i] = gameData.allGameData.latestChallangeLevelUnlocked[i];
				}
			}
			
			if(gameData.allGameData.isChallangedtimerEnd != null)
			{
				for(int i=0; i<gameData.allGameData.isChallangedtimerEnd.Length; i++)
				{
					Global.isChallangedtimerEnd[i] = gameData.allGameData.isChallangedtimerEnd[i];
				}
			}
			
			// Null timer entries from the cloud keep their local value.
			if(gameData.allGameData.challangeTimer != null)
			{
				for(int i=0; i<gameData.allGameData.challangeTimer.Length; i++)
				{
					if(gameData.allGameData.challangeTimer[i] != null)
					{
						Global.challangeTimer[i] = gameData.allGameData.challangeTimer[i];
					}
				}
			}
			
			// Having the Pizza_Street city unlocked marks the city-unlock onboarding as done.
			if(Global.citiesUnlocked[(int)CityID.Pizza_Street])
			{
				Global.IsCityUnlockOnBoardingDone = true;
			}

			Global.challangeElapsedTime = gameData.allGameData.challangeElapsedTime;
			Global.challangeStartDate = gameData.allGameData.challangeStartDate;
			Global.challangeStartMonth = gameData.allGameData.challangeStartMonth;
			Global.challangeStartYear = gameData.allGameData.challangeStartYear;
			Global.challangeStartTime = gameData.allGameData.challangeStartTime;
			Global.ChallengeFirstTime = gameData.allGameData.challengeFirstTime;
			
			// Finds the first challenge index that is enabled or unlocked; the check below keeps
			// it only when it is 0. Example: first hit at index 3 becomes -1 and nothing is
			// stored, a hit at 0 sets both challenge city IDs to 0.
			int challengeCityID = -1;
			if(gameData.allGameData.isChallengeEnabled != null)
			{
				for(int i=0; i<gameData.allGameData.isChallengeEnabled.Length; i++)
				{
					if(Global.isChallengeEnabled[i] || Global.isChallangeUnlocked[i])
					{
						challengeCityID = i;
						break;
					}
				}
			}
			
			if(challengeCityID > 0)
			{
				challengeCityID = -1;
			}
			
			if(challengeCityID != -1)
			{
				Global.cityIDForEnableChallenge = challengeCityID;
				Global.preCityIDForEnableChallenge = Global.cityIDForEnableChallenge;
			}
			
			// Persists the restored challenge and city state, then hands over to the next scene,
			// which ends the load flow.
			Global.SaveDate();
			Global.SaveTime();
			Global.SaveMonth();
			Global.SaveYear();
			Global.SaveElapsedTime();
			Global.SaveChallangeTimer();
			Global.SaveChallengeCityDetails();
			Global.SaveCityDetails();
			Global.SaveChallangeStarsAchievedPerLevel();
			ServerDataHandler.instance.LoadNextScene ();
			}
			catch(Exception)
			{
			// Any exception during the restore still moves to the next scene, leaving whatever was
			// copied before the failure.
			ServerDataHandler.instance.LoadNextScene ();
			}
	}
	
	/// <summary>
	/// Writes each mission's flags and progress under keys made of a fixed prefix, the set number
	/// and the index: set 2, index 13 gives "MissionIsUnlocked213". Changing this format changes
	/// the keys the values are stored under.
	/// </summary>
	void SaveMissions()
	{
		for(int i=0;i<MissionSystemManager.missionSet1.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked1"+i,MissionSystemManager.missionSet1[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed1"+i,MissionSystemManager.missionSet1[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress1"+i,MissionSystemManager.missionSet1[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet2.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked2"+i,MissionSystemManager.missionSet2[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed2"+i,MissionSystemManager.missionSet2[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress2"+i,MissionSystemManager.missionSet2[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet3.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked3"+i,MissionSystemManager.missionSet3[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed3"+i,MissionSystemManager.missionSet3[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress3"+i,MissionSystemManager.missionSet3[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet4.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked4"+i,MissionSystemManager.missionSet4[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed4"+i,MissionSystemManager.missionSet4[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress4"+i,MissionSystemManager.missionSet4[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet5.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked5"+i,MissionSystemManager.missionSet5[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed5"+i,MissionSystemManager.missionSet5[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress5"+i,MissionSystemManager.missionSet5[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet6.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked6"+i,MissionSystemManager.missionSet6[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed6"+i,MissionSystemManager.missionSet6[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress6"+i,MissionSystemManager.missionSet6[i].currentProgress);
		}
		for(int i=0;i<MissionSystemManager.missionSet7.Length;i++)
		{
			PlayerPrefsX.SetBool("MissionIsUnlocked7"+i,MissionSystemManager.missionSet7[i].isUnlocked);
			PlayerPrefsX.SetBool("MissionIsClaimed7"+i,MissionSystemManager.missionSet7[i].isClaimed);
			PlayerPrefs.SetInt("MissionCurrentProgress7"+i,MissionSystemManager.missionSet7[i].currentProgress);
		}
	}
	/// <summary>
	/// Stores each achievement under the prefix and its index, for example "isClaimed4", for all
	/// noOfAchievements entries.
	/// </summary>
	void SaveAchievements()
	{
		for(int i=0;i<CustomAchievementsManager.noOfAchievements;i++)
		{
			PlayerPrefsX.SetBool("isUnlocked"+i,CustomAchievementsManager.customAchievements[i].isUnlocked);
			PlayerPrefsX.SetBool("isClaimed"+i,CustomAchievementsManager.customAchievements[i].isClaimed);
			PlayerPrefs.SetInt("currentProgress"+i,CustomAchievementsManager.customAchievements[i].currentProgress);
		}
	}
	#endregion
	
	/// <summary>
	/// Reloads the current scene; called by name through Invoke, so renaming this method would make
	/// that Invoke silently do nothing.
	/// </summary>
	private void ReloadSuccess()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// After a sync the scene is reloaded after one second when cloud data was found, otherwise the
	/// menu switches straight to city selection; both paths mark the success as shown.
	/// </summary>
	public void ShowSuccess()
	{
		if(isOldDataFound)
		{
			Invoke("ReloadSuccess",1f);
		}
		else
		{
			MenuSystem.instance.changeState(StateID.CitySelectionState, true);
		}

		GooglePlayServices.syncSuccessShown = true;
	}
	
	#region Delete Game
	/// <summary>
	/// Deleting needs open metadata, so the slot is opened first and OnDeleteSavedGame deletes it.
	/// </summary>
	public void DeleteSavedGame(string filename){
		ISavedGameClient savedGameClient;
		savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(filename, 
			DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, OnDeleteSavedGame);
	}
	
	/// <summary>
	/// Deletes the opened slot only on a successful open; a failed open leaves the cloud save in
	/// place with no report.
	/// </summary>
	public void OnDeleteSavedGame (SavedGameRequestStatus status, ISavedGameMetadata game) {
		
		ISavedGameClient savedGameClient;
		
		savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		
		if (status == SavedGameRequestStatus.Success) {
			
			savedGameClient.Delete(game);
		} else {
			
		}
	}
	#endregion
}
