/*
 * Runs the game's settings screen: music and sound toggles, Facebook and Google Play sign-in, a
 * support mail, language choice and a full progress wipe. The component starts disabled, so
 * OnEnable and the per-frame Update polling run only once it is enabled, and closing through
 * OnClickSettingEvents(3) disables it again. Social and mail buttons go through a coroutine that
 * first waits for the tap sound to finish. Reset takes two steps: OnClickResetConfirmEvent starts
 * a cloud transition and invokes OnClickReset one second later, which clears PlayerPrefs and
 * static game state and reloads the MainMenu scene. The chosen language is shared through the
 * static languageSelected and Global.oldLanguageSelected.
 */
using System.Collections;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SettingScript : MonoBehaviour
{
	public NotificationManager notificationManager;
	public GameObject settingScreen;
	public GameObject resetConfirmScreen;
	/// <summary>
	/// Recipient of the support mail built in SocialEvents case 2; it is URL-escaped before it goes
	/// into the mailto link.
	/// </summary>
	private string sendMailTo = "support@gamestudio.example";
	public GameObject fbLogIn;
	public GameObject fbLogOut;
	public GameObject gpsLogIn;
	public GameObject gpsLogOut;
	public Slider musicSlider;
	public Slider sfxSlider;
	public Dropdown localizationOption;
	public GameObject bgMusicOn;
	public GameObject bgMusicOff;
	public GameObject sfxOn;
	public GameObject sfxOff;
	public string mailSubject;
	public Text bundleVersionCodeText;
	private float prevMusicVal = 1f;

	private float prevSfxValue = 1f;
	public GameObject languageSelectPopup;
	public GameObject settingCloseButton;
	/// <summary>
	/// Set to true when the player confirms a reset in OnClickResetConfirmEvent; nothing in this
	/// class sets it back to false.
	/// </summary>
	public static bool isReset = false;
	/// <summary>
	/// Static, so it outlives scene loads and is read by other screens. The code treats its int
	/// value as the same index the language buttons use, 0 for English through 10 for Russian, and
	/// passes it to the tab methods of ScriptLocalize.
	/// </summary>
	public static Languages languageSelected;
	/// <summary>
	/// Compared with Application.systemLanguage.ToString() in ResettingLanguage, so each entry must
	/// be spelled exactly like a SystemLanguage name to be matched.
	/// </summary>
	private string[] totalLanguages = new string[11]{ "English", "Chinese", "German", "Spanish", "French", "Indonesian", "Italian", "Japanese", "Korean", "Portuguese", "Russian" };

	private void Awake()
	{
		// Keeps the component off from the start, so the per-frame sign-in polling in Update costs
		// nothing until the settings screen is opened.
		base.enabled = false;
	}

	/// <summary>
	/// Each frame, keeps every login/logout button pair in step with the live Facebook and Google
	/// Play sign-in state. Every SetActive call is guarded by an activeSelf check, so
	/// CorrectImagePositions runs only on a frame where a button actually flips, not on every
	/// frame.
	/// </summary>
	private void Update()
	{

		// Escape closes the language popup first while it is open; the rest of the method still
		// runs on that frame.
		if (Input.GetKeyDown(KeyCode.Escape) && languageSelectPopup.activeSelf)
		{
			OnCloseLanguageSelectionPopUp();
		}
		if (FB.IsLoggedIn)
		{
			if (fbLogIn.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				fbLogIn.SetActive(false);
			}
			if (!fbLogOut.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				fbLogOut.SetActive(true);
			}
		}
		else
		{
			if (!fbLogIn.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				fbLogIn.SetActive(true);
			}
			if (fbLogOut.activeSelf)
			{
				fbLogOut.SetActive(false);
				ScriptLocalize.info.CorrectImagePositions();
			}
		}
		if (Social.localUser.authenticated)
		{
			if (gpsLogIn.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				gpsLogIn.SetActive(false);
			}
			if (!gpsLogOut.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				gpsLogOut.SetActive(true);
			}
		}
		else
		{
			if (!gpsLogIn.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				gpsLogIn.SetActive(true);
			}
			if (gpsLogOut.activeSelf)
			{
				ScriptLocalize.info.CorrectImagePositions();
				gpsLogOut.SetActive(false);
			}
		}
		// Called on every frame while the component is enabled, after the buttons have been
		// swapped.
		InitPlugins.instance.CheckGoogleplayLoggIn();
	}
	/// <summary>
	/// Returns the screen to its main page with the language popup closed, shows the version code,
	/// and records in Global.invokedFromState which menu opened settings. City selection and pause
	/// get fixed names; any other state stores its enum name.
	/// </summary>
	public void OnEnable()
	{
		languageSelectPopup.SetActive(false);
		settingScreen.SetActive(true);
		bundleVersionCodeText.text = ServerDataHandler.instance.applicationCurrentVersionCode.ToString();
		if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
		{
			Global.invokedFromState = "CitySelectionScreen";
		}
		else if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState)
		{
			Global.invokedFromState = "PauseMenuScreen";
		}
		else
		{
			Global.invokedFromState = MenuSystem.instance.CurrentStateID.ToString();
		}
		AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.settings_screen_shown);
		ScriptLocalize.info.OnLocalize();
		// Rebuilds languageSelected from the stored language name by upper-casing it, so "German"
		// becomes "GERMAN" and then Languages.GERMAN. Enum.Parse throws if the stored name has no
		// matching member.
		SettingScript.languageSelected=(Languages)Enum.Parse(typeof(Languages), Global.oldLanguageSelected.ToUpper());
	}

	/// <summary>
	/// buttonIndex picks the action: 0 opens the reset confirmation, 1 toggles music, 2 toggles
	/// sound effects and 3 closes the screen. Any other value plays only the tap sound.
	/// </summary>
	public void OnClickSettingEvents(int buttonIndex)
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		switch (buttonIndex)
		{
		case 0:
			resetConfirmScreen.SetActive(true);
			break;
		case 1:
			// Music is muted rather than stopped, so the AudioSource keeps playing silently and
			// resumes from the same point when unmuted.
			if (Global.isBGMusicOn)
			{
				Global.isBGMusicOn = false;
				SoundManager.instance.bgMusicSource.mute = true;
				bgMusicOn.SetActive(false);
				bgMusicOff.SetActive(true);
			}
			else
			{
				Global.isBGMusicOn = true;
				SoundManager.instance.bgMusicSource.mute = false;
				bgMusicOn.SetActive(true);
				bgMusicOff.SetActive(false);
			}
			break;
		case 2:
			if (Global.isSfxOn)
			{
				Global.isSfxOn = false;
				SoundManager.instance.sfxSource.mute = true;
				SoundManager.instance.MuteAllSFXFromList(true);
				sfxOn.SetActive(false);
				sfxOff.SetActive(true);
			}
			else
			{
				Global.isSfxOn = true;
				SoundManager.instance.sfxSource.mute = false;
				// Turning sound effects back on leaves the listed effects muted while the pause
				// menu is the current state, so paused gameplay sounds stay silent.
				if (MenuSystem.instance.CurrentStateID != StateID.PauseMenuState)
				{
					SoundManager.instance.MuteAllSFXFromList(false);
				}
				sfxOn.SetActive(true);
				sfxOff.SetActive(false);
			}
			break;
		case 3:
			// Closing hides the reset popup if it is open, hides the screen and rebinds its
			// Animator so the next opening animation starts from the default pose. During gameplay
			// it brings the pause menu back, and it disables this component, which stops Update.
			if (resetConfirmScreen.activeSelf)
			{
				resetConfirmScreen.SetActive(false);
			}
			settingScreen.SetActive(false);
			settingScreen.GetComponent<Animator>().Rebind();
			if (Global.isGamePlayState)
			{
				MenuSystem.instance.GetComponent<PauseMenuState>().pauseMenu.SetActive(true);
			}
			base.enabled = false;
			break;
		}
	}

	public void SocialButtonClick(int index)
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		// The coroutine does the actual work, so the caller returns at once while the tap sound
		// plays.
		StartCoroutine(SocialEvents(index));
	}
	/// <summary>
	/// buttonIndex 0 signs in or out of Google Play, 1 logs in or out of Facebook and 2 opens a
	/// support mail. The WaitUntil holds everything back until the tap sound on the SFX source has
	/// finished.
	/// </summary>
	private IEnumerator SocialEvents(int buttonIndex)
	{
		yield return (new WaitUntil((() => !SoundManager.instance.sfxSource.isPlaying)));
		Debug.Log("out side  switch");
		// Overwrites the value OnEnable stored, so anything started below sees the settings screen
		// as its source.
		Global.invokedFromState = "SettingsScreen";
		switch (buttonIndex)
		{
		case 0:
			{
				{
					Debug.Log("out side ");
				}
				if (!Social.localUser.authenticated)
				{
					Debug.Log("in side  auth");

					// With no connection only the no-internet popup is shown, and no login is
					// attempted.
					if (!MenuSystem.CheckInternetConnection())
					{
						Debug.Log("in side  internet");
						MainMenuState.instance.ShowNoInternetPopup();
					}
					else
					{
						Debug.Log("in side  login");
						GooglePlayServices.instance.LogIn();
						ScriptLocalize.info.CorrectImagePositions();
					}
				}
				else
				{
					Debug.Log("in side  logout");
					GooglePlayServices.instance.SignOut();
				}
				break;
			}
		case 1:
			{
				{
					// The Facebook login call comes first, then the background music is picked by
					// connectivity: offline the main menu track plays, online it is stopped.
					if (!FB.IsLoggedIn)
					{
						Global.sourceType = "SettingFBLogin";
						FacebookManager.instance.CallFBLogin(0);
						ScriptLocalize.info.CorrectImagePositions();
						if (!MenuSystem.CheckInternetConnection())
						{
							SoundManager.instance.PlayBGSound(SoundState.BG_MUSIC_MAIN);
						}
						else
						{
							SoundManager.instance.StopBGSound();
						}
					}
					else
					{
						FacebookManager.instance.Logout();

					}
					break;
				}
			}
		case 2:
			{
				// MailText is a template with placeholder tokens such as ReplaceTime and
				// ReplaceGameVersion, which are replaced one by one below.
				TextAsset textAsset = Resources.Load("MailText") as TextAsset;
				if (textAsset == null)
				{
					textAsset = (Resources.Load("MailText") as TextAsset);
				}
				string text = textAsset.text;
				// Keeps only the digits of the device identifier and splits them into 8-digit
				// chunks with a '|' after each full chunk. Each insert shifts later positions by
				// one, hence chunkLength * (i + 1) + i. Example: 20 digits give chunkCount = 2,
				// with separators at 8 and 17, so the chunks are 8, 8 and 4 digits long.
				string deviceDigits = new string(SystemInfo.deviceUniqueIdentifier.ToCharArray().Where(char.IsDigit).ToArray());
				int chunkLength = 8;
				int chunkCount = deviceDigits.Length / chunkLength;
				for (int i = 0; i < chunkCount; i++)
				{
					int separatorIndex = chunkLength * (i + 1) + i;
					if (separatorIndex < deviceDigits.Length)
					{
						deviceDigits = deviceDigits.Insert(separatorIndex, "|");
					}
				}
				// The split yields one more piece than the number of separators. For 16 digits
				// only the separator at 8 is inserted, because 17 is not below the new length of
				// 17, so there are two chunks. Only the first four chunks are stored.
				string[] chunks = deviceDigits.Split('|');
				for (int j = 0; j < chunks.Length; j++)
				{
					// Parsing as a double drops leading zeros, so a chunk "00012345" is stored as
					// 12345 and comes back as "12345" when the udid string is rebuilt.
					double chunkValue = double.Parse(chunks[j]);
					switch (j)
					{
					case 0:
						Global.udidForAmazonaPart1 = chunkValue;
						break;
					case 1:
						Global.udidForAmazonaPart2 = chunkValue;
						break;
					case 2:
						Global.udidForAmazonaPart3 = chunkValue;
						break;
					case 3:
						Global.udidForAmazonaPart4 = chunkValue;
						break;
					}
				}
				// The identifier put in the mail is rebuilt from the four stored Global parts, not
				// from deviceDigits. Parts not set by this run keep whatever value Global already held.
				string udid = Global.udidForAmazonaPart1.ToString() + Global.udidForAmazonaPart2.ToString() + Global.udidForAmazonaPart3.ToString() + Global.udidForAmazonaPart4.ToString();
				// DateTime.ToString() formats the time with the device's current culture.
				text = text.Replace("ReplaceTime", DateTime.Now.ToString());
				text = text.Replace("ReplaceGameVersion", ServerDataHandler.instance.buildVersionNumber.ToString());
				// ReplacePlatform and ReplaceOSVersion both receive SystemInfo.operatingSystem.
				text = text.Replace("ReplacePlatform", string.Empty + SystemInfo.operatingSystem);
				text = text.Replace("ReplaceDevice", string.Empty + SystemInfo.deviceModel);
				text = text.Replace("ReplaceUIID", string.Empty + udid);
				// Concatenating with string.Empty turns a null value into an empty string instead
				// of throwing in Replace.
				text = text.Replace("ReplaceFBID", string.Empty + FacebookManager.userId);
				text = text.Replace("ReplaceGoogleID", string.Empty + Social.localUser.id);
				text = text.Replace("ReplaceFCMRegisterationID", string.Empty + FirebaseAnalyticsEvents.FirebaseToken);
				text = text.Replace("ReplaceOSVersion", string.Empty + SystemInfo.operatingSystem);
				Debug.Log("clintID :" + udid);
				// Session data is saved before CalculateOptimalTime runs. That call gets a point
				// one day ahead, and its result is used as a number of seconds from now.
				SessionHandler.instance.SaveSessionData();
				double optimalDelaySeconds = (double)SessionHandler.instance.CalculateOptimalTime(DateTime.Now.AddDays(1.0));
				DateTime now = DateTime.Now;
				DateTime optimalTime = now.AddSeconds(optimalDelaySeconds);
				TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
				double totalSeconds = utcOffset.TotalSeconds;
				// timeSpan is optimalTime minus a later DateTime.Now, so secondsUntilOptimal is
				// optimalDelaySeconds less the few ticks that passed in between. The printed time
				// is therefore about now plus optimalDelaySeconds seconds.
				TimeSpan timeSpan = optimalTime - DateTime.Now;
				double secondsUntilOptimal = timeSpan.TotalSeconds;
				text = text.Replace("ReplaceOptimalTime", string.Empty + Convert.ToString(DateTime.Now.AddSeconds(secondsUntilOptimal)));
				// Recipient, subject and body are URL-escaped for the mailto link. EscapeURL
				// writes spaces as '+', which mail clients would show as is, so '+' becomes %20. A
				// literal plus in the text is already %2B, so only spaces are affected.
				string escapedString = WWW.EscapeURL(sendMailTo);
				Application.OpenURL("mailto:" + escapedString + "?subject=" + WWW.EscapeURL(mailSubject).Replace("+", "%20") + "&body=" + WWW.EscapeURL(text).Replace("+", "%20"));
				break;
			}
		}
		// Runs after every case, including an index that matches none.
		if (settingScreen.activeSelf)
		{
			ScriptLocalize.info.CorrectImagePositions();
		}
	}

	/// <summary>
	/// Invoked by name one second after the reset is confirmed. It clears PlayerPrefs and a long
	/// list of static counters, flags, upgrade levels, missions and city unlocks, and saves the
	/// zeroed upgrade data. It then puts back the values kept across the wipe (sign-in and
	/// language-once flags, permissions, tutorial flags, segment data) and reloads the MainMenu
	/// scene last.
	/// </summary>
	public void OnClickReset()
	{
		// True only when storage and accounts permissions are each either granted or set to never
		// ask; the flag is checked again near the end to mark both as granted after the wipe.
		if ((NukePermissionGranter.isGrantedWriteExternalStoragePermission || NukePermissionGranter.isNeverAskWriteExternalStoragePermission) && (NukePermissionGranter.isGrantedGetAccountsPermission || NukePermissionGranter.isNeverAskGetAccountsPermission))
		{
			ServerDataHandler.isPermissionGranted = true;
		}
		// Copied before PlayerPrefs.DeleteAll so these two flags can be written back after it.
		bool isGoogleplayLoggedinOnce = Global.isGoogleplayLoggedinOnce;
		bool setlanguageOnce = Global.setlanguageOnce;
		MenuSystem.gameTimer = 0f;
		PlayerPrefs.DeleteAll();
		// The stored language choice is gone after DeleteAll, so the language is worked out again
		// from the device.
		ResettingLanguage();
		Global.setlanguageOnce = setlanguageOnce;
		Global.isGoogleplayLoggedinOnce = isGoogleplayLoggedinOnce;
		Global.allLevelComplete = false;
		// In-memory achievements are zeroed first, then LoadCustomAchievements runs against the
		// emptied PlayerPrefs.
		for (int i = 0; i < CustomAchievementsManager.noOfAchievements; i++)
		{
			CustomAchievementsManager.customAchievements[i].isUnlocked = false;
			CustomAchievementsManager.customAchievements[i].isClaimed = false;
			CustomAchievementsManager.customAchievements[i].currentProgress = 0;
		}
		CustomAchievementsManager.instance.LoadCustomAchievements();
		NotificationManager.firedChallengeNotification1 = false;
		NotificationManager.firedChallengeNotification2 = false;
		// Cloud saves are deleted only when online, while isResetDone is set either way.
		if (MenuSystem.CheckInternetConnection())
		{
			GoogleCloudSave.instance.DeleteAllCloudGames();
			GooglePlayServices.isLoadCalled = true;
		}
		GooglePlayServices.isResetDone = true;
		Global.isGamePlayState = false;
		SessionHandler.isServerTimeFetched = false;
		FacebookManager.instance.Logout();
		// Set to the literal text "null", not a null reference.
		FacebookManager.userId = "null";
		FacebookManager.initialFriendsCount = 0;
		PlayerExperience.PX = 0;
		// The player restarts at level 1 with no XP and the initial XP target.
		PlayerExperience.PL = 1;
		PlayerExperience.lastTarget = UpgradeManager.playerXP.initialTarget;
		Global.noOfPastaServedInALevel = 0;
		Global.totalNoOfRedPastaServed = 0;
		Global.noOfCheeseCakeServedInALevel = 0;
		Global.noOfCustomerWhoPayedTipInALevel = 0;
		Global.isCustomerLost = false;
		Global.noOfCoffeeServedIn3Seconds = 0;
		Global.noOfCoffeeServedIn5Seconds = 0;
		Global.noOfCustomersLostInALevel = 0;
		Global.totalTipRecievedInALevel = 0;
		Global.totalNumberOfRedPastaSauceBurnt = 0;
		Global.discardDishesIntoDustbinInALevel = 0;
		Global.noOfLevelCompletedInADay = 0;
		Global.isDishBurned = false;
		UpgradeManager.extraTipAmount = 0;
		Global.noOfHappyCustomer = 0;
		Global.isEarningDifferenceFromTargetIs200 = false;
		Global.isEarnedFromStoreFreeSection = false;
		Global.noOfLevelsClearedWithoutLosingCustomerConsecutively = 0;
		Global.noOfCustomerServedWearingGlasses = 0;
		Global.noOfLevelsClearedWithoutLosingCustomerConsecutivelyBBQ = 0;
		Global.totalNoOfCoffeeServed = 0;
		Global.totalNoCustomersLost = 0;
		Global.totalNoOfDishesBurned = 0;
		Global.totalCoinsEarnedThroughoutTheGame = 0;
		Global.totalTipsEarned = 0;
		Global.noOfDaysPlayerPlayed = 0;
		Global.totalCoinsSpent = 0;
		Global.totalGemsSpent = 0;
		Global.totalNoOfTimesLevelFailed = 0;
		Global.totalCoinsCollectedFromDailyReward = 0;
		Global.totalGemsCollectedFromDailReward = 0;
		Global.totalNoOfDrinksServed = 0;
		Global.totalNoOfChickenWingsServed = 0;
		Global.totalNoOfCustomersServed = 0;
		Global.noOfLevelClearedWithoutBurningDishInARow = 0;
		Global.totalCoinsCollectedByCompletingTask = 0;
		Global.noOfAnyLevelClearedWithoutLosingCustomer = 0;
		Global.isdifferentPizzaOnTableTop = false;
		Global.noOfLemonIcedTeaServedIn7Seconds = 0;
		Global.upgradeCostForMission = 0;
		Global.isPastasInAllPlates = false;
		Global.isMainDishMadeInKitchen = false;
		Global.isDishDumpInDustbinWhileEarningZero = false;
		Global.noOfPizzaServedIn5Seconds = 0;
		Global.noOfPizzaServedIn10Seconds = 0;
		Global.noOfChickenWingsServedIn8Seconds = 0;
		Global.TotalNoOfPeachIcedTeaServed = 0;
		Global.noOfChocolateTruffleServedInALevel = 0;
		Global.noOfChocolateTruffleOrderedInALevel = 0;
		Global.totalNoOfChocolateTruffleServed = 0;
		Global.noOfQuesadillaServedIn4Seconds = 0;
		Global.noOfSmoothiesServedIn7Seconds = 0;
		Global.noOfQuesadillaServedIn10Seconds = 0;
		Global.noOfChimichangaServedIn6Seconds = 0;
		Global.isCollectMoneyOf4PeopleFromLeftToRight = false;
		Global.isDontLeaveAnyDishOrIngredienBehindAtEndOfLevel = false;
		Global.isDontLeaveAnyDishOrIngredienBehindAtEndOfLevelInCity4 = false;
		Global.isFillTheTabletopWithDifferentDishes = false;
		Global.isFillTheTabletopWithDifferentAsianDishes = false;
		Global.isCollectTipFromEveryCustomer = false;
		Global.isCollectTipFromEveryCustomerInMexican = false;
		Global.leaveBurntMealMoreThanAMinute = false;
		Global.noOfCustomersGaveTipInALevel = 0;
		Global.isCustomerWentSad = false;
		Global.noOfKidServedInALevel = 0;
		Global.isEveryBakeryAppUpgrdToLv1 = false;
		Global.noOfCakeServedIn5Seconds = 0;
		Global.noOfHotCholteServedIn5sec = 0;
		Global.TotalNoOfCoinsCollectedFromRTtoLT = 0;
		Global.TotalNoOfCakesServedIn8Sec = 0;
		Global.isdifferentCakeOnTableTop = false;
		Global.isdifferentCakeOnTableTop = false;
		Global.NoOfSandwichWithCheesServedInSandwichStreet = 0;
		Global.TotalNoOfSandWichServedIn3Sec = 0;
		Global.totalNoOfDrinksServed = 0;
		Global.noOfKidServedInALevel = 0;
		Global.TotalNoOfSandWichServedIn3Sec = 0;
		Global.isGrillEmptyFor5Sec = false;
		Global.is4CoinsPickedInASec = false;
		Global.isSandwichMadewithAllIngredients = false;
		// Cookies restart at 8, while the other counters restart at 0.
		Global.CookiesCount = 8;
		Global.noOfCookiesServed = 0;
		Global.NoOfMainDishesServedInSandwichStreet = 0;
		Global.NoOfSandwichWithCheesServedInSandwichStreet = 0;
		Global.noOfKidServedInSandwichStreetALevel = 0;
		Global.totalNoOfDrinksServedInSandwichStreet = 0;
		Global.isCustomerWentSad = false;
		Global.waffleKeepOnTableTimeInSec = 0;
		Global.noOfKidServedInALevel = 0;
		Global.totalNoOfWaffleServed = 0;
		Global.totalNoOfCakeBaked = 0;
		Global.RepetALevelRightAfterPlayingIt = 0;
		Global.noOfCakeServedWithCherry = 0;
		Global.noOfGreenTeaServedIn8Seconds = 0;
		Global.noOfTofuServedIn7Seconds = 0;
		Global.noOfPuddingServedIn2Seconds = 0;
		Global.customersComingOrederInAsianStreat = 0;
		Global.isCollectTipFromEveryCustomerInAsian = false;
		// Starts at index 1, so city 0 stays unlocked and every later city is locked again.
		for (int i = 1; i < Global.citiesUnlocked.Length; i++)
		{
			Global.citiesUnlocked[i] = false;
		}
		Global.isCollectTipFromEveryCustomerInBBQ = false;
		Global.noOfLevelsClearedWithoutLosingCustomerConsecutivelyBBQ = 0;
		Global.NoOfBBQPorkChopServed = 0;
		Global.noOfBBQCornDogsServe3In6Seconds = 0;
		Global.noOfBBQPork_N_ZucchiniServedIn10Seconds = 0;
		Global.noOfBBQRootBeersServe3In6Seconds = 0;
		Global.noOfBBQMac_N_CheeseServe3In6Seconds = 0;
		Global.levelAllStars.Clear();
		Global.ResetFlurryData();
		Global.isSfxOn = true;
		Global.isBGMusicOn = true;
		PitchSystem.canShowStarterPack = false;
		PitchSystem.CanShowCityUnlockedPitch = false;
		PitchSystem.IsStarterPackTimerEnded = false;
		PitchSystem.IsStarterPackTimerStarted = false;
		PitchSystem.IsStarterPackShown = false;
		PauseMenuState.isGamePause = false;
		CitySelectionState.isChallengeTimerEnd = false;
		CitySelectionState.isChallengeOverPopUpShown = false;
		// The menu state is switched to the main menu and the music stopped before the scene
		// reload at the end.
		MenuSystem.instance.changeState(StateID.MainMenuState, false);
		SoundManager.instance.StopBGSound();
		for (int i = 0; i < UpgradeManager.ingredientUpgradeLevel.Length; i++)
		{
			UpgradeManager.ingredientUpgradeLevel[i] = 0;
		}
		for (int i = 0; i < UpgradeManager.applianceUpgradeLevel.Length; i++)
		{
			UpgradeManager.applianceUpgradeLevel[i] = 0;
		}
		for (int i = 0; i < UpgradeManager.productUpgradeLevel.Length; i++)
		{
			UpgradeManager.productUpgradeLevel[i] = 0;
		}
		// Runs over every city but the last and stops once city passes totalCitiesImplemented. Each
		// city has 10 appliance, ingredient and product slots in the 2D arrays.
		for (int city = 0; city < Global.totalNumberOfCities - 1; city++)
		{
			// Cities up to and including totalCitiesImplemented are cleared. With
			// totalNumberOfCities 6 and totalCitiesImplemented 3, cities 0 to 3 are zeroed and the
			// loop breaks at 4.
			if (city > Global.totalCitiesImplemented)
			{
				break;
			}
			for (int i = 0; i < 10; i++)
			{
				UpgradeManager.newCitiesApplianceUpgradeLevel[city, i] = 0;
			}
			for (int i = 0; i < 10; i++)
			{
				UpgradeManager.newCitiesIngredientUpgradeLevel[city, i] = 0;
			}
			for (int i = 0; i < 10; i++)
			{
				UpgradeManager.newCitiesProductUpgradeLevel[city, i] = 0;
			}
			for (int i = 0; i < UpgradeManager.applianceUpgradePerCity[city].applianceUpgrade.Length; i++)
			{
				UpgradeManager.applianceUpgradePerCity[city].applianceUpgrade[i].upgradeLevel = 0;
			}
			for (int i = 0; i < UpgradeManager.productUpgradePerCity[city].productUpgrade.Length; i++)
			{
				UpgradeManager.productUpgradePerCity[city].productUpgrade[i].upgradeLevel = 0;
			}
			for (int i = 0; i < UpgradeManager.ingredientUpgardePerCity[city].ingredientUpgrade.Length; i++)
			{
				UpgradeManager.ingredientUpgardePerCity[city].ingredientUpgrade[i].upgradeLevel = 0;
			}
			// Besides the level, each entry's timer fields are cleared, so no upgrade that was in
			// progress survives the reset.
			for (int i = 0; i < UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade.Length; i++)
			{
				UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade[i].upgradeLevel = 0;
				UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade[i].timeProgress = 0f;
				UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade[i].isUpgradeStarted = false;
				UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade[i].startDate = string.Empty;
				UpgradeManager.exteriorUpgradePerCity[city].interiorUpgrade[i].timeRemaining = string.Empty;
			}
		}
		// The six mission sets are cleared the same way: locked, unclaimed and with no progress.
		for (int i = 0; i < MissionSystemManager.missionSet1.Length; i++)
		{
			MissionSystemManager.missionSet1[i].isUnlocked = false;
			MissionSystemManager.missionSet1[i].isClaimed = false;
			MissionSystemManager.missionSet1[i].currentProgress = 0;
		}
		for (int i = 0; i < MissionSystemManager.missionSet2.Length; i++)
		{
			MissionSystemManager.missionSet2[i].isUnlocked = false;
			MissionSystemManager.missionSet2[i].isClaimed = false;
			MissionSystemManager.missionSet2[i].currentProgress = 0;
		}
		for (int i = 0; i < MissionSystemManager.missionSet3.Length; i++)
		{
			MissionSystemManager.missionSet3[i].isUnlocked = false;
			MissionSystemManager.missionSet3[i].isClaimed = false;
			MissionSystemManager.missionSet3[i].currentProgress = 0;
		}
		for (int i = 0; i < MissionSystemManager.missionSet4.Length; i++)
		{
			MissionSystemManager.missionSet4[i].isUnlocked = false;
			MissionSystemManager.missionSet4[i].isClaimed = false;
			MissionSystemManager.missionSet4[i].currentProgress = 0;
		}
		for (int i = 0; i < MissionSystemManager.missionSet5.Length; i++)
		{
			MissionSystemManager.missionSet5[i].isUnlocked = false;
			MissionSystemManager.missionSet5[i].isClaimed = false;
			MissionSystemManager.missionSet5[i].currentProgress = 0;
		}
		for (int i = 0; i < MissionSystemManager.missionSet6.Length; i++)
		{
			MissionSystemManager.missionSet6[i].isUnlocked = false;
			MissionSystemManager.missionSet6[i].isClaimed = false;
			MissionSystemManager.missionSet6[i].currentProgress = 0;
		}
		// Every city's latest unlocked level goes back to level 1.
		for (int i = 0; i < Global.latestLevelUnlocked.Length; i++)
		{
			Global.latestLevelUnlocked[i] = 1;
		}
		// Saved after DeleteAll, so the stored upgrade data is the zeroed state and not the old
		// one.
		UpgradeManager.SaveUpgradeLevel();
		UpgradeManager.SaveObject();
		resetConfirmScreen.SetActive(false);
		settingScreen.SetActive(false);
		Global.LoadCurrentLevelOfCities();
		PauseMenuState.isGamePause = false;
		// Put back after DeleteAll using the flag computed at the start of the method.
		if (ServerDataHandler.isPermissionGranted)
		{
			NukePermissionGranter.isGrantedWriteExternalStoragePermission = true;
			NukePermissionGranter.isGrantedGetAccountsPermission = true;
		}
		// The tutorial flags take the values held in ftue_temp_container at indexes 0 to 3, not
		// default values.
		Global.IsFirstLaunch = Global.ftue_temp_container[0];
		Global.IsFTUE028_WhiteSaucePastaFTUEDone = Global.ftue_temp_container[1];
		Global.IsFTUE029_L2_FTUETapOnPizzaBase_Done = Global.ftue_temp_container[2];
		Global.IsFTUE055_L2_FTUEPizzaServeToCustomer3_Done = Global.ftue_temp_container[3];
		// Daily rewards count from the moment of the reset.
		DailyRewardSystem.firstLaunchDate = DateTime.Now;
		// Copied element by element over the length of seg_container, so seg_temp_container must
		// be at least that long.
		for (int i = 0; i < Global.seg_container.Length; i++)
		{
			Global.seg_container[i] = Global.seg_temp_container[i];
		}
		print("here");
		SceneManager.LoadScene("MainMenu");
	}

	/// <summary>
	/// buttonIndex 0 confirms the reset and 1 cancels it. Confirming hides gameplay if the game is
	/// paused, starts the cloud transition and leaves only the reset-screen load flag set.
	/// </summary>
	public void OnClickResetConfirmEvent(int buttonIndex)
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		switch (buttonIndex)
		{
		case 0:
			SettingScript.isReset = true;
			if (PauseMenuState.isGamePause)
			{
				MenuSystem.instance.GetComponent<InGameState>().inGameHUD.SetActive(false);
				MenuSystem.instance.GetComponent<InGameState>().gamePlay.SetActive(false);
			}
			CitySelectionState.instance.menuHUD.SetActive(false);
			MenuSystem.instance.cloudObject.SetActive(true);
			MenuSystem.instance.CloudStateTransition(0);
			Global.loadLevelResetScreen = true;
			Global.loadExteriorUpgradeScreen = false;
			Global.loadLevelSelectionScreen = false;
			Global.loadCitySelectionState = false;
			Global.loadInteriorUpgradeScreen = false;
			// Invoke runs on scaled time, so timeScale must be 1 for the one-second delay to pass
			// while the game is paused.
			Time.timeScale = 1f;
			// Called by its method name as a string, so renaming OnClickReset would stop the reset
			// from running without any compile error.
			Invoke("OnClickReset", 1f);
			break;
		case 1:
			resetConfirmScreen.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Opens the language popup and hides the close button until a choice is made or the popup is
	/// closed. The switch writes back the same enum value it read and stores the matching name in
	/// Global.oldLanguageSelected. Only case 0 also sets Localization.language. An index outside 0
	/// to 10 stores "English" and leaves languageSelected as it was.
	/// </summary>
	public void OnClickLocalizationOption()
	{

		languageSelectPopup.SetActive(true);
		settingCloseButton.SetActive(false);
		string text = "English";
		int languageIndex = (int)SettingScript.languageSelected;
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		switch (languageIndex)
		{
		case 0:
			Localization.language = "English";
			text = "English";
			SettingScript.languageSelected = Languages.ENGLISH;
			break;
		case 1:
			text = "Chinese";
			SettingScript.languageSelected = Languages.CHINESE;
			break;
		case 2:
			text = "German";
			SettingScript.languageSelected = Languages.GERMAN;
			break;
		case 3:
			text = "Spanish";
			SettingScript.languageSelected = Languages.SPANISH;
			break;
		case 4:
			text = "French";
			SettingScript.languageSelected = Languages.FRENCH;
			break;
		case 5:
			text = "Indonesian";
			SettingScript.languageSelected = Languages.INDONESIAN;
			break;
		case 6:
			text = "Italian";
			SettingScript.languageSelected = Languages.ITALIAN;
			break;
		case 7:
			text = "Japanese";
			SettingScript.languageSelected = Languages.JAPANESE;
			break;
		case 8:
			text = "Korean";
			SettingScript.languageSelected = Languages.KOREAN;
			break;
		case 9:
			text = "Portuguese";
			SettingScript.languageSelected = Languages.PORTUGUESE;
			break;
		case 10:
			text = "Russian";
			SettingScript.languageSelected = Languages.RUSSIAN;
			break;
		}
		Global.oldLanguageSelected = text;
		ScriptLocalize.info.OnLocalize();
		ScriptLocalize.info.EnableCurrentLanguageTabPosition((int)SettingScript.languageSelected);
		ScriptLocalize.info.EnableCurrentLanguageTab((int)SettingScript.languageSelected);
		if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
		{
			CitySelectionState.instance.LocalLizeForSaletext();
			CitySelectionState.instance.LocalizeChallangeText(-1);
		}
		// Scheduled notifications are cancelled when the popup opens; new ones are set only in
		// OnClickLanguageSelect.
		notificationManager.CancelAllNotification();
	}

	/// <summary>
	/// localizationValue uses the same 0 to 10 order as totalLanguages. Each case sets
	/// Localization.language, languageSelected and Global.userSelectedLanguage. A value outside the
	/// range changes only oldLanguageSelected, to "English".
	/// </summary>
	public void OnClickLanguageSelect(int localizationValue)
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		settingCloseButton.SetActive(true);
		notificationManager.CancelAllNotification();
		string text = "English";
		switch (localizationValue)
		{
		case 0:
			Localization.language = "English";
			text = "English";
			SettingScript.languageSelected = Languages.ENGLISH;
			Global.userSelectedLanguage = text;
			break;
		case 1:
			Localization.language = "Chinese";
			text = "Chinese";
			SettingScript.languageSelected = Languages.CHINESE;
			Global.userSelectedLanguage = text;
			break;
		case 2:
			text = "German";
			Localization.language = "German";
			SettingScript.languageSelected = Languages.GERMAN;
			Global.userSelectedLanguage = text;
			break;
		case 3:
			text = "Spanish";
			Localization.language = "Spanish";
			SettingScript.languageSelected = Languages.SPANISH;
			Global.userSelectedLanguage = text;
			break;
		case 4:
			Localization.language = "French";
			SettingScript.languageSelected = Languages.FRENCH;
			text = "French";
			Global.userSelectedLanguage = text;
			break;
		case 5:
			Localization.language = "Indonesian";
			SettingScript.languageSelected = Languages.INDONESIAN;
			text = "Indonesian";
			Global.userSelectedLanguage = text;
			break;
		case 6:
			Localization.language = "Italian";
			SettingScript.languageSelected = Languages.ITALIAN;
			text = "Italian";
			Global.userSelectedLanguage = text;
			break;
		case 7:
			Localization.language = "Japanese";
			SettingScript.languageSelected = Languages.JAPANESE;
			text = "Japanese";
			Global.userSelectedLanguage = text;
			break;
		case 8:
			Localization.language = "Korean";
			SettingScript.languageSelected = Languages.KOREAN;
			text = "Korean";
			Global.userSelectedLanguage = text;
			break;
		case 9:
			Localization.language = "Portuguese";
			SettingScript.languageSelected = Languages.PORTUGUESE;
			text = "Portuguese";
			Global.userSelectedLanguage = text;
			break;
		case 10:
			Localization.language = "Russian";
			SettingScript.languageSelected = Languages.RUSSIAN;
			text = "Russian";
			Global.userSelectedLanguage = text;
			break;
		}
		languageSelectPopup.SetActive(false);
		Global.oldLanguageSelected = text;
		MainMenuState.instance.nextRewardText.CheckLocalization();
		ScriptLocalize.info.OnLocalize();
		// The tab is chosen from the raw button index rather than from languageSelected; the two
		// match for values 0 to 10.
		ScriptLocalize.info.EnableCurrentLanguageTab(localizationValue);
		// On city selection, city names, sale text and challenge text are rebuilt, and CheckCities
		// runs after the language change.
		if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
		{
			CitySelectionState.instance.ReLocalizeCityNames();
			CitySelectionState.instance.LocalLizeForSaletext();
			CitySelectionState.instance.LocalizeChallangeText(-1);
			CitySelectionState.instance.CheckCities();
		}
		if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState)
		{
			OnBoarding.instance.LocalizeAgainOnboarding();
		}
		// Notifications are cancelled and then scheduled again, so the pending ones use the new
		// language.
		notificationManager.CancelAllNotification();
		notificationManager.SetNotifications();
		// Both PitchSystem.instance and its text are checked for null before the text is set.
		if (PitchSystem.instance != null && PitchSystem.instance.bestoffertext != null)
		{
			PitchSystem.instance.bestoffertext.text = Localization.Get("bestValue");
		}
		Debug.Log("Set Notification On language change");
	}

	/// <summary>
	/// Closes one layer per back press, in this order: the notification popup, then the language
	/// popup, then the reset confirmation, and otherwise the whole screen through
	/// OnClickSettingEvents(3).
	/// </summary>
	public void OnSettingsBack()
	{
		if (MainMenuState.instance.notificationPopUp.activeSelf)
		{
			MainMenuState.instance.DisableNotificationPopUp();
			return;
		}
		else if (languageSelectPopup.activeSelf)
		{
			OnCloseLanguageSelectionPopUp();
			return;
		}
		if (this.resetConfirmScreen.activeInHierarchy)
		{
			SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
			this.resetConfirmScreen.SetActive(false);
		}
		else if (this.languageSelectPopup.activeSelf)
		{
			OnCloseLanguageSelectionPopUp();
		}
		else
		{
			this.OnClickSettingEvents(3);
		}
	}

	/// <summary>
	/// Picks the language from the device: an exact match with totalLanguages is used as it is,
	/// both Chinese variants map to "Chinese", and anything else falls back to "English". For
	/// example, SystemLanguage.Dutch gives English.
	/// </summary>
	public void ResettingLanguage()
	{
		string text = Application.systemLanguage.ToString();
		if (totalLanguages.Contains(text))
		{
			Global.oldLanguageSelected = text;
			Localization.language = text;
		}
		else if (text == "ChineseTraditional" || text == "ChineseSimplified")
		{
			Global.oldLanguageSelected = "Chinese";
			Localization.language = "Chinese";
		}
		else
		{
			Global.oldLanguageSelected = "English";
			Localization.language = "English";
		}
		switch (Global.oldLanguageSelected)
		{
		case "English":
			SettingScript.languageSelected = Languages.ENGLISH;
			break;
		case "Chinese":
			SettingScript.languageSelected = Languages.CHINESE;
			break;
		case "German":
			SettingScript.languageSelected = Languages.GERMAN;
			break;
		case "Spanish":
			SettingScript.languageSelected = Languages.SPANISH;
			break;
		case "French":
			SettingScript.languageSelected = Languages.FRENCH;
			break;
		case "Indonesian":
			SettingScript.languageSelected = Languages.INDONESIAN;
			break;
		case "Italian":
			SettingScript.languageSelected = Languages.ITALIAN;
			break;
		case "Japanese":
			SettingScript.languageSelected = Languages.JAPANESE;
			break;
		case "Korean":
			SettingScript.languageSelected = Languages.KOREAN;
			break;
		case "Portuguese":
			SettingScript.languageSelected = Languages.PORTUGUESE;
			break;
		case "Russian":
			SettingScript.languageSelected = Languages.RUSSIAN;
			break;
		}
		// Stores the raw device name, such as "ChineseSimplified", not the name that was mapped.
		Global.SystemOldlanguage = text;
	}

	/// <summary>
	/// Closes the popup and brings back the close button that OnClickLocalizationOption hid,
	/// without changing the language.
	/// </summary>
	public void OnCloseLanguageSelectionPopUp()
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		languageSelectPopup.SetActive(false);
		settingCloseButton.SetActive(true);
	}
}
