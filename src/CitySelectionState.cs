/*
 * Drives the city-selection menu. It draws each city's lock state, stars and level counts, opens a
 * per-city stat screen with upgrade progress and a 24-hour daily bonus, and lets the player buy
 * locked cities. It also runs a timed challenge event: GetCityIDForEnableChallenge picks a random
 * eligible city, CalculateChallengeEnableDate schedules its start on a Thursday,
 * CheckChallengeTrigger and settingChallengeUI unlock it inside a four-day window,
 * StartChallangeTimer counts it down, and ChallengeTimerEnd retires it. Most state sits in static
 * fields of Global that Awake and LoadGame load before the checks read them, and that are saved
 * after changes. The menu system calls OnEnter and OnExit; Update polls Escape and routes it
 * through OnBack, and assigning cityStateID starts the move to level selection. Countdowns run as
 * coroutines that tick until their flags clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;


/// <summary>
/// Awake sets stateID to CitySelectionState and disables the component, so Update only runs between
/// OnEnter and OnExit. Many fields below are indexed by city id 0 to 11 and must stay parallel to
/// the twelve-entry arrays declared here.
/// </summary>
public class CitySelectionState : MenuState
{
    /// <summary>
    /// Backing field for instance. Awake keeps the first component that wakes, and the getter
    /// searches the scene while it is still null.
    /// </summary>
    private static CitySelectionState _instance;
    /// <summary>
    /// LocalizeChallangeText writes to indices 0 and 1 after checking only index 0, so this array
    /// needs at least two entries.
    /// </summary>
    public UnityEngine.UI.Text[] cruiseRoyaltext;
    /// <summary>
    /// StartChallangeTimer sets this on its first tick with a saved timer, and this class only ever
    /// sets it to true. While it is true, CheckChallengeTrigger skips its date check and
    /// settingChallengeUI starts no more challenge coroutines.
    /// </summary>
    public bool isChallangedtimerstarted = false;
    public bool isChallangedtimerRunning = false;
    /// <summary>
    /// Per-city daily bonus flags. The StartDailyBonusTimer coroutine sets started. Running keeps
    /// that coroutine looping. End records that 24 hours passed with a bonus above the base amount,
    /// and the stat screen then shows the claim button instead of the timer.
    /// </summary>
    public bool[] isDailyBonustimerstarted = new bool[12];
    public bool[] isDailyBonustimerRunning = new bool[12];
    public bool[] isDailyBonustimerEnd = new bool[12];

    /// <summary>
    /// Localization keys for the description in the locked-city and not-implemented popups, in
    /// city-id order 0 to 11.
    /// </summary>
    private string[] unlockPopUpText = new string[] { string.Empty, "moreChLvlToGo", "authFromMexStreet", "hotChocoGoodness", "sandwichStDesc", "orientalStreetDesc", "BBQStreetDesc", "breakfastStreetDesc", "waffleStreetDesc", string.Empty, string.Empty, string.Empty};

    /// <summary>
    /// Street keys in city-id order, matching cityKeys entry for entry.
    /// </summary>
    [HideInInspector]
    public string[] cityNames = { "pastaStreet", "pizzaStreet", "texMexStreet", "bakerStreet","sandwichStreet", "orientalStreet", "bbqStreet", "breakfastStreet", "waffleStreet", string.Empty, string.Empty , string.Empty};

    /// <summary>
    /// Localization keys for city names, indexed by city id. Popup titles, download text and the
    /// all-levels-complete message read them, so any id that can reach those paths needs a key
    /// here.
    /// </summary>
    private string[] cityKeys = {"pastaStreet", "pizzaStreet", "texMexStreet", "bakerStreet", "sandwichStreet", "orientalStreet", "bbqStreet", "breakfastStreet", "waffleStreet", string.Empty, string.Empty , string.Empty };



    public GameObject customerSupportPopup;
    public GameObject onboardingTapforsale;

    /// <summary>
    /// Per-city card UI, indexed by city id. CheckCities indexes it with every id below
    /// Global.citiesUnlocked.Length and reads cities[6] directly, so it must hold at least that
    /// many entries.
    /// </summary>
    public Cities[] cities;
    /// <summary>
    /// Separate card that ShowOnBoarding fills with the selected city's name, star total and level
    /// count.
    /// </summary>
    public Cities tutorialCity;


    public GameObject foodonboarding;
    public GameObject foodonboardingText;

    public GameObject citySelectionObj;

    public GameObject menuHUD;

    public GameObject mainMenuScreen;
    public GameObject cityNotUnlockedPopUp;
    public GameObject loadingBarFull;
    public GameObject loadingScreen;
    public GameObject syncSuccess;
    public GameObject loginPopup;
    public Image loadingSlider;

    /// <summary>
    /// DisplayStatScreen indexes this with Global.cityID to pick the two ingredient sprites on the
    /// stat screen.
    /// </summary>
    public StatScreenIngredientImage[] statScreenIngredientImage;
    /// <summary>
    /// DisplayStatScreen drives index 0 from ingredient, product and appliance completion and every
    /// other index from exterior completion. It reads indices 0 and 1 afterwards for the
    /// indicators.
    /// </summary>
    public GameObject[] upgradeButtons;

    public Stat stats;
    public string[] statInfoTexts;
    public Text dailyBonusOnBoardingText;

    public Text syncSuccessText;
    public GameObject fortuneWheel;

    public Image cruiseRoyaleShipImage;
    public GameObject cruiseRoyalePlayButton;
    public GameObject cruiseRoyaleLockButton;
    public Camera mainCamera;
    private bool isAudioOn;
    public Text downloadPopupHeader;


    public GameObject fortuneWheelGameObject;
    public GameObject cruiseRoyalShip;

    /// <summary>
    /// Static, so the last chosen city is shared by every instance. It is written only through the
    /// cityStateID setter, which also starts the transition.
    /// </summary>
    private static CityStateID cityState;
    /// <summary>
    /// Counts Escape presses that OnBack did not consume. At 0 the next press shows the exit toast;
    /// at 1 a press within three seconds quits.
    /// </summary>
    private int exitValue;
    /// <summary>
    /// Per-city count of levels with at least one star. It is refilled as a side effect of
    /// CalculateStarsAchieved, so call that for a city before reading its entry.
    /// </summary>
    private int[] levelUnlockCount;
    public CityUnlockInfoObjects cityUnlockInfoObjects;
    public Sprite cityAvailableLockImage;
    public GameObject storeOkButton;
    public GameObject ChallangeModeFineshPopup;
    public GameObject downloadCityPopup;
    public Text downloadCityNameText;
    public GameObject noInternetDownloadCityPopup;
    public GameObject internetDownloadCityPopup;
    public Sprite[] coloredCitySprites;
    public Sprite coloredCasinoShip;


    public GameObject allLevelsCompletedPopUp;
    public GameObject[] allLevelsCompletePopUpStars;
    public Text allLevelsCompletePopUpText;

    /// <summary>
    /// OnStoreClick opens this store tab. A failed city unlock or challenge entry sets it to 1 when
    /// the coin cost is met but the gem cost is not, and to 0 in every other failing case.
    /// </summary>
    public int storeID;

    public Animator allLevelCompletePopUpPizzaGirlAnimator;
    public Animator allLevelCompletePopUpPizzaBoyAnimator;

    public NotificationManager notificationManager;
    public FbFriendUI fbFriendUI;
    /// <summary>
    /// Static, so the login analytics event is sent at most once per process, however often OnEnter
    /// runs.
    /// </summary>
    static bool isGplayEventFired;
    /// <summary>
    /// Static guard, so the welcome-back popup opens at most once per process. The 17-day threshold
    /// lives in CheckWelcomeBackReward.
    /// </summary>
    static bool isFifteenDayRewardChecked;

    public GameObject welcomeBackRewardPopUp;


    /// <summary>
    /// StartChallangeTimer sets this when a challenge ends by time or by completion; this class
    /// only ever sets it to true.
    /// </summary>
    public static bool isChallengeTimerEnd = false;

    public GameObject carnivalAnouncementTimerButton;
    public GameObject carnivalAnouncementTimerPopup;
    public Text carnivalAnouncementTimerText;
    public Text carnivalAnouncementTimerTextForPopup;
    public Text cityNotImplementedName;
    public Text cityNotImplementedDesc;
    public GameObject cruiseRoyaleInfoPopUp;
    public Text cruiseRoyaleUnlockInfo;

    string downloadAbleSize;

    /// <summary>
    /// OnBack sets this whenever it used the Escape press on a popup. Update reads it to skip the
    /// exit toast, then clears it for the next press.
    /// </summary>
    bool back = false;

    /// <summary>
    /// Static flag set when the challenge-over popup is closed. While it is set, the online path of
    /// CalculateChallengeEnableDate plans from the server time plus 14 days.
    /// </summary>
    [HideInInspector]
    public static bool isChallengeForCurrentWeekCompleted = false;

    /// <summary>
    /// Holds elapsedTime.Hours, the hours component of the elapsed span rather than total hours, so
    /// positive spans stay within 0 to 23. StartChallangeTimer refreshes it each tick and
    /// ChallengeTimerEnd zeroes it.
    /// </summary>
    public static double timeFromChallengeUnlockedForAnalytic = 0d;


    /// <summary>
    /// The announcement countdown window runs from three days before the scheduled challenge start
    /// up to the start itself. LoadAnnouncementStartTime sets both ends.
    /// </summary>
    DateTime startDateCarnivalAnnouncement;
    DateTime endDateCarnivalAnnouncement;
    /// <summary>
    /// Keeps CheckForAnnouncementPopupAndTimer looping; that coroutine clears it when the countdown
    /// reaches zero.
    /// </summary>
    bool canShowAnnouncementTimer = false;


    /// <summary>
    /// Lazy singleton access. If Awake has not yet run on any instance, the getter finds one with
    /// FindObjectOfType, which returns null when none exists in the scene.
    /// </summary>
    public static CitySelectionState instance
    {
        get
        {

            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<CitySelectionState>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Assigning any value, even the current one, stores it and then runs ChangeCity. ChangeCity
    /// may refuse when a level-up is pending or back is disabled, but the stored value changes
    /// either way.
    /// </summary>
    public CityStateID cityStateID
    {
        get
        {
            return cityState;
        }
        set
        {
            cityState = value;
            ChangeCity(cityState);
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }

        // Keeps Update from polling Escape until OnEnter enables the component.
        this.enabled = false;
        stateID = StateID.CitySelectionState;
        // Twelve slots, one per city id, matching the other per-city arrays.
        levelUnlockCount = new int[12];


        // Stars, city unlocks, daily bonus and challenge timers are loaded before anything
        // computes stars or reads timers. LoadGame, CheckCities and DisplayStatScreen all rely on
        // these values being present.
        Global.LoadStarsAchievedPerLevel();
        Global.LoadCityDetails();
        Global.LoadDailyBonus();


        // NEW CHALLLENGE
        Global.LoadChallangeTimer();
        Global.LoadLevelBonusIndex();
        Global.LoadChallangedtimerEnd();
        Global.LoadElapsedTime();
    }

    private void Start()
    {
        // The level-up screen and the like prompt are held back while the daily reward popup is on
        // screen; otherwise a pending level-up takes priority over the like prompt.
        if (!DailyRewardSystem.instance.dailyRewardPopUp.activeSelf)
        {
            if (Global.isPlayerLevelUp)
            {
                StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
            }
            else
            {

                FacebookManager.instance.CheckFacebookLikedPopup();
            }
        }


    }


    /// <summary>
    /// Called when this state becomes current. LoadGame first reloads challenge and city state and
    /// draws the cards. Then the cruise onboarding, all-levels-complete and welcome-back popups are
    /// considered in turn, followed by offer badges, localized text and the announcement timer.
    /// Each popup checks flags set by the others, so this order decides which one appears.
    /// </summary>
    public override void OnEnter()
    {
        this.enabled = true;

        // The login event is sent only the first time the platform reports an authenticated user
        // in this process.
        InitPlugins.instance.CheckGoogleplayLoggIn();
        if (Social.localUser.authenticated && !isGplayEventFired)
        {
            AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.gplay_login);
            isGplayEventFired = true;
        }


        CustSupport.SavePlayerLostData();

        LoadGame();

        DailyRewardSystem.instance.StartCustom();

        ShowCruiseRoyaleOnBoarding();

        // The all-levels-complete popup is considered only while the offer timer has not ended.
        if (!PitchSystem.isOfferTimerEnded)
        {
            ShowAllLevelsCompletePopUp();
        }

        CheckWelcomeBackReward();




        // An open challenge popup for the selected city gets its participate button back in the
        // enabled look.
        if (cities[Global.cityID].challangeModepopup.activeSelf)
        {
            cities[Global.cityID].challangeModeParticipateButtonEnabled.SetActive(true);
            cities[Global.cityID].challangeModeParticipateButtonDisabled.SetActive(false);
        }

        PlayerExperience.CalculatePlayerExperience();
        PlayerExperience.SetHUDValue();

        // Cities 3, 4 and 5 have bundles in Game.myBundle. Any that were downloaded but are not
        // yet loaded start loading now, so the stat screen does not have to wait on them later.
        if (Global.citiesDownloaded[3] && Game.myBundle[3] == null)
        {
            Game.instance.StartLoadingBundle(3);
        }

        if (Global.citiesDownloaded[4] && Game.myBundle[4] == null)
        {
            Game.instance.StartLoadingBundle(4);
        }
        if (Global.citiesDownloaded[5] && Game.myBundle[5] == null)
        {
            Game.instance.StartLoadingBundle(5);
        }

        // Permission prompt results from an earlier prompt are sent as analytics events once, then
        // the flag is cleared. Exceptions are only logged, so the rest of OnEnter still runs.
        try
        {
            if (Global.isCustomPermissionPopupShown)
            {

                if (Global.permissions.Contains("WRITE_EXTERNAL_STORAGE"))
                {
                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.android_write_permission_dismissed);
                }
                if (Global.permissions.Contains("GET_ACCOUNTS"))
                {
                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.android_get_account_permission_dismissed);
                }
                Global.isCustomPermissionPopupShown = false;
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Exception:  " + ex);
        }
        // Sets the offer button badge text to one of two values, depending on whether the starter
        // pack timer has ended.
        if (PitchSystem.IsOfferAvailable)
        {
            if (!PitchSystem.IsStarterPackTimerEnded)
            {
                PitchSystem.instance.offerButtonNotificationText.text = "2";
            }
            else
            {
                PitchSystem.instance.offerButtonNotificationText.text = "4";
            }
        }
        // The offer trigger check runs only when no completion popup, daily reward, level-up,
        // onboarding or ended offer timer competes for the screen.
        if (!Global.allLevelComplete && !Global.isShowingDailyReward && !Global.isPlayerLevelUp && !OnBoarding.instance.onBoardingPlaying && !PitchSystem.isOfferTimerEnded)
        {
            PitchSystem.instance.CheckOfferPackTriggerCondition();
        }

        LocalLizeForSaletext();
        LocalizeChallangeText(-1);

        ReLocalizeCityNames();


        // When a challenge city is chosen, its name labels hide once its challenge unlocks; the
        // coroutine waits for that moment.
        if (Global.cityIDForEnableChallenge != -1)
            StartCoroutine(DisableCityNameOnCityChallenge());

        // The announcement countdown is not started during onboarding or while the daily reward
        // popup is open. It is only started from here, so it is retried on the next entry.
        if(!OnBoarding.instance.onBoardingPlaying && !DailyRewardSystem.instance.dailyRewardPopUp.activeSelf)
        LoadAnnouncementStartTime();
    }

     /// <summary>
     /// Reconciles the scheduled challenge with the clock. For a chosen city, the start comes from
     /// ChallengeTriggerTime, or from the city's saved challenge timer when there is no trigger
     /// time. The challenge unlocks when the server time is 0 to under 4 days past that start;
     /// outside that window a running challenge is ended. With no city chosen, it handles the
     /// previous city's finished challenge, clears that timer and picks the next city. It ends with
     /// the same refresh steps as OnEnter.
     /// </summary>
     public void CheckChallengeTrigger()
    {
        // default(DateTime) has Year 1, which the check below reads as neither source giving a
        // start time.
        DateTime cityUnlockDate = default(DateTime);
        if (Global.cityIDForEnableChallenge != -1 && isChallangedtimerstarted == false)
        {
            if (string.IsNullOrEmpty(Global.ChallengeTriggerTime) && !string.IsNullOrEmpty(Global.challangeTimer[Global.cityIDForEnableChallenge]))
            {
                cityUnlockDate = Convert.ToDateTime(Global.challangeTimer[Global.cityIDForEnableChallenge]);
            }

            else if (!string.IsNullOrEmpty(Global.ChallengeTriggerTime))
            {
                cityUnlockDate = Convert.ToDateTime(Global.ChallengeTriggerTime);
            }

            if (cityUnlockDate.Year != 1)
            {

                // Online, the decision uses Global.ServerTime and does nothing while that string
                // is empty. Example: a start 2.5 days before the server time gives TotalDays 2.5,
                // which is inside [0, 4), so the challenge is unlocked and saved.
                if (MenuSystem.CheckInternetConnection())
                {
                    if (!string.IsNullOrEmpty(Global.ServerTime))
                    {
                        TimeSpan timeDifference = Convert.ToDateTime(Global.ServerTime) - cityUnlockDate;
                        if (timeDifference.TotalDays >= 0 && timeDifference.TotalDays < 4)
                        {
                            Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] = true;
                            Global.SaveChallengeCityDetails();
                        }
                        else
                        {
                            if(Global.IsChallengeTimerStarted)
                            {
                                ChallengeTimerEnd();
                            }

                        }
                    }

                }
                else
                {
                    // Offline, the device clock is used and this path can only end a running
                    // challenge, never unlock one. Here a span of exactly 4 days does not end it;
                    // only more than 4 or a negative span does.
                    TimeSpan timeDifference = DateTime.Now - cityUnlockDate;
                    if (timeDifference.TotalDays < 0 || timeDifference.TotalDays > 4)
                    {
                        if (Global.IsChallengeTimerStarted)
                        {
                            ChallengeTimerEnd();
                        }
                    }
                }
            }

        }
        // This block runs once per finished challenge. The previous city must have an ended
        // challenge that is not completed, not enabled and not unlocked. SettingChallengeFnshPopup
        // is set at the end, so later calls skip the block until CalculateChallengeEnableDate
        // clears the flag for the next round.
        if (Global.cityIDForEnableChallenge == -1
            && Global.preCityIDForEnableChallenge != -1
            && !Global.isChallangeCompleted[Global.preCityIDForEnableChallenge]
            && Global.isChallangedtimerEnd[Global.preCityIDForEnableChallenge]
            && !Global.SettingChallengeFnshPopup
            && !OnBoarding.instance.onBoardingPlaying
            && !Global.isChallengeEnabled[Global.preCityIDForEnableChallenge] && !Global.isChallangeUnlocked[Global.preCityIDForEnableChallenge])
        {


            DateTime currentDate = DateTime.Now;


            // On a Thursday within days 1 to 7 of the month, the previous city's challenge is
            // unlocked again instead of showing the finish popup, and the previous id is dropped.
            if (currentDate.DayOfWeek == DayOfWeek.Thursday && System.DateTime.Now.Day >= 1 && System.DateTime.Now.Day <= 7)
            {
                ChallangeModeFineshPopup.SetActive(false);
                if (Global.preCityIDForEnableChallenge != -1)
                {
                    Global.isChallangeUnlocked[Global.preCityIDForEnableChallenge] = true;
                    Global.SaveChallengeCityDetails();
                }

                Global.preCityIDForEnableChallenge = -1;
            }
            else
            {
                // Otherwise the finish popup opens, unless it was already closed once in this
                // process (isChallengeOverPopUpShown is static).
                if (!isChallengeOverPopUpShown)
                {
                    ChallangeModeFineshPopup.SetActive(true);
                }


            }
            Global.SettingChallengeFnshPopup = true;
            Global.ChallengeFirstTime = false;
        }


        // Reloads the end flags from storage so the checks below read the saved values.
        Global.LoadChallangedtimerEnd();
        if (Global.preCityIDForEnableChallenge != -1)
        {
            Debug.Log("Global.isChallangedtimerEnd [Global.preCityIDForEnableChallenge] = " + Global.isChallangedtimerEnd[Global.preCityIDForEnableChallenge]);
            Debug.Log("Global.challangeTimer [Global.preCityIDForEnableChallenge] = " + Global.challangeTimer[Global.preCityIDForEnableChallenge]);
        }

        // Second stage, after the popup flag is set. The previous city's timer string is cleared
        // and saved, a new city is chosen, and the seconds until its notification date are
        // recomputed. Clearing the timer keeps this block from running twice for the same round.
        if (Global.cityIDForEnableChallenge == -1
                && Global.preCityIDForEnableChallenge != -1
                && Global.SettingChallengeFnshPopup
                && !Global.isChallangeCompleted[Global.preCityIDForEnableChallenge]
                && Global.isChallangedtimerEnd[Global.preCityIDForEnableChallenge]
                && Global.challangeTimer[Global.preCityIDForEnableChallenge] != string.Empty)
        {
            Global.challangeTimer[Global.preCityIDForEnableChallenge] = string.Empty;
            Global.SaveChallangeTimer();
            GetCityIDForEnableChallenge();
            CalculateTimeForEnableCookOffButton();
        }
        // Same refresh steps as the end of OnEnter, because closeChallengeOverPopUp also reaches
        // this method without a new OnEnter.
        PlayerExperience.CalculatePlayerExperience();
        PlayerExperience.SetHUDValue();

        if (Global.citiesDownloaded[3] && Game.myBundle[3] == null)
        {
            Game.instance.StartLoadingBundle(3);
        }

        if (Global.citiesDownloaded[4] && Game.myBundle[4] == null)
        {
            Game.instance.StartLoadingBundle(4);
        }
        if (Global.citiesDownloaded[5] && Game.myBundle[5] == null)
        {
            Game.instance.StartLoadingBundle(5);
        }
        LocalLizeForSaletext();
        LocalizeChallangeText(-1);

        if (Global.cityIDForEnableChallenge != -1)
            StartCoroutine(DisableCityNameOnCityChallenge());
    }


    // Disable city name if city is on challenge mode
    IEnumerator DisableCityNameOnCityChallenge()
    {
        if (Global.cityIDForEnableChallenge != -1)
        {
            // Both OnEnter and CheckChallengeTrigger start this coroutine, so several copies can
            // wait at once. Each one hides the same name labels and the announcement button when
            // the unlock flag turns true.
            yield return new WaitUntil(() => Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] == true);

            cities[Global.cityIDForEnableChallenge].unlockedCityName.gameObject.SetActive(false);
            cities[Global.cityIDForEnableChallenge].unlockedStreetName.gameObject.SetActive(false);
            carnivalAnouncementTimerButton.SetActive(false);
        }
    }



    /// <summary>
    /// Clears the all-levels-complete flag and re-runs the cruise onboarding check. It skips both
    /// when every city-unlock onboarding condition holds: onboarding not done, unlock level
    /// reached, no other popup or level-up, and cities 1 and 6 still locked.
    /// </summary>
    void ShowCityUnlockOnboarding()
    {
        if(!Global.IsCityUnlockOnBoardingDone && PlayerExperience.PL >= Global.unlockCityExperienceLevel[1] && !OnBoarding.instance.onBoardingPlaying && !Global.isShowingDailyReward && !Global.isPlayerLevelUp && !Global.citiesUnlocked[6] && !Global.citiesUnlocked[1])
        {
        }
        else
        {
            Global.allLevelComplete = false;
            ShowCruiseRoyaleOnBoarding();
        }
    }


    /// <summary>
    /// Loads challenge bookkeeping, date parts and timers before CheckChallengeTrigger,
    /// GetCityIDForEnableChallenge and settingChallengeUI use them; in another order those methods
    /// would work on stale or default values. CheckCities then draws the city cards. Friend scores
    /// are requested only when online, logged in and none are cached.
    /// </summary>
    public void LoadGame()
    {
        menuHUD.SetActive(true);
        SetFortuneWheel(Global.isCasinoEnabled);
        Global.LoadChallengeCityDetails();
        Global.LoadLFiredUnlock();
        Global.LoadLFiredEnable();
        Global.LoadLFiredCompleted();
        Global.LoadChallTotCoins();
        Global.LoadChallTotGems();
        citySelectionObj.SetActive(true);
        SetFriendsUI();

        Global.LoadDate();
        Global.LoadTime();
        Global.LoadMonth();
        Global.LoadYear();
        Global.LoadElapsedTime();




        Global.LoadChallangeTimer();
        CheckChallengeTrigger();
        GetCityIDForEnableChallenge();
        settingChallengeUI();

        CheckCities();
        if (MenuSystem.CheckInternetConnection() && FB.IsLoggedIn && FacebookManager.playerLeaderBoardList.Count <= 0)
        {
            FacebookManager.instance.GetFriendScore();
        }
    }

    /// <summary>
    /// Waits a hundredth of a second, then redraws the city cards with CheckCities.
    /// </summary>
    IEnumerator SetCityUI()
    {
        yield return new WaitForSeconds(0.01f);
        CheckCities();
    }

    /// <summary>
    /// Reads Global.cityID, so call it after the selected city is set.
    /// </summary>
    public void OnDownloadCityLoadCityName() {

        downloadCityNameText.text = Localization.Get(cityKeys[Global.cityID]);
    }

    /// <summary>
    /// Ignored while back is disabled, except during the first cruise onboarding, when the tap
    /// always goes through. On that first pass it also hides the onboarding message, clears
    /// onBoardingPlaying and sends the first-shown analytics event once.
    /// </summary>
    public void OnClickCruiseRoyale()
    {
        
        if (MenuSystem.isBackDisabled && Global.isCruiseRoyaleOnBoardingDone)
        {          
            return;
        }
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        MenuSystem.instance.changeState(StateID.SlotMachineState, false);
        if (!Global.isCruiseRoyaleOnBoardingDone)
        {
            OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.takeATripOnCruiseRoyaleMsg);
            OnBoarding.instance.onBoardingPlaying = false;
            if (!Global.Slot_FtueSlotMachineFirstTimeShown)
            {
                Global.Slot_FtueSlotMachineFirstTimeShown = true;
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_slot_slotMachine_first_time_shown);
            }
        }
    }

    /// <summary>
    /// Builds the unlock hint from two localized fragments around
    /// Global.unlockCasinoExperienceLevel.
    /// </summary>
    public void OnClickCruiseRoyaleInfo()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
        cruiseRoyaleInfoPopUp.SetActive(true);
        cruiseRoyaleUnlockInfo.text = Localization.Get("reqExpLvl") + " "+ Global.unlockCasinoExperienceLevel +" "+ Localization.Get("toUnlock");
    }
    public void OnClickCloseCruiseRoyale()
    {
        cruiseRoyaleInfoPopUp.SetActive(false);
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
    }

    /// <summary>
    /// Cruise royale onboarding
    /// </summary>
    public void ShowCruiseRoyaleOnBoarding()
    {
        // With the casino enabled and no all-levels-complete flag pending, a player at the unlock
        // level who has not done the onboarding gets the coloured ship, the play button and the
        // onboarding message. A player who has done it just gets the unlocked look. With the
        // casino disabled or that flag pending, only the second case applies.
        if (Global.isCasinoEnabled && !Global.allLevelComplete)
        {
            
            if (!Global.isCruiseRoyaleOnBoardingDone && PlayerExperience.PL >= Global.unlockCasinoExperienceLevel && !Global.isShowingDailyReward && !Global.isPlayerLevelUp)
            {
                cruiseRoyalePlayButton.SetActive(true);
                cruiseRoyaleLockButton.SetActive(false);
                cruiseRoyaleShipImage.gameObject.SetActive(true);
                cruiseRoyaleShipImage.sprite = coloredCasinoShip;

                // Sets onBoardingPlaying. While it is set, OnSelectCity and several popups stay
                // blocked until OnClickCruiseRoyale clears it.
                OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.takeATripOnCruiseRoyaleMsg);
                OnBoarding.instance.onBoardingPlaying = true;
                if (!Global.Slot_FtueSlotMachineHintInLevelSelectionShown)
                {
                    Global.Slot_FtueSlotMachineHintInLevelSelectionShown = true;
                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_slot_slotMachine_hint_in_level_selection_shown);
                }
            }
            else if (PlayerExperience.PL >= Global.unlockCasinoExperienceLevel && Global.isCruiseRoyaleOnBoardingDone)
            {
                cruiseRoyaleShipImage.gameObject.SetActive(true);
                cruiseRoyaleShipImage.sprite = coloredCasinoShip;
                cruiseRoyalePlayButton.SetActive(true);
                cruiseRoyaleLockButton.SetActive(false);

            }
        }
        else if (PlayerExperience.PL >= Global.unlockCasinoExperienceLevel && Global.isCruiseRoyaleOnBoardingDone)
        {
            cruiseRoyaleShipImage.gameObject.SetActive(true);
            cruiseRoyaleShipImage.sprite = coloredCasinoShip;
            cruiseRoyalePlayButton.SetActive(true);
            cruiseRoyaleLockButton.SetActive(false);
        }

    }
    /// <summary>
    /// Schedules the welcome message after 1.5 seconds and fills the tutorial card.
    /// CalculateStarsAchieved runs before levelUnlockCount is read because it refills that array.
    /// </summary>
    public void ShowOnBoarding()
    {
        if (!Global.isWelcomingOnBoardingDone && !Global.isShowingDailyReward)
        {

            StartCoroutine(OnBoarding.instance.DisplayOnBoardingAfterDelay(InGameBoardingIDs.welcomeToFoodTruckStory, 1.5f));
            OnBoarding.instance.onBoardingPlaying = true;

            tutorialCity.nameText.text = cities[Global.cityID].name;
            tutorialCity.allStarsAchievedText.text = CalculateStarsAchieved(Global.cityID) + "/" + (Global.totalLevelsPerCity[Global.cityID] * 3);
            tutorialCity.totalLevelsText.text = levelUnlockCount[Global.cityID] + "/" + Global.totalLevelsPerCity[Global.cityID];

            // English, either selected now or stored as the old language, shows the food
            // onboarding text. Any other language hides the text and moves the image to its
            // parent's origin.
            if (SettingScript.languageSelected.Equals(Languages.ENGLISH) || Global.oldLanguageSelected.Equals("English"))
            {
                foodonboarding.SetActive(true);
                foodonboardingText.SetActive(true);
            }
            else
            {
                foodonboarding.transform.localPosition = Vector3.zero;
                foodonboardingText.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Records a tap only while the welcome onboarding is still pending.
    /// </summary>
    public void WelcomingOnBoarding()
    {
        if (!Global.isWelcomingOnBoardingDone)
        {
            Global.isTapped = true;
        }
    }

    /// <summary>
    /// Cross platform Back Button
    /// </summary>

    public override void OnBack()
    {


        // Checks popups from the top down, closes only the first one found, and sets back so
        // Update does not treat the press as an exit request. Customer support, announcement,
        // notification and challenge-over popups come before the isBackDisabled check. When back
        // is disabled, though, Update returns before calling this method.
        if (customerSupportPopup.activeSelf)
        {
            back = true;
            DisableCustomerSupportPopup();
            return;
        }


        if (carnivalAnouncementTimerPopup.activeSelf)
        {
            back = true;
            CloseCarnivalAnnouncementPopup();
            return;
        }

        if (MainMenuState.instance.notificationPopUp.activeSelf)
        {
            if (loadingScreen.activeSelf)
            {
                loadingScreen.SetActive(false);
            }
            MainMenuState.instance.DisableNotificationPopUp();
            back = true;

            return;
        }
        if (ChallangeModeFineshPopup.activeSelf)
        {
            back = true;
            closeChallengeOverPopUp();
            return;
        }
        if (MenuSystem.isBackDisabled)
        {
            return;
        }

        // During onboarding, back counts as a tap on the current onboarding step.
        if (OnBoarding.instance.onBoardingPlaying)
        {
            Global.isTapped = true;
            back = true;
            return;
        }
        // The welcome-back and daily reward popups close by claiming their reward, not by being
        // dismissed.
        if (welcomeBackRewardPopUp.activeSelf)
        {
            OnClickClaimWelcomeBackReward();
            back = true;
            return;
        }
        if (DailyRewardSystem.instance.dailyRewardPopUp.activeSelf)
        {
            DailyRewardSystem.instance.ClaimAmount();
            back = true;
            return;
        }
        if (PitchSystem.instance.offerPopup.activeSelf)
        {
            back = true;
            PitchSystem.instance.offerPopup.SetActive(false);
            return;
        }
        if (PitchSystem.instance.starterPack.activeSelf)
        {
            back = true;
            PitchSystem.instance.starterPack.SetActive(false);
            return;
        }

        if (Global.isPlayerLevelUp || MainMenuState.instance.playerLevelUpScreen.activeSelf || MainMenuState.instance.newCityUnlockLevelUpScreen.activeSelf)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
            MainMenuState.instance.DisableLevelUpScreen();
            back = true;
            return;
        }


        if (allLevelsCompletedPopUp.activeSelf)
        {
            DisableAllLevelComplete();
            back = true;
            return;
        }

        if (MainMenuState.instance.textPopUp.activeInHierarchy)
        {
            MainMenuState.instance.DisableTextPopUp();
            back = true;
            return;
        }
        // Uses Global.cityID, the last city the player picked or opened.
        if (cities[Global.cityID].challangeModepopup.activeSelf)
        {
            cities[Global.cityID].challangeModepopup.SetActive(false);
            cities[Global.cityID].challangeModepopupProducts.SetActive(false);
            back = true;
            return;
        }

        if (stats.levelRewardPopUp.activeSelf)
        {
            OnClickCloseHelpPopUp();
            back = true;
            return;
        }
        if (stats.statScreen.activeSelf)
        {
            OnClickHideStatButton();
            back = true;
            return;

        }

        if (cityNotUnlockedPopUp.activeSelf)
        {
            OnClickCloseCityNotUnlockedPopUp();
            back = true;
            return;
        }
        if(cityUnlockInfoObjects.cityLockedPopUp.activeSelf)
        {
            OnClickCloseCityNotUnlockedPopUp();
            back = true;
            return;
        }
        // Closing the download popup also stops the bundle load for the selected city.
        if (downloadCityPopup.activeSelf)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
            Game.instance.StopLoadingBundle(Global.cityID);
            downloadCityPopup.SetActive(false);
            back = true;
            return;
        }
        if (cruiseRoyaleInfoPopUp.activeSelf)
        {
            OnClickCloseCruiseRoyale();
            back = true;
            return;
        }
        // The settings screen is a component on the menu system object. Its language popup closes
        // first; otherwise settings are left through OnSettingsBack.
        if (MenuSystem.instance.gameObject.GetComponent<SettingScript>().enabled)
        {
            if (MenuSystem.instance.gameObject.GetComponent<SettingScript>().languageSelectPopup.activeSelf)
            {
                MenuSystem.instance.gameObject.GetComponent<SettingScript>().OnCloseLanguageSelectionPopUp();
                back = true;
                return;
            }
            else
            {
                GetComponent<SettingScript>().OnSettingsBack();
                back = true;
                return;
            }
        }
    }

    /// <summary>
    /// Stops Update polling and hides the city selection screens. An open all-levels-complete popup
    /// is closed too, so it does not stay over the next state.
    /// </summary>
    public override void OnExit()
    {
        this.enabled = false;
        mainMenuScreen.SetActive(false);
        citySelectionObj.SetActive(false);
        if (allLevelsCompletedPopUp.activeSelf)
        {
            allLevelsCompletedPopUp.SetActive(false);
        }
    }

    void Update()
    {
        // Starts the main background music on the first enabled frame; isAudioOn is not cleared
        // anywhere in this class.
        if (!isAudioOn)
        {
            isAudioOn = true;
            SoundManager.instance.PlayBGSound(SoundState.BG_MUSIC_MAIN);
        }

        // Escape is the Android back key in Unity. A press that OnBack does not consume starts a
        // two-step exit. The first press saves session data, shows a toast and schedules
        // ResetExitValue in 3 seconds. A second press before then cancels that reset and the
        // toast, and quits one second later through ExitGame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MenuSystem.isBackDisabled)
            {
                return;
            }
            OnBack();
            if (!back)

            {
                if (exitValue < 1)
                {
                    exitValue = exitValue + 1;
                    SessionHandler.instance.SaveSessionData();
                    // Invoke and CancelInvoke take the method name as a string, so renaming
                    // ResetExitValue or ExitGame breaks them without a compile error.
                    Invoke("ResetExitValue", 3);
                    string Exittext = Localization.Get("pressAgainToExit");
                    showToast(Exittext);
                }
                else
                {
                    CancelInvoke("ResetExitValue");
                    AndroidNative.instance.CancelToast();
                    Invoke("ExitGame", 1);

                }
            }
            back = false;
        }
        // Repeats the login check on every frame while this state is active.
        InitPlugins.instance.CheckGoogleplayLoggIn();


    }
    /// <summary>
    /// Notifications are scheduled first, because Process.Kill ends the process at once and nothing
    /// after it runs.
    /// </summary>
    void ExitGame()
    {
        notificationManager.SetNotifications();
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    void ResetExitValue()
    {
        exitValue = 0;

    }


    public void showToast(string msg)
    {
        AndroidNative.instance.ShowToast(msg, true);
    }

    /// <summary>
    /// Redraws every city card from Global's stored state: names, lock visuals for ids 1 to 6,
    /// challenge badges, stars and level counts, and the highlight on the latest unlocked city.
    /// </summary>
    public void CheckCities()
    {
        for (int i = 0; i < cities.Length; i++)
        {
            cities[i].nameText.text = cities[i].name;
            // Lock visuals are handled only for ids 1 to 6; id 0 and ids 7 and up keep their scene
            // setup here.
            if (i > 0 && i < 7)
            {

                cities[i].lockedNameText.text = cities[i].name;

                cities[i].itemLocked.SetActive(!Global.citiesUnlocked[i]);
                cities[i].itemUnlocked.SetActive(Global.citiesUnlocked[i]);

                // This scan covers every challenge slot regardless of i, so repeated passes give
                // the same result. Each city whose challenge is both unlocked and enabled has
                // friend pictures 0 to 2 hidden, its level count hidden and its challenge badge
                // shown.
                for (int j = 0; j < Global.isChallengeEnabled.Length; j++)
                {
                    if (Global.isChallangeUnlocked[j] && Global.isChallengeEnabled[j])
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            fbFriendUI.profilePics[k].gameObject.SetActive(false);
                        }
                        cities[j].totalLevelsText.transform.parent.transform.gameObject.SetActive(false);

                        cities[j].challangeImage.SetActive(true);
                    }
                }

                // A city whose unlock level PlayerExperience.PL has reached, and whose id is at
                // most totalCitiesImplemented, gets the glowing available look. Example: with
                // totalCitiesImplemented at 6, ids 1 to 6 qualify once their levels are reached.
                if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[i] && i < Global.totalCitiesImplemented + 1)
                {
                    cities[i].glowButton.SetActive(true);
                    cities[i].glowButtonAnimator.enabled = true;
                    cities[i].lockImage.sprite = cityAvailableLockImage;
                    cities[i].truckForSaleText.gameObject.SetActive(true);
                    cities[i].lockedCityBG.sprite = coloredCitySprites[i];
                    cities[i].greyShadow.SetActive(false);
                }

            }

            // CalculateStarsAchieved runs first and refills levelUnlockCount[i], which the next
            // line reads.
            cities[i].allStarsAchievedText.text = CalculateStarsAchieved(i) + "/" +
                                                 (Global.totalLevelsPerCity[i] * 3);
            cities[i].totalLevelsText.text = levelUnlockCount[i] + "/" + Global.totalLevelsPerCity[i];
        }


        cities[6].allStarsAchievedText.text = CalculateStarsAchieved(6) + "/" + (Global.totalLevelsPerCity[6] * 3);

        // Every city highlight is cleared, then only the latest unlocked city's is shown.
        // latestCityUnlocked stores that id plus one, so id 2 gives 3.
        for (int j = 0; j < Global.citiesUnlocked.Length; j++)
        {
            cities[j].cityHighlight.SetActive(false);
        }

        cities[Global.LatestUnlockedCityID].cityHighlight.SetActive(true);
        Global.latestCityUnlocked = Global.LatestUnlockedCityID + 1;

    }



    /// <summary>
    /// Walks ids 0 to totalCitiesImplemented inclusive. Cities that PlayerExperience.PL has reached
    /// show the localized for-sale tag and the others hide it; cities without a tag object are
    /// skipped.
    /// </summary>
    public void LocalLizeForSaletext()
    {

        for (int i = 0; i < Global.totalCitiesImplemented + 1; i++)
        {
            
            if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[i] && i < (Global.totalCitiesImplemented + 1))
            {
                if (cities[i].forsaleText != null)
                {
                    if (!cities[i].forsaleText.activeSelf)
                    {
                        cities[i].forsaleText.SetActive(true);
                    }
                    cities[i].forsaleText.GetComponent<Text>().text = Localization.Get("forSale");
                }
            }
            else if (cities[i].forsaleText != null)
            {
                if (cities[i].forsaleText.activeSelf)
                {
                    cities[i].forsaleText.SetActive(false);
                }
            }

        }
    }

    /// <summary>
    /// Returns a city's star total and, as a side effect, stores its count of starred levels in
    /// levelUnlockCount. Levels sit in one flat array with a block of totalLevelsPerCity[cityID]
    /// entries per city, so the block starts at cityID times that count. Example: id 2 with 20
    /// levels reads indices 40 to 59; stars 3 and 2 followed by eighteen zeros give 5 stars and a
    /// count of 2.
    /// </summary>
    public int CalculateStarsAchieved(int cityID)
    {

        int startIndex = cityID * Global.totalLevelsPerCity[cityID];
        int endIndex = Global.totalLevelsPerCity[cityID] + startIndex;

        int starsSum = 0;
        levelUnlockCount[cityID] = 0;
        for (int i = startIndex; i < endIndex; i++)
        {
            if (Global.starsAchievedPerLevel[i] != 0)
            {
                levelUnlockCount[cityID] = levelUnlockCount[cityID] + 1;
            }
            starsSum += Global.starsAchievedPerLevel[i];
        }

        return starsSum;
    }

    /// <summary>
    /// Coins per level by star result, one row per city id and one column per star count. Column 0
    /// is multiplied by nothing in DisplayStatScreen. Example: for city 0, five three-star levels
    /// add 5 × 8 = 40 to the base.
    /// </summary>
    public static int[,] dailyBonusAmountBasedOnStarsAchieved = 
    { 
        {0, 4, 6, 8 },
        {0, 12, 14, 17 },
        {0, 11, 13, 16 },
        {0, 15, 17, 20 },
        {0, 16, 18, 22 },
        {0, 18, 20, 23 },
        {0, 11, 13, 15 },
        { 0, 18, 20, 23 },
        {0, 18, 20, 23 },
        { 0, 18, 20, 23 },
        { 0, 18, 20, 23 },
        { 0, 18, 20, 23 }
    };


    /// <summary>
    /// Base daily bonus per city id. DisplayStatScreen treats a total equal to this base as no
    /// bonus earned.
    /// </summary>
    public static int[] defaultDailyBonusAmount = new int[] { 50, 50, 60, 60, 60, 60, 48, 60, 60, 60, 60, 60 };

    /// <summary>
    /// Static count of starred levels for the city last shown on the stat screen; DisplayStatScreen
    /// rewrites it.
    /// </summary>
    public static int levelCompleted = 0;



    /// <summary>
    /// Handles a tap on a city card. Global.cityID is set before the lock check, so even a refused
    /// tap changes the selected city. A locked city opens its unlock info through
    /// OnClickStatPlayButton, either when city 6's tap-for-sale onboarding is showing or once the
    /// welcome onboarding is done. Any tap on a locked city marks the city-unlock onboarding as
    /// done.
    /// </summary>
    public void OnSelectCity(int cityID)
    {
        if (MenuSystem.isBackDisabled)
        {
            return;
        }
        Global.cityID = cityID;
        if (!Global.citiesUnlocked[cityID])
        {

            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            if (onboardingTapforsale.activeSelf && cityID == 6)
            {
                OnClickStatPlayButton();

            }
            else if (Global.isWelcomingOnBoardingDone)
            {
                Debug.Log("");
                OnClickStatPlayButton();
            }


            if (!Global.IsCityUnlockOnBoardingDone)
            {
                Global.IsCityUnlockOnBoardingDone = true;
            }
            return;
        }

        if(!Global.IsCityUnlockOnBoardingDone)
        {
            Global.IsCityUnlockOnBoardingDone = true;
        }

        // An unlocked city starts the transition by assigning cityStateID, which calls ChangeCity.
        // Every id except 0 is blocked while any onboarding plays; id 0 is also allowed during the
        // ourFirstStop step, and this tap completes that step. Ids outside 0 to 11 map to NOWHERE,
        // which plays the disabled sound.
        switch (cityID)
        {
            case 0:
                if (!OnBoarding.instance.onBoardingPlaying || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.ourFirstStop)
                {
                    cityStateID = CityStateID.CITY0;
                    if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.ourFirstStop)
                    {
                        OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.ourFirstStop);
                        Global.isWelcomingOnBoardingDone = true;
                    }
                }
                break;
            case 1:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY1;
                }
                break;
            case 2:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY2;
                }
                break;
            case 3:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY3;
                }
                break;
            case 4:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY4;
                }
                break;
            case 5:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY5;
                }
                break;
            case 6:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY6;
                }
                break;
            case 7:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY7;
                }
                break;
            case 8:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY8;
                }
                break;
            case 9:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY9;
                }
                break;
            case 10:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY10;
                }
                break;
            case 11:
                if (!OnBoarding.instance.onBoardingPlaying)
                {
                    cityStateID = CityStateID.CITY11;
                }
                break;
            default:
                cityStateID = CityStateID.NOWHERE;
                break;
        }
    }

    /// <summary>
    /// Handles the play button for Global.cityID. It first hides every ingredient and dish image,
    /// which needs dishImages to be at least as long as bGIngredientImages. City 0 goes straight to
    /// level selection. For other ids, an unlocked and implemented city starts the transition, a
    /// locked one fills and opens the unlock popup, and an id beyond totalCitiesImplemented opens
    /// the not-implemented popup; id 5 always opens it.
    /// </summary>
    public void OnClickStatPlayButton()
    {
        for (int i = 0; i < cityUnlockInfoObjects.bGIngredientImages.Length; i++)
        {
            cityUnlockInfoObjects.bGIngredientImages[i].SetActive(false);
            cityUnlockInfoObjects.dishImages[i].SetActive(false);
        }
        switch (Global.cityID)
        {
            case 0:
                if (!OnBoarding.instance.onBoardingPlaying || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.statsOnBoarding)
                {
                    cityStateID = CityStateID.CITY0;
                    if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.statsOnBoarding)
                    {
                        OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.statsOnBoarding);
                        Global.isWelcomingOnBoardingDone = true;
                    }
                    // Tells the analytics payload that level selection comes next, then records
                    // the screen event.
                    Param3.nextAction = "GoToLevelSelection";
                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.location_stat_screen_shown);
                }



                break;
            case 1:
                if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY1;
                }
                else
                {
                    // Fills the unlock popup with both costs, the name, the description and the
                    // city's artwork. Here the download text is taken from downloadingTextString
                    // unchanged; some cases below replace its XX placeholder with a size string.
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.downloadingText.text = cityUnlockInfoObjects.downloadingTextString[Global.cityID];
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);

                    // The green unlock button appears once PlayerExperience.PL reaches the city's
                    // unlock level. If a city-unlock offer may show and either currency is below
                    // the cost, the pitch flag is set; OnClickCloseCityNotUnlockedPopUp clears it.
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            // Otherwise the grey button stays and the text names the required
                            // level. Example: a requirement of 12 gives the reqExpLvl text, 12, a
                            // line break and the toUnlock text.
                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }


                break;
            // Same unlock flow as case 1, except the XX placeholder in the download text is
            // replaced with a fixed size string; cases 3 and 4 do the same with their own sizes.
            case 2:
                if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY2;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize(cityUnlockInfoObjects.downloadingTextString[Global.cityID], "XX", "1.6 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }


                break;
            case 3:
                if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY3;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize(cityUnlockInfoObjects.downloadingTextString[Global.cityID], "XX", "1.4 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get("bakerStreet");
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);

                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }


                }
                break;

            case 4:
                if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY4;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize(cityUnlockInfoObjects.downloadingTextString[Global.cityID], "XX", "1.2 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get("sandwichStreet");
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }

                break;
            // Id 5 always shows the not-implemented popup here, whatever totalCitiesImplemented
            // says.
            case 5:
                cityNotImplementedName.text = Localization.Get(cityKeys[5]);
                cityNotImplementedDesc.text = Localization.Get(unlockPopUpText[5]);
                cityNotUnlockedPopUp.SetActive(true);

                break;
            // From id 6 up, totalCitiesImplemented is checked first; when it is below the id, only
            // the not-implemented popup opens.
            case 6:
                if (Global.totalCitiesImplemented < 6)
                {
                    Debug.Log("City 6 = " + Localization.Get(cityKeys[6]));
                    cityNotImplementedName.text = Localization.Get(cityKeys[6]);
                    cityNotImplementedDesc.text = Localization.Get(unlockPopUpText[6]);
                    cityNotUnlockedPopUp.SetActive(true);

                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY6;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = cityUnlockInfoObjects.downloadingTextString[Global.cityID];
                    cityUnlockInfoObjects.cityName.text = Localization.Get("bbqStreet");
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }

                }

                break;
            // Ids 7 to 11 pass the downloadableContent key itself to ReplaceLocalize instead of a
            // per-city string.
            case 7:
                if (Global.totalCitiesImplemented < 7)
                {
                   Debug.Log("City 7 = " + Localization.Get(cityKeys[7]));

                    cityNotImplementedName.text = Localization.Get(cityKeys[7]);
                    cityNotImplementedDesc.text = Localization.Get(unlockPopUpText[7]);
                    cityNotUnlockedPopUp.SetActive(true);
                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY7;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize("downloadableContent", "XX", "2.5 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }


                }

                break;
            case 8:
                if (Global.totalCitiesImplemented < 8)
                {
                    cityNotImplementedName.text = Localization.Get(cityKeys[8]);
                    cityNotImplementedDesc.text = Localization.Get(unlockPopUpText[8]);
                    cityNotUnlockedPopUp.SetActive(true);
                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY8;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize("downloadableContent", "XX", "2.5 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }
                break;
            // For ids 9 to 11 the not-implemented popup opens without setting its name and
            // description, so it keeps whatever text it last showed.
            case 9:
                if (Global.totalCitiesImplemented < 9)
                {
                    cityNotUnlockedPopUp.SetActive(true);
                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY9;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize("downloadableContent", "XX", "2.5 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }
                break;
            case 10:
                if (Global.totalCitiesImplemented < 10)
                {
                    cityNotUnlockedPopUp.SetActive(true);
                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY10;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize("downloadableContent", "XX", "2.5 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }
                break;
            case 11:
                if (Global.totalCitiesImplemented < 11)
                {
                    cityNotUnlockedPopUp.SetActive(true);
                }
                else if (Global.citiesUnlocked[Global.cityID])
                {
                    cityStateID = CityStateID.CITY11;
                }
                else
                {
                    cityUnlockInfoObjects.cityLockedPopUp.SetActive(true);
                    cityUnlockInfoObjects.coinsForUnlock.text = (Global.unlockCityCoinsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.gemsForUnlock.text = (Global.unlockCityGemsRequired[Global.cityID]).ToString();
                    cityUnlockInfoObjects.downloadingText.text = Localization.ReplaceLocalize("downloadableContent", "XX", "2.5 MB");
                    cityUnlockInfoObjects.cityName.text = Localization.Get(cityKeys[Global.cityID]);
                    cityUnlockInfoObjects.cityInfo1.text = Localization.Get(unlockPopUpText[Global.cityID]);
                    cityUnlockInfoObjects.bGIngredientImages[Global.cityID].SetActive(true);
                    cityUnlockInfoObjects.dishImages[Global.cityID].SetActive(true);
                    if (cityUnlockInfoObjects.cityLockedPopUp.activeInHierarchy)
                    {
                        if (PlayerExperience.PL >= Global.unlockCityExperienceLevel[Global.cityID])
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(false);
                            cityUnlockInfoObjects.unlockGreen.SetActive(true);
                            if (PitchSystem.CanShowCityUnlockedPitch)
                            {
                                if (GameManager.TC < Global.unlockCityCoinsRequired[Global.cityID] || GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
                                {
                                    PitchSystem.LockedCityTappedNotEnoughCurrency = true;
                                }
                            }
                        }
                        else
                        {
                            cityUnlockInfoObjects.unlockGray.SetActive(true);
                            cityUnlockInfoObjects.unlockGreen.SetActive(false);

                            cityUnlockInfoObjects.unlockInfoText.text = Localization.Get("reqExpLvl") + " " + Global.unlockCityExperienceLevel[Global.cityID] + "\n " + Localization.Get("toUnlock");
                        }
                    }
                }
                break;
            default:
                cityNotUnlockedPopUp.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Runs only when no level-up is pending and back is not disabled. It sets isBackDisabled,
    /// which this method never clears and which blocks further city, stat and menu taps. It then
    /// hides the stat screen, flags level selection as the next screen and starts the cloud
    /// transition. Every city id plays the same tap sound; NOWHERE plays the disabled one.
    /// </summary>
    private void ChangeCity(CityStateID cityState)
    {

        if (Global.isPlayerLevelUp)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }
        if (MenuSystem.isBackDisabled)
        {
            return;
        }

        MenuSystem.isBackDisabled = true;
        HideStatScreen();
        LoadLevelSelectionScreen();
        MenuSystem.instance.CloudStateTransition(0);
        switch (cityState)
        {
            case CityStateID.CITY0:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
                break;
            case CityStateID.CITY1:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
                break;
            case CityStateID.CITY2:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
                break;
            case CityStateID.CITY3:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
                break;
            case CityStateID.CITY4:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
                break;
            case CityStateID.CITY5:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

                break;
            case CityStateID.CITY6:
            case CityStateID.CITY7:
            case CityStateID.CITY8:
            case CityStateID.CITY9:
            case CityStateID.CITY10:
            case CityStateID.CITY11:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

                break;
            case CityStateID.NOWHERE:
                SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
                break;
        }
    }

    /// <summary>
    /// Entry point for a city's stat screen. The heading is synced with the challenge panel before
    /// any guard, so it updates even when the call is refused. Disabled back, a locked city or an
    /// unfinished welcome onboarding refuses the call. For ids 2 to 5 the city images start
    /// loading, and DisplayStatScreen then waits for that city's bundle.
    /// </summary>
    public void SetStatScreen(int cityID)
    {
        if (stats.challangestatScreen.activeSelf)
        {
            stats.statsScreenHeading.gameObject.SetActive(false);
        }
        else
        {
            stats.statsScreenHeading.gameObject.SetActive(true);
        }

        if (MenuSystem.isBackDisabled)
        {
            return;
        }

        if (!Global.citiesUnlocked[cityID])
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }

        if (!Global.isWelcomingOnBoardingDone)
        {
            return;
        }
        Global.cityID = cityID;
        if (Global.cityID > 1)
        {
            if (Global.cityID == 2 || Global.cityID == 3 || Global.cityID == 4 || Global.cityID == 5)
            {
                StartCoroutine(Game.instance.LoadCityImages(Global.cityID));
            }
        }

        StartCoroutine(DisplayStatScreen(cityID));
    }


    /// <summary>
    /// Builds the stat screen for cityID. It first waits, then reloads achievements, missions and
    /// upgrade levels. It fills the heading, challenge panel, progress bars, star counts and daily
    /// bonus, and finally decides which upgrade buttons, indicators and onboarding steps show. The
    /// inner test uses Global.cityID, which SetStatScreen sets to the same id.
    /// </summary>
    public IEnumerator DisplayStatScreen(int cityID)
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        if (cityID > 1)
        {
            if (Global.cityID == 2 || Global.cityID == 3 || Global.cityID == 4 || Global.cityID == 5)
            {
                // If that bundle never loads, the coroutine keeps waiting and the screen does not
                // open.
                yield return new WaitUntil(() => Game.myBundle[cityID] != null);
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }

        CustomAchievementsManager.instance.LoadCustomAchievements();
        MissionSystemManager.instance.LoadMission();
        UpgradeManager.CalculateProgressForAll();
        UpgradeManager.CalculateUpgradeAffected();

        // Heading key per city id; ids 9 to 11 reuse the bbqStreet key.
        switch (cityID)
        {
            case 0:
                stats.statsScreenHeading.text = Localization.Get("pastaStreet");
                break;
            case 1:
                stats.statsScreenHeading.text = Localization.Get("pizzaStreet");
                break;
            case 2:
                stats.statsScreenHeading.text = Localization.Get("texMexStreet");
                break;
            case 3:
                stats.statsScreenHeading.text = Localization.Get("bakerStreet");
                break;
            case 4:
                stats.statsScreenHeading.text = Localization.Get("sandwichStreet");
                break;
            case 5:
                stats.statsScreenHeading.text = Localization.Get("orientalStreet");
                break;
            case 6:
                stats.statsScreenHeading.text = Localization.Get("bbqStreet");
                break;
            case 7:
                stats.statsScreenHeading.text = Localization.Get("breakfastStreet");
                break;
            case 8:
                stats.statsScreenHeading.text = Localization.Get("waffleStreet");
                break;
            case 9:
                stats.statsScreenHeading.text = Localization.Get("bbqStreet");
                break;
            case 10:
                stats.statsScreenHeading.text = Localization.Get("bbqStreet");
                break;
            case 11:
                stats.statsScreenHeading.text = Localization.Get("bbqStreet");
                break;

        }
        UpgradeManager.UpdateUpgradeLevelAppliance();
        UpgradeManager.UpdateUpgradeLevelIngredients();
        UpgradeManager.UpdateUpgradeLevelProduct();
        UpgradeManager.CalculateProgressForAll();
        UpgradeManager.CalculateUpgradeAffected();


        // Clearing both flags for every city with a running timer lets older StartDailyBonusTimer
        // coroutines leave their loop on their next tick. The shown city's timer is restarted
        // below.
        for (int i = 0; i < Global.citiesUnlocked.Length; i++)
        {
            if (isDailyBonustimerstarted[i])
            {
                isDailyBonustimerstarted[i] = false;
                isDailyBonustimerRunning[i] = false;
            }
        }
        Global.LoadDailyBonus();

        downloadCityPopup.SetActive(false);
        noInternetDownloadCityPopup.SetActive(false);
        internetDownloadCityPopup.SetActive(false);
        stats.statsScreenIngredientImage1.sprite = statScreenIngredientImage[Global.cityID].ingredient1;
        stats.statsScreenIngredientImage2.sprite = statScreenIngredientImage[Global.cityID].ingredient2;
        stats.statScreenFoodPriceIncreaseIngredientImage.sprite = statScreenIngredientImage[Global.cityID].ingredient1;

        stats.chalangeText.text = Localization.Get("challenge1");
        stats.carnivalText.text = Localization.Get("carnival1");



        stats.statScreen.SetActive(true);
        if (stats.challangestatScreen.activeSelf)
        {
            stats.statsScreenHeading.gameObject.SetActive(false);
        }
        else
        {
            stats.statsScreenHeading.gameObject.SetActive(true);
        }
        // The challenge panel shows only for a city whose challenge is both unlocked and enabled.
        // Challenge levels also use one block per city, and only leading starred levels count.
        // Example: stars on levels 1, 2 and 4 give 2/15 and light two road images.
        if (Global.isChallangeUnlocked[Global.cityID] && Global.isChallengeEnabled[Global.cityID])
        {
            stats.challangestatScreen.SetActive(true);
            stats.coinReward.text = (Global.challengeCoinRewarded[Global.cityID]).ToString();
            stats.gemReward.text = (Global.challengeGemRewarded[Global.cityID]).ToString();

            Global.LoadChallangeStarsAchievedPerLevel();
            Global.LoadChallangeCurrentLevelOfCities();

            int challengeStartIndex = Global.cityID * Global.totalChallengeLevelsPerCity[Global.cityID];
            int challengeEndIndex = challengeStartIndex + Global.totalChallengeLevelsPerCity[Global.cityID];
            int count = 0;
            for (int i = challengeStartIndex; i < challengeEndIndex; i++)
            {
                if (Global.starsAchievedPerChallangeLevel[i] > 0)
                {

                    stats.challangeStatRoadImg[count].sprite = stats.challangeStarImg;
                    count++;
                    stats.completeLevelstext.text = (count + "/15").ToString();

                }
                else
                {
                    break;
                }

            }


        }
        else
        {
            stats.challangestatScreen.SetActive(false);
        }




        // Repeated after the panel state may have changed, so the heading stays hidden whenever
        // the challenge panel is visible.
        if (stats.challangestatScreen.activeSelf)
        {
            stats.statsScreenHeading.gameObject.SetActive(false);
        }
        else
        {
            stats.statsScreenHeading.gameObject.SetActive(true);
        }

        // Progress values are fractions from 0 to 1, and the text truncates to a whole percent;
        // 0.456 shows 45%.
        stats.foodUpgradeBar.fillAmount = UpgradeManager.currentFoodUpgradeProgress;
        stats.foodUpgradeText.text = (int)(UpgradeManager.currentFoodUpgradeProgress * 100) + "%";
        stats.priceIncreasedBar.fillAmount = UpgradeManager.currentPriceIncreasedProgress;
        stats.priceIncreasedText.text = (int)(UpgradeManager.currentPriceIncreasedProgress * 100) + "%";
        stats.timeDecreasedBar.fillAmount = UpgradeManager.currentTimeDecreasedProgress;
        stats.timeDecreasedText.text = (int)(UpgradeManager.currentTimeDecreasedProgress * 100) + "%";
        stats.exteriorUpgradeBar.fillAmount = UpgradeManager.interiorCurrentUpgradeProgress;
        stats.exteriorUpgradeText.text = (int)(UpgradeManager.interiorCurrentUpgradeProgress * 100) + "%";
        stats.waitTimeProgressBar.fillAmount = UpgradeManager.currentWaitTimeProgress;
        stats.waitTimeProgressText.text = (int)(UpgradeManager.currentWaitTimeProgress * 100) + "%";
        stats.extraCustomerProgressBar.fillAmount = UpgradeManager.currentExtraCustomerProgress;
        stats.extraCustomerProgressText.text = (int)(UpgradeManager.currentExtraCustomerProgress * 100) + "%";
        stats.tipTimeProgressBar.fillAmount = UpgradeManager.currentTipTimeProgress;
        stats.tipTimeProgressText.text = (int)(UpgradeManager.currentTipTimeProgress * 100) + "%";
        stats.tipAmountProgressBar.fillAmount = UpgradeManager.currentTipAmountProgress;
        stats.tipAmountProgressText.text = (int)(UpgradeManager.currentTipAmountProgress * 100) + "%";
        stats.missionProgressBar.fillAmount = MissionSystemManager.missionCompletedProgress;
        stats.missionProgressText.text = (int)(MissionSystemManager.missionCompletedProgress * 100) + "%";
        stats.achievementProgressBar.fillAmount = CustomAchievementsManager.achievementCompletedProgress;
        stats.achievementProgressText.text = (int)(CustomAchievementsManager.achievementCompletedProgress * 100) + "%";

        // Star tally over the city's level block, using the same layout as CalculateStarsAchieved.
        // levelCompleted counts levels with any stars, and a value outside 0 to 3 falls in no
        // bucket. Each bar is a share of all levels: 8 three-star levels out of 20 fill that bar
        // to 0.4.
        int startIndex = cityID * Global.totalLevelsPerCity[cityID];
        int threeStars = 0;
        int twoStars = 0;
        int oneStar = 0;
        int zeroStar = 0;
        levelCompleted = 0;
        for (int i = startIndex; i < startIndex + Global.totalLevelsPerCity[cityID]; i++)
        {
            switch (Global.starsAchievedPerLevel[i])
            {
                case 3:
                    threeStars++;
                    levelCompleted++;
                    break;
                case 2:
                    twoStars++;
                    levelCompleted++;
                    break;
                case 1:
                    oneStar++;
                    levelCompleted++;
                    break;
                case 0:
                    zeroStar++;
                    break;
            }
        }

        float threeStarProgress = (float)threeStars / (float)Global.totalLevelsPerCity[cityID];
        float twoStarProgress = (float)twoStars / (float)Global.totalLevelsPerCity[cityID];
        float oneStarProgress = (float)oneStar / (float)Global.totalLevelsPerCity[cityID];
        float zeroStarProgress = (float)zeroStar / (float)Global.totalLevelsPerCity[cityID];
        stats.levelCompletedWith3StarsBar.fillAmount = threeStarProgress;
        stats.levelCompletedWith3StarsText.text = threeStars.ToString();
        stats.levelCompletedWith2StarsBar.fillAmount = twoStarProgress;
        stats.levelCompletedWith2StarsText.text = twoStars.ToString();
        stats.levelCompletedWith1StarBar.fillAmount = oneStarProgress;
        stats.levelCompletedWith1StarText.text = oneStar.ToString();
        stats.levelWithoutAnyStarBar.fillAmount = zeroStarProgress;
        stats.levelWithoutAnyStarText.text = zeroStar.ToString();
        stats.levelCompletedText.text = levelCompleted + "/" + Global.totalLevelsPerCity[cityID];

        // The daily bonus is the city's base plus per-level amounts from the table. Example for
        // city 0: 2 one-star, 3 two-star and 5 three-star levels give 50 + 2×4 + 3×6 + 5×8 = 116.
        Global.dailyBonusAmount[cityID] = defaultDailyBonusAmount[cityID] +
                (dailyBonusAmountBasedOnStarsAchieved[cityID, 1] * oneStar) +
                (dailyBonusAmountBasedOnStarsAchieved[cityID, 2] * twoStars) +
                (dailyBonusAmountBasedOnStarsAchieved[cityID, 3] * threeStars);


        // Every per-star entry in columns 1 to 3 is positive, so a total equal to the base means
        // no level has stars. The timer and claim button then hide and the amount shows 0.
        if (Global.dailyBonusAmount[cityID] == defaultDailyBonusAmount[cityID])
        {
            stats.dailyBonusTimer.gameObject.SetActive(false);
            stats.dailyBonusTimerProgressBar.gameObject.SetActive(false);
            stats.dailyBonusTimerProgressBarBG.gameObject.SetActive(false);
            stats.dailyBonusClaimButton.SetActive(false);
            stats.dailyBonusAmountText.text = "0";

        }
        else
        {
            stats.dailyBonusAmountText.text = Global.dailyBonusAmount[cityID].ToString();
            // While the 24 hours are not over, the timer shows. A saved start time resumes the
            // countdown. Without one, the countdown starts now, and the start time is saved first
            // so it survives a restart.
            if (!isDailyBonustimerEnd[cityID])
            {
                stats.dailyBonusClaimButton.SetActive(false);
                stats.dailyBonusTimer.gameObject.SetActive(true);

                stats.dailyBonusTimerProgressBar.gameObject.SetActive(true);
                stats.dailyBonusTimerProgressBarBG.gameObject.SetActive(true);


                if (!isDailyBonustimerstarted[Global.cityID] && !string.IsNullOrEmpty(Global.dailyBonusTimer[Global.cityID]))
                {
                    isDailyBonustimerRunning[Global.cityID] = true;
                    StartCoroutine(StartDailyBonusTimer(Global.cityID));
                }
                else if (!isDailyBonustimerstarted[Global.cityID] && string.IsNullOrEmpty(Global.dailyBonusTimer[Global.cityID]))
                {
                    isDailyBonustimerRunning[Global.cityID] = true;
                    Global.dailyBonusTimer[Global.cityID] = System.DateTime.Now.ToString();
                    Global.SaveDailyBonus();
                    StartCoroutine(StartDailyBonusTimer(Global.cityID));
                }
                if (!Global.isStatEarningInfoOnBoardingDone)
                {
                    dailyBonusOnBoardingText.text = Global.dailyBonusAmount[cityID].ToString();
                }
            }
            else
            {
                // The countdown is over, so only the claim button shows.
                stats.dailyBonusClaimButton.SetActive(true);

                stats.dailyBonusTimer.gameObject.SetActive(false);
                stats.dailyBonusTimerProgressBar.gameObject.SetActive(false);
                stats.dailyBonusTimerProgressBarBG.gameObject.SetActive(false);
                if (!Global.isStatEarningInfoOnBoardingDone)
                {
                    dailyBonusOnBoardingText.text = Global.dailyBonusAmount[cityID].ToString();
                }
            }
        }


        // Moves the first-visit onboarding from the city hint to the stat-screen step after 1.2
        // seconds.
        if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.ourFirstStop)
        {
            OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.ourFirstStop);
            StartCoroutine(OnBoarding.instance.DisplayOnBoardingAfterDelay(InGameBoardingIDs.statsOnBoarding, 1.2f));
        }

        // Each of these four scans stops at the first upgrade still below its max level.
        bool allIngredientsDone = true;
        for (int i = 0; i < UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade.Length; i++)
        {
            if (UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[i].upgradeLevel != UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[i].maxUpgradeLevel)
            {
                allIngredientsDone = false;
                break;
            }
        }
        bool allProductsDone = true;
        for (int i = 0; i < UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade.Length; i++)
        {
            // Products whose productID is 8, 9 or 10 are left out of the completion check.
            switch (UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[i].productID)
            {
                case 8:
                case 9:
                case 10:
                    continue;
            }
            if (UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[i].upgradeLevel != UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[i].maxUpgradeLevel)
            {
                allProductsDone = false;
                break;
            }
        }
        bool allAppliancesDone = true;
        for (int i = 0; i < UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade.Length; i++)
        {
            if (UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[i].upgradeLevel != UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[i].maxUpgradeLevel)
            {
                allAppliancesDone = false;
                break;
            }
        }
        bool allExteriorDone = true;
        for (int i = 0; i < UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade.Length; i++)
        {
            if (UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[i].upgradeLevel != UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[i].maxUpgradeLevel)
            {
                allExteriorDone = false;
                break;
            }
        }

        // Button 0 hides only when ingredients, products and appliances are all at max; button 1
        // hides when the exterior is at max. City 0 shows them only after the upgrade onboarding,
        // or once latestLevelUnlocked is above 1 and GameManager.TC covers upgradeCostCoins[1] of
        // appliance 2. The first time they appear there, the upgrade info onboarding starts.
        for (int i = 0; i < upgradeButtons.Length; i++)
        {
            switch (Global.cityID)
            {

                case 0:
                    if (Global.isUpgradeScreenOnBoardingDone || (Global.latestLevelUnlocked[cityID] > 1 && GameManager.TC >= UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[2].upgradeCostCoins[1]))
                    {

                        if (i == 0)
                        {
                            if (allIngredientsDone && allProductsDone && allAppliancesDone)
                            {
                                upgradeButtons[i].SetActive(false);
                            }
                            else
                            {
                                upgradeButtons[i].SetActive(true);
                            }
                        }
                        else
                        {
                            if (allExteriorDone)
                            {
                                upgradeButtons[i].SetActive(false);
                            }
                            else
                            {
                                upgradeButtons[i].SetActive(true);
                            }
                        }

                        if (!Global.isStatUpgradeInfoOnBoardingDone && !OnBoarding.instance.onBoardingPlaying)
                        {
                            OnBoarding.instance.onBoardingPlaying = true;
                            OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.statsInteriorUpgradeInfo);
                        }
                    }
                    else
                    {
                        upgradeButtons[i].SetActive(false);
                    }
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                    if (i == 0)
                    {
                        if (allIngredientsDone && allProductsDone && allAppliancesDone)
                        {
                            upgradeButtons[i].SetActive(false);
                        }
                        else
                        {
                            upgradeButtons[i].SetActive(true);
                        }
                    }
                    else
                    {
                        if (allExteriorDone)
                        {
                            upgradeButtons[i].SetActive(false);
                        }
                        else
                        {
                            upgradeButtons[i].SetActive(true);
                        }
                    }
                    break;
            }
        }

        // The indicators first follow the buttons' visibility; the stat screen was activated
        // above, so activeInHierarchy reflects the buttons. The two calls that follow recompute
        // both indicators from what the player can afford.
        if (!upgradeButtons[0].activeInHierarchy)
        {
            stats.exteriorUpgradeIndicator.SetActive(false);
            stats.exteriorUpgradeButtonAnimator.enabled = false;
        }
        else
        {
            if (!stats.exteriorUpgradeIndicator.activeInHierarchy)
            {
                stats.exteriorUpgradeIndicator.SetActive(true);
                stats.exteriorUpgradeButtonAnimator.enabled = true;
            }
        }
        if (!upgradeButtons[1].activeInHierarchy)
        {
            stats.foodUpgradeIndicator.SetActive(false);
            stats.foodUpgradeButtonAnimator.enabled = false;
        }
        else
        {
            if (!stats.foodUpgradeIndicator.activeInHierarchy)
            {
                stats.foodUpgradeIndicator.SetActive(true);
                stats.foodUpgradeButtonAnimator.enabled = true;
            }
        }

        SetExteriorUpgradeButtonIndicatorOnStatScreen();
        SetFoodUpgradeButtonIndicatorOnStatScreen();

        // The earning-info onboarding starts only when the claim button is showing and no other
        // onboarding plays.
        if (stats.dailyBonusClaimButton.activeSelf && !Global.isStatEarningInfoOnBoardingDone && !OnBoarding.instance.onBoardingPlaying)
        {
            OnBoarding.instance.onBoardingPlaying = true;
            OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.statsEarningInfo);
        }


    }

    /// <summary>
    /// Also records city selection as the state that opened the next screen and sets the analytics
    /// action. ChangeCity calls it before every transition.
    /// </summary>
    public void HideStatScreen()
    {
        stats.statScreen.SetActive(false);
        Global.invokedFromState = "CitySelectionScreen";
        Param3.nextAction = "GoBackToCitySelection";
        AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.location_stat_screen_shown);
    }

    /// <summary>
    /// Ignored while onboarding plays. After closing, a pending all-levels-complete flag is cleared
    /// and the cruise onboarding check runs instead.
    /// </summary>
    public void OnClickHideStatButton()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        if (!OnBoarding.instance.onBoardingPlaying)
        {
            HideStatScreen();

            if (Global.allLevelComplete)
            {
                Global.allLevelComplete = false;
                ShowCruiseRoyaleOnBoarding();
            }
        }



    }


    /// <summary>
    /// Pays out the daily bonus for Global.cityID and restarts its 24-hour countdown. The new start
    /// time is saved before the payout. The started flag is cleared so the coroutine started at the
    /// end takes the new time on its first tick. For city 5 each payout also adds to a running sum,
    /// and the mission check fires every time that sum is 1000 or more.
    /// </summary>
    public void OnClickDailyBonusClaimButton()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

        stats.dailyBonusClaimButton.SetActive(false);
        stats.dailyBonusTimer.gameObject.SetActive(true);
        stats.dailyBonusTimerProgressBar.gameObject.SetActive(true);
        stats.dailyBonusTimerProgressBarBG.gameObject.SetActive(true);
        Global.dailyBonusTimer[Global.cityID] = System.DateTime.Now.ToString();
        Global.SaveDailyBonus();
        isDailyBonustimerEnd[Global.cityID] = false;
        Global.totalCoinsEarnedThroughoutTheGame += Global.dailyBonusAmount[Global.cityID];
        isDailyBonustimerstarted[Global.cityID] = false;
        GameManager.TC += Global.dailyBonusAmount[Global.cityID];

        if (Global.cityID == 5)
        {
            Global.TotalDailyCoinCollectInAsianStreat += Global.dailyBonusAmount[Global.cityID];
            if (Global.TotalDailyCoinCollectInAsianStreat >= 1000)
            {
                MissionSystemManager.instance.CheckMissionSet6(Mission6Ids.ClaimATotalOf1000CoinsAsDailyIncomeFromTheStatisticsWindow);
            }
        }
        MainMenuState.instance.UpdateTreasury();
        // Animates 10 coin sprites from the claim button to the coin target. The count is visual
        // only; the amount was added above.
        GenerateCollectableCoins.instance.GenerateCoins(10, stats.dailyBonusClaimButton.transform.position, InAppPurchaseScript.instance.coinTargetPos.position);

        // If this claim was the earning-info onboarding step, that step ends. The upgrade info
        // step follows under the same conditions the stat screen uses.
        if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.statsEarningInfo)
        {
            OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.statsEarningInfo);
            OnBoarding.instance.onBoardingPlaying = false;
            if (!Global.isStatUpgradeInfoOnBoardingDone && Global.latestLevelUnlocked[Global.cityID] > 1 && GameManager.TC >= UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[2].upgradeCostCoins[1])
            {
                OnBoarding.instance.onBoardingPlaying = true;
                OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.statsInteriorUpgradeInfo);
            }
        }

        isDailyBonustimerRunning[Global.cityID] = true;

        StartCoroutine(StartDailyBonusTimer(Global.cityID));
    }
    /// <summary>
    /// Ticks once a second while isDailyBonustimerRunning[cityID] stays true. Each tick recomputes
    /// the time left from the saved start string and the device clock, so the countdown survives
    /// restarts. Example: a start 23 h 30 min ago shows 00:30:00 and fills the bar to 84600 / 86400
    /// ≈ 0.98. At or past zero, the claim button shows if the bonus is above the base, and the
    /// timer and bar hide; the loop keeps running.
    /// </summary>
    public IEnumerator StartDailyBonusTimer(int cityID)
    {
        while (isDailyBonustimerRunning[cityID])
        {
            if (!string.IsNullOrEmpty(Global.dailyBonusTimer[cityID]))
            {
                isDailyBonustimerstarted[cityID] = true;
                DateTime periodStart = Convert.ToDateTime(Global.dailyBonusTimer[cityID]);
                TimeSpan totalTime = TimeSpan.FromHours(24);

                TimeSpan elapsedTime = (DateTime.Now - periodStart);
                TimeSpan timeLeft = totalTime - elapsedTime;
                // These are TimeSpan components, not totals. Once more than 24 hours have passed
                // they become negative, which the end test below accepts.
                int hourRemaing = timeLeft.Hours;
                int minRemaing = timeLeft.Minutes;
                int secRemaing = timeLeft.Seconds;

                string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hourRemaing, minRemaing, secRemaing);
                float elapsedSeconds = (elapsedTime.Hours * 3600 + elapsedTime.Minutes * 60 + elapsedTime.Seconds);
                float dailyBonusDurationInSec = 24 * 3600;
                // The null checks let a tick skip UI objects that no longer exist.
                if (stats.dailyBonusTimer != null)
                {
                    stats.dailyBonusTimer.text = timeRemaining;
                }

                if (stats.dailyBonusTimerProgressBar != null)
                {
                    stats.dailyBonusTimerProgressBar.fillAmount = elapsedSeconds / dailyBonusDurationInSec;
                }

                if (hourRemaing <= 0 && minRemaing <= 0 && secRemaing <= 0)
                {
                    if (Global.dailyBonusAmount[cityID] != defaultDailyBonusAmount[cityID])
                    {
                        isDailyBonustimerEnd[cityID] = true;
                        if (stats.dailyBonusClaimButton != null)
                        {
                            stats.dailyBonusClaimButton.SetActive(true);
                        }

                    }
                    else
                    {
                        if (stats.dailyBonusClaimButton != null)
                        {
                            stats.dailyBonusClaimButton.SetActive(false);
                        }

                    }
                    if (stats.dailyBonusTimer != null)
                    {
                        stats.dailyBonusTimer.gameObject.SetActive(false);
                    }

                    if (stats.dailyBonusTimerProgressBar != null)
                    {
                        stats.dailyBonusTimerProgressBar.gameObject.SetActive(false);
                    }
                }
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Index 0 to 2 picks the help text; any other index opens the popup with its previous text.
    /// </summary>
    public void OnClickShowHelpPopUp(int index)
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        switch (index)
        {
            case 0:
                stats.infoText.text = Localization.Get("earnReward24hrs");
                break;
            case 1:
                stats.infoText.text = Localization.Get("upgradeAdvantage");
                break;
            case 2:
                stats.infoText.text = Localization.Get("purchaseAndUpgradeTo");
                break;
        }

        stats.levelRewardPopUp.SetActive(true);
    }

    public void OnClickCloseHelpPopUp()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        stats.levelRewardPopUp.SetActive(false);
    }

    /// <summary>
    /// Closes both city popups. A set pitch flag is only cleared; otherwise a pending
    /// all-levels-complete flag hands over to the cruise onboarding.
    /// </summary>
    public void OnClickCloseCityNotUnlockedPopUp() {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        cityNotUnlockedPopUp.SetActive(false);
        cityUnlockInfoObjects.cityLockedPopUp.SetActive(false);
        if (PitchSystem.LockedCityTappedNotEnoughCurrency)
        {
            PitchSystem.LockedCityTappedNotEnoughCurrency = false;
        }
        else
        {
            if (Global.allLevelComplete)
            {
                Global.allLevelComplete = false;
                ShowCruiseRoyaleOnBoarding();
            }
        }
    }

    public void PlayDisableSound()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
    }

    /// <summary>
    /// Buys Global.cityID when GameManager.TC and TG are at least the coin and gem costs. On
    /// success the city is marked unlocked and latest, the cards are redrawn, both costs are
    /// deducted, gem spend is added for achievements, and city details are saved. The stat screen
    /// and challenge selection follow, unless an all-levels-complete flag is pending and the cruise
    /// onboarding still has to show.
    /// </summary>
    public void OnClickUnlockCityButton()
    {
        if (GameManager.TC >= Global.unlockCityCoinsRequired[Global.cityID] && GameManager.TG >= Global.unlockCityGemsRequired[Global.cityID])
        {
            Global.citiesUnlocked[Global.cityID] = true;
            Global.LatestUnlockedCityID = Global.cityID;
            CheckCities();
            cities[Global.cityID].itemLocked.SetActive(!Global.citiesUnlocked[Global.cityID]);
            cities[Global.cityID].itemUnlocked.SetActive(Global.citiesUnlocked[Global.cityID]);
            GameManager.TC -= Global.unlockCityCoinsRequired[Global.cityID];
            GameManager.TG -= Global.unlockCityGemsRequired[Global.cityID];
            Global.totalGemsSpent += Global.unlockCityGemsRequired[Global.cityID];
            GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.spend50Gems);
            GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.Spend2000diamonds);
            cityNotUnlockedPopUp.SetActive(false);
            cityUnlockInfoObjects.cityLockedPopUp.SetActive(false);
            MainMenuState.instance.UpdateTreasury();
            Global.SaveCityDetails();
            if (Global.allLevelComplete)
            {
                Global.allLevelComplete = false;
                if (PlayerExperience.PL >= Global.unlockCasinoExperienceLevel && Global.isCruiseRoyaleOnBoardingDone)
                {
                    SetStatScreen(Global.cityID);
                    GetCityIDForEnableChallenge();
                }
                else
                {
                    ShowCruiseRoyaleOnBoarding();
                }
            }
            else
            {
                SetStatScreen(Global.cityID);
                GetCityIDForEnableChallenge();
            }
        }
        else
        {
            // On failure, storeID tells OnStoreClick which store tab to open: 1 when only gems are
            // short, 0 when coins are short, including when both are.
            string displayText = null;
            if (GameManager.TC >= Global.unlockCityCoinsRequired[Global.cityID] && GameManager.TG < Global.unlockCityGemsRequired[Global.cityID])
            {
                displayText = Localization.Get("notEnoughGems");
                storeID = 1;
            }
            else
            {
                displayText = Localization.Get("notEnoughCoins");
                storeID = 0;
            }

            MainMenuState.instance.DisplayTextPopUp(true, displayText, true, 0);
            storeOkButton.SetActive(true);
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
        }
    }

    /// <summary>
    /// Opens the store on the tab chosen by the last failed purchase; refused during a level-up.
    /// </summary>
    public void OnStoreClick()
    {
        if (Global.isPlayerLevelUp)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }


        MenuSystem.instance.gameObject.GetComponent<StoreMenuState>().OnClickStoreState();
        MenuSystem.instance.gameObject.GetComponent<StoreMenuState>().OnClickChooseInApp(storeID);
        storeOkButton.SetActive(false);
    }

    /// <summary>
    /// The fortune wheel and the cruise ship are shown or hidden together.
    /// </summary>
    private void SetFortuneWheel(bool isActive)
    {
        fortuneWheelGameObject.SetActive(isActive);
        cruiseRoyalShip.SetActive(isActive);
    }


    /// <summary>
    /// Counts down the challenge of cityID once a second while it is unlocked and not completed.
    /// The start is the saved challenge timer string and the length is challangeElapsedTime hours.
    /// Elapsed time uses the server clock when online, else the device clock. Days fold into hours:
    /// 1 day 6 h 5 min left shows 30:05:00, and with 96 hours the bar is 108300 / 345600 ≈ 0.31.
    /// </summary>
    public IEnumerator StartChallangeTimer(int cityID)
    {
        while (Global.isChallangeUnlocked[cityID] && !Global.isChallangeCompleted[cityID])
        {

            if (!string.IsNullOrEmpty(Global.challangeTimer[cityID]))
            {
                isChallangedtimerstarted = true;
                Global.IsChallengeTimerStarted = true;
                DateTime latestChallangeTime = Convert.ToDateTime(Global.challangeTimer[cityID]);

                TimeSpan totalTime = TimeSpan.FromHours(Global.challangeElapsedTime);
                TimeSpan elapsedTime;

                if (MenuSystem.CheckInternetConnection())
                {
                    elapsedTime = SessionHandler.instance.currentTimeFromServer - latestChallangeTime;
                }
                else
                {
                    elapsedTime = DateTime.Now - latestChallangeTime;
                }

                timeFromChallengeUnlockedForAnalytic = elapsedTime.Hours;
                TimeSpan timeLeft = totalTime - elapsedTime;

                int hour = timeLeft.Hours + (timeLeft.Days * 24);
                int min = timeLeft.Minutes;
                int sec = timeLeft.Seconds;
                string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
                float remainingSeconds = (hour * 3600 + min * 60 + sec);
                float challengeDurationInSec = Global.challangeElapsedTime * 3600;
                // The countdown goes to the stat screen and city card only while this state is
                // current. While level selection or the upgrade menu is current, it is handed to
                // LevelSelection as text.
                if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
                {
                    stats.challangeTimer.text = timeRemaining;
                    cities[cityID].TimeText.text = timeRemaining;
                    stats.challangeTimerProgressBar.fillAmount = remainingSeconds / challengeDurationInSec;
                }
                if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState || MenuSystem.instance.CurrentStateID == StateID.UpgradeMenuState)
                {
                    LevelSelection.challengeTimeRemaining = timeRemaining;
                }

                // Counts leading starred challenge levels, the same way DisplayStatScreen does.
                int completedChallengeLevels = 0;
                int challengeStartIndex = cityID * Global.totalChallengeLevelsPerCity[cityID];
                for (int i = challengeStartIndex; i < challengeStartIndex + Global.totalChallengeLevelsPerCity[cityID]; i++)
                {
                    if (Global.starsAchievedPerChallangeLevel[i] > 0)
                    {
                        completedChallengeLevels++;
                    }
                    else
                    {
                        break;
                    }
                }

                // The challenge ends when time runs out or 15 levels are done. Completion sets the
                // completed flag, which ends the loop. A timeout in city selection calls
                // ChallengeTimerEnd, which locks the chosen challenge city. In level selection or
                // an upgrade screen only the finish popup opens, and the loop keeps ticking.
                if ((hour <= 0 && min <= 0 && sec <= 0) || (completedChallengeLevels >= 15))
                {

                    isChallengeTimerEnd = true;
                    Global.IsChallengeTimerStarted = false;

                    if (completedChallengeLevels >= 15)
                    {
                        Global.isChallangeCompleted[cityID] = true;
                        AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.challenge_completed);
                    }
                    else
                    {
                        Debug.Log("Timer Ends Here if challenge started");
                        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
                        {
                            ChallengeTimerEnd();
                            ChallengeOverPopUp();
                        }
                        else if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState || MenuSystem.instance.CurrentStateID == StateID.UpgradeMenuState || MenuSystem.instance.CurrentStateID == StateID.ExteriorUpgradeState)
                        {
                            ChallengeOverPopUp();
                        }
                    }
                    Global.SaveChallengeCityDetails();
                }
            }


            yield return new WaitForSeconds(1);
        }
    }


    /// <summary>
    /// Retires the chosen challenge: clears enabled and unlocked, hides its button, badge and stat
    /// panel, and saves the timer-end flag. The id moves into preCityIDForEnableChallenge and the
    /// current id resets to -1; notification flags are cleared and everything is saved. Nothing
    /// happens when no city is chosen, and exceptions are only logged. CheckChallengeTrigger later
    /// uses the previous id to show the finish popup and pick the next city.
    /// </summary>
    public void ChallengeTimerEnd()
    {


        Debug.Log("CHALLENGE TIMER END CALLED");
        if (Global.cityIDForEnableChallenge != -1)
        {
            Debug.Log("Global.challangeTimer[Global.cityIDForEnableChallenge] = "+ Global.challangeTimer[Global.cityIDForEnableChallenge]);
            Debug.Log("Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] = "+ Global.isChallangeUnlocked[Global.cityIDForEnableChallenge]);
        }
        try
        {
            Debug.Log("Timer End Called");

            if (Global.cityIDForEnableChallenge != -1)
            {
                timeFromChallengeUnlockedForAnalytic = 0;
                Global.IsChallengeTimerStarted = false;
                Global.isChallengeEnabled[Global.cityIDForEnableChallenge] = false;
                Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] = false;
                if (cities[Global.cityIDForEnableChallenge].challangeButton.activeSelf)
                {
                    cities[Global.cityIDForEnableChallenge].challangeButton.SetActive(false);
                }
                Global.isChallangedtimerEnd[Global.cityIDForEnableChallenge] = true;
                Global.SaveChallangedtimerEnd(Global.cityIDForEnableChallenge);
                stats.challangestatScreen.SetActive(false);
                cities[Global.cityIDForEnableChallenge].challangeImage.SetActive(false);
                cities[Global.cityIDForEnableChallenge].totalLevelsText.transform.parent.transform.gameObject.SetActive(true);
                Global.preCityIDForEnableChallenge = Global.cityIDForEnableChallenge;
                Global.notificationDateForChallenge[Global.cityIDForEnableChallenge] = string.Empty;
                Global.cityIDForEnableChallenge = -1;
                NotificationManager.firedChallengeNotification1 = false;
                NotificationManager.firedChallengeNotification2 = false;
                Global.SaveChallangeTimer();
                Global.SaveChallengeCityDetails();
            }

        }
        catch (Exception e)
        {
            Debug.Log("Exception:  " + e.Message);
        }
    }

    /// <summary>
    /// Cancels an active, uncompleted challenge, only from city selection or settings and only
    /// while Global.cityID is 0. Unlike ChallengeTimerEnd, it leaves preCityIDForEnableChallenge
    /// and the in-memory end flag unchanged, so it does not set up the finish popup. It ends by
    /// rebuilding the challenge UI.
    /// </summary>
    public void ResetChallenge()
    {
        Debug.Log("RESET CHALLENGE CALLED");
        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState || MenuSystem.instance.CurrentStateID == StateID.SettingMenuState)
        {
            if (Global.cityIDForEnableChallenge != -1 && Global.cityID == 0 && !Global.isChallangeCompleted[Global.cityIDForEnableChallenge])
            {

                Global.isChallengeEnabled[Global.cityIDForEnableChallenge] = false;
                Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] = false;
                cities[Global.cityIDForEnableChallenge].challangeButton.SetActive(false);
                cities[Global.cityIDForEnableChallenge].challangeModepopup.SetActive(false);
                cities[Global.cityIDForEnableChallenge].challangeModepopupProducts.SetActive(false);
                cities[Global.cityIDForEnableChallenge].challangeImage.SetActive(true);
                LocalizeChallangeText(-1);


                Global.SaveChallangedtimerEnd(Global.cityIDForEnableChallenge);
                stats.challangestatScreen.SetActive(false);
                cities[Global.cityIDForEnableChallenge].challangeImage.SetActive(false);
                cities[Global.cityIDForEnableChallenge].totalLevelsText.transform.parent.transform.gameObject.SetActive(true);
                Global.cityIDForEnableChallenge = -1;
                NotificationManager.firedChallengeNotification1 = false;
                NotificationManager.firedChallengeNotification2 = false;
                Global.SaveChallangeTimer();
                Global.SaveChallengeCityDetails();
                settingChallengeUI();
            }
        }
    }


    /// <summary>
    /// Opens the challenge popup for cityid with its costs and rewards. It sets Global.cityID,
    /// which OnClickPaticipate and closechallangeModepopup read. Each call also starts another
    /// StartChallangeTimer coroutine for the city.
    /// </summary>
    public void OnClickCookOffButton(int cityid)
    {

        Global.cityID = cityid;

        cities[cityid].challangeModepopup.SetActive(true);
        cities[cityid].challangeModepopupProducts.SetActive(true);
        cities[cityid].coincost.text = Global.challengeCoinCost[cityid].ToString();
        cities[cityid].gemcost.text = Global.challengeGemCost[cityid].ToString();
        cities[cityid].coinreward.text = Global.challengeCoinRewarded[cityid].ToString();
        cities[cityid].gemreward.text = Global.challengeGemRewarded[cityid].ToString();
        cities[cityid].complete15LevelText.text = Localization.Get("city1complete15Lvls");
        StartCoroutine(StartChallangeTimer(cityid));
        cities[Global.cityID].challangeModeParticipateButtonEnabled.SetActive(true);
        cities[Global.cityID].challangeModeParticipateButtonDisabled.SetActive(false);

        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

    }

    public void closechallangeModepopup()
    {
        if (cities[Global.cityID].challangeModepopup.activeSelf)
        {

            cities[Global.cityID].challangeModepopup.SetActive(false);
            cities[Global.cityID].challangeModepopupProducts.SetActive(false);
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        }

    }

    /// <summary>
    /// Pays the challenge entry costs for Global.cityID and enables its challenge, which lets
    /// DisplayStatScreen and CheckCities show the panel and badge. The enabled flag is saved before
    /// the currencies are deducted. On failure the same storeID rule as for city unlocks applies.
    /// </summary>
    public void OnClickPaticipate()
    {

        if (GameManager.TC >= Global.challengeCoinCost[Global.cityID] && GameManager.TG >= Global.challengeGemCost[Global.cityID])
        {
            Global.isChallengeEnabled[Global.cityID] = true;
            cities[Global.cityID].challangeButton.SetActive(false);
            cities[Global.cityID].challangeModepopup.SetActive(false);
            cities[Global.cityID].challangeModepopupProducts.SetActive(false);
            Global.SaveChallengeCityDetails();
            GameManager.TC -= Global.challengeCoinCost[Global.cityID];
            GameManager.TG -= Global.challengeGemCost[Global.cityID];
            MainMenuState.instance.UpdateTreasury();
            Global.totalCoinsSpent += Global.challengeCoinCost[Global.cityID];
            Global.totalGemsSpent += Global.challengeGemCost[Global.cityID];
            AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.challenge_bought_in);
            CheckAchievement();
            SetStatScreen(Global.cityID);
            CheckCities();
        }
        else
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            string displayText = null;
            if (GameManager.TC >= Global.challengeCoinCost[Global.cityID] && GameManager.TG < Global.challengeGemCost[Global.cityID])
            {
                displayText = Localization.Get("notEnoughGems");
                storeID = 1;
            }
            else
            {
                displayText = Localization.Get("notEnoughCoins");
                storeID = 0;
            }

            MainMenuState.instance.DisplayTextPopUp(true, displayText, true, 0);
            storeOkButton.SetActive(true);
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
        }
    }

    private void CheckAchievement()
    {
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.spend50Gems);
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.Spend2000diamonds);
    }

    /// <summary>
    /// Schedules the next challenge start on a Thursday and stores it in ChallengeTriggerTime and
    /// the date parts. Days 1 to 7 take the first Thursday of the month, days 8 to 21 the first
    /// Thursday on or after the 15th, and later days the first Thursday of next month. Example: on
    /// day 10 the search starts at the 15th; if that is a Monday, day 18 is chosen. Online with no
    /// server time yet, it requests one and returns.
    /// </summary>
    public void CalculateChallengeEnableDate()
    {
        // Challenge length in hours, four days, matching the 0 to 4 day windows in
        // CheckChallengeTrigger and settingChallengeUI. It is saved even when the method returns
        // early.
        Global.challangeElapsedTime = 96;
        Global.SaveElapsedTime();

        DateTime nextChallangeStartDate = System.DateTime.Now;
        DateTime unlockedMonth;
        if (MenuSystem.CheckInternetConnection())
        {
            if (!string.IsNullOrEmpty(Global.ServerTime))
            {
                DateTime currentDate = new DateTime();
                if (isChallengeForCurrentWeekCompleted)
                {
                    currentDate = Convert.ToDateTime(Global.ServerTime);
                    currentDate = currentDate.AddDays(14);
                }
                else
                {
                    currentDate = Convert.ToDateTime(Global.ServerTime);
                }
                if (currentDate.Day <= 7)
                {
                    nextChallangeStartDate = new DateTime(currentDate.Year, currentDate.Month, 1);
                    while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                    {
                        nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                    }
                }
                else if (currentDate.Day > 14 && currentDate.Day <= 21)
                {
                    nextChallangeStartDate = new DateTime(currentDate.Year, currentDate.Month, 15);
                    while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                    {
                        nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                    }
                }
                else if (currentDate.Day > 21)
                {
                    nextChallangeStartDate = new DateTime(currentDate.Year, currentDate.Month, 1).AddMonths(1);
                    while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                    {
                        nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                    }
                }
                else
                {
                    nextChallangeStartDate = new DateTime(currentDate.Year, currentDate.Month, 15);
                    while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                    {
                        nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                    }
                }
            }
            else
            {
                SessionHandler.instance.GetServerTime();
                return;
            }

        }

        else
        {

            if (System.DateTime.Now.Day <= 7)
            {
                nextChallangeStartDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1);
                while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                {

                    nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                }


            }
            else if (System.DateTime.Now.Day > 14 && System.DateTime.Now.Day <= 21)
            {
                nextChallangeStartDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 15);
                while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                {

                    nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                }
            }
            else if (System.DateTime.Now.Day > 21)
            {
                nextChallangeStartDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 1).AddMonths(1);
                while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                {

                    nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                }
            }
            else
            {
                nextChallangeStartDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, 15);
                while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                {

                    nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                }
            }
        }
        // If the chosen day of month equals the last trigger's day, the date moves 14 days on;
        // landing on day 21 or later then jumps to next month's first Thursday. previousMonth
        // keeps the last trigger's month when the new date falls in an earlier month of the same
        // year, and that month is then stored.
        int previousMonth = 0;
        if (!string.IsNullOrEmpty(Global.ChallengeTriggerTime))
        {
            DateTime lastTriggerDate = Convert.ToDateTime(Global.ChallengeTriggerTime);
            if (nextChallangeStartDate.Year == lastTriggerDate.Year && nextChallangeStartDate.Month < lastTriggerDate.Month)
            {
                previousMonth = lastTriggerDate.Month;
            }
            if (nextChallangeStartDate.Day == lastTriggerDate.Day)
            {
                nextChallangeStartDate = nextChallangeStartDate.AddDays(14);
                if (nextChallangeStartDate.Day >= 21)
                {
                    nextChallangeStartDate = new DateTime(nextChallangeStartDate.Year, nextChallangeStartDate.Month, 1).AddMonths(1);
                    while (nextChallangeStartDate.DayOfWeek != DayOfWeek.Thursday)
                    {

                        nextChallangeStartDate = nextChallangeStartDate.AddDays(1);
                    }
                }
            }
        }
        if (previousMonth != 0)
        {
            unlockedMonth = new DateTime(nextChallangeStartDate.Year, previousMonth, 1);
        }
        else
        {

            unlockedMonth = new DateTime(nextChallangeStartDate.Year, nextChallangeStartDate.Month, 1);
        }

        Global.challangeStartYear = unlockedMonth.Year;
        Global.SaveYear();
        Global.challangeStartDate = nextChallangeStartDate.Day;

        Global.challangeStartMonth = unlockedMonth.Month;
        // Stored as month/day/year followed by challangeStartTime, for Convert.ToDateTime to parse
        // later under the current culture. The time part is the value challangeStartTime held on
        // entry.
        Global.ChallengeTriggerTime = (Global.challangeStartMonth + "/" + Global.challangeStartDate + "/" + Global.challangeStartYear + " " + Global.challangeStartTime).ToString();
        Debug.Log("Global.ChallengeTriggerTime = " + Global.ChallengeTriggerTime);
        Global.SaveDate();
        Global.SaveMonth();
        Global.SaveYear();

        settingChallengeUI();

        // Midnight is assigned after the trigger string is built, so it applies to the
        // notification date below and to strings built later.
        Global.challangeStartTime = (12 + ":" + 0 + ":" + 0 + " " + "AM").ToString();
        Global.SaveTime();

        // For a chosen city, a notification date left from a finished round is cleared. An empty
        // date is then set to the new start, the end flag is cleared and the finish-popup flag is
        // reset, so CheckChallengeTrigger can run its finish block again next round.
        if (Global.cityIDForEnableChallenge != -1)
        {
            if (Global.SettingChallengeFnshPopup && !Global.isChallangeCompleted[Global.cityID] && Global.isChallangedtimerEnd[Global.cityID] && !string.IsNullOrEmpty(Global.notificationDateForChallenge[Global.cityIDForEnableChallenge]))
            {
                Global.notificationDateForChallenge[Global.cityIDForEnableChallenge] = string.Empty;
            }
     
            if(string.IsNullOrEmpty(Global.notificationDateForChallenge[Global.cityIDForEnableChallenge]))
            {
                Global.isChallangedtimerEnd[Global.cityIDForEnableChallenge] = false;
                Global.notificationDateForChallenge[Global.cityIDForEnableChallenge] = (Global.challangeStartMonth + "/" + Global.challangeStartDate + "/" + Global.challangeStartYear + " " + Global.challangeStartTime).ToString();
                Global.SavenotificationDateForChallenge(Global.cityIDForEnableChallenge);
                Global.SettingChallengeFnshPopup = false;
            }
        }          
    }

    /// <summary>
    /// Stores the seconds from now until the chosen city's notification date, using server time
    /// when online and available. Days fold in: 1 day 2 h 3 min 4 s gives 86400 + 7200 + 180 + 4 =
    /// 93784. A date already past gives a negative count.
    /// </summary>
    public static void CalculateTimeForEnableCookOffButton()
    {
        if(Global.cityIDForEnableChallenge != -1 && !string.IsNullOrEmpty(Global.notificationDateForChallenge[Global.cityIDForEnableChallenge]))
        {
            DateTime notificationTime = Convert.ToDateTime(Global.notificationDateForChallenge[Global.cityIDForEnableChallenge]);
            TimeSpan timeToEnableCookOffButton;
            if (MenuSystem.CheckInternetConnection() && !string.IsNullOrEmpty(Global.ServerTime))
            {
                timeToEnableCookOffButton = notificationTime - Convert.ToDateTime(Global.ServerTime);
            }
            else
            {
                timeToEnableCookOffButton = notificationTime - DateTime.Now;
            }

            Global.challangeRemaingTimeForNotifiInSec[Global.cityIDForEnableChallenge] = ((timeToEnableCookOffButton.Days * 86400) + (timeToEnableCookOffButton.Hours * 3600) + (timeToEnableCookOffButton.Minutes * 60) + (timeToEnableCookOffButton.Seconds));
        }

    }

    /// <summary>
    /// Static and set once the finish popup is closed. After that, neither ChallengeOverPopUp nor
    /// CheckChallengeTrigger reopens the popup in this process.
    /// </summary>
    public static bool isChallengeOverPopUpShown = false;

    public void ChallengeOverPopUp()
    {
        if (!ChallangeModeFineshPopup.activeSelf && !isChallengeOverPopUpShown)
        {
            ChallangeModeFineshPopup.SetActive(true);
        }

    }
    /// <summary>
    /// Marks this round as over for scheduling and closes the finish popup and the previous city's
    /// challenge popup. In city selection it also shows the expired-offer text when the offer timer
    /// has ended, then re-runs CheckChallengeTrigger and settingChallengeUI to move to the next
    /// city. In level selection it starts the cloud transition.
    /// </summary>
    public void closeChallengeOverPopUp()
    {
        isChallengeForCurrentWeekCompleted = true;
        isChallengeOverPopUpShown = true;
        ChallangeModeFineshPopup.SetActive(false);
        if (Global.preCityIDForEnableChallenge != -1)
        {
            cities[Global.preCityIDForEnableChallenge].challangeModepopup.SetActive(false);
        }

        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {

            if (!PitchSystem.IsStarterPackTimerEnded || PitchSystem.IsOfferAvailable)
            {
                if (PitchSystem.isOfferTimerEnded)
                {
                    MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("limitedOfferExpired") + "\n" + Localization.Get("whenNextOfferAvailable"), true, 2);
                    PitchSystem.IsOfferAvailable = false;
                    PitchSystem.IsStarterPackTimerEnded = true;
                }
            }

            CheckChallengeTrigger();
            settingChallengeUI();
        }
        else if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            MenuSystem.instance.CloudStateTransition(0);
        }
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

    }

    /// <summary>
    /// Refreshes challenge UI and timers. A chosen city inside its window, unlocked but not yet
    /// enabled, shows its cook-off button in city selection, and its stored challenge scores are
    /// zeroed. Daily bonus timers restart for cities with a saved start and latestLevelUnlocked
    /// above 1. Each unlocked challenge then gets a timer string and a countdown coroutine.
    /// Exceptions are logged so callers continue.
    /// </summary>
    public void settingChallengeUI()
    {
        try
        {
            if (Global.cityIDForEnableChallenge != -1)
            {
                TimeSpan elapsedTime;
                DateTime challengeStart = default(DateTime);

                if (string.IsNullOrEmpty(Global.ChallengeTriggerTime) && !string.IsNullOrEmpty(Global.challangeTimer[Global.cityIDForEnableChallenge]))
                {
                    challengeStart = Convert.ToDateTime(Global.challangeTimer[Global.cityIDForEnableChallenge]);
                }

                else if (!string.IsNullOrEmpty(Global.ChallengeTriggerTime))
                {
                    challengeStart = Convert.ToDateTime(Global.ChallengeTriggerTime);
                }

                if (challengeStart.Year != 1)
                {

                    if (MenuSystem.CheckInternetConnection() && !string.IsNullOrEmpty(Global.ServerTime))
                    {
                        elapsedTime = Convert.ToDateTime(Global.ServerTime) - challengeStart;
                    }
                    else
                    {
                        elapsedTime = DateTime.Now - challengeStart;
                    }
                    // The window here is half-open, [0, 4) days, the same as the online unlock
                    // check.
                    if ((elapsedTime.TotalDays >= 0 && elapsedTime.TotalDays < 4) && Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] && !Global.isChallengeEnabled[Global.cityIDForEnableChallenge])
                    {

                        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
                        {
                            cities[Global.cityIDForEnableChallenge].challangeButton.SetActive(true);
                        }


                        resettingChallengeDate();
                    }

                }
                for (int cityId = 0; cityId < Global.citiesUnlocked.Length; cityId++)
                {
                    if (!isDailyBonustimerstarted[cityId] && !string.IsNullOrEmpty(Global.dailyBonusTimer[cityId]) && Global.latestLevelUnlocked[cityId] > 1)
                    {
                        isDailyBonustimerRunning[cityId] = true;
                        StartCoroutine(StartDailyBonusTimer(cityId));
                    }
                }
            }


            for (int i = 0; i < Global.isChallangeUnlocked.Length; i++)
            {
                if (Global.isChallangeUnlocked[i])
                {
                    if (string.IsNullOrEmpty(Global.challangeTimer[i]))
                    {
                        // A missing timer is filled with the scheduled opening time.
                        Global.challangeTimer[i] = (Global.challangeStartMonth + "/" + Global.challangeStartDate + "/" + Global.challangeStartYear + " " + Global.challangeStartTime).ToString();
                        Global.SaveChallangeTimer(i);
                    }
                    // The started flag is shared by all cities, so once any countdown has ticked,
                    // no further challenge coroutine is started from here.
                    if (!isChallangedtimerstarted && !string.IsNullOrEmpty(Global.challangeTimer[i]))
                    {
                        isChallangedtimerRunning = true;
                        StartCoroutine(StartChallangeTimer(i));
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:  " + e.Message);
        }

    }

    /// <summary>
    /// Refreshes the challenge and cruise labels. Any index other than -1 targets the chosen
    /// challenge city rather than the city at that index, so cityIDForEnableChallenge must be set.
    /// -1 updates city 0.
    /// </summary>
    public void LocalizeChallangeText(int index)
    {
        if (cruiseRoyaltext[0] != null)
        {

            cruiseRoyaltext[0].text = Localization.Get("cruiseRoyale");
            cruiseRoyaltext[1].text = Localization.Get("cruiseRoyale");
        }
        if (index != -1)
        {
            cities[Global.cityIDForEnableChallenge].challengeText.text = Localization.Get("challenge1");
            cities[Global.cityIDForEnableChallenge].carnivalText.text = Localization.Get("carnival1");
            cities[Global.cityIDForEnableChallenge].carnivalChallangeText1.text = Localization.Get("carnival1") + "\n" + Localization.Get("challenge1");
            cities[Global.cityIDForEnableChallenge].carnivalChallangeText2.text = Localization.Get("carnival1") + "\n" + Localization.Get("challenge1");
        }
        else
        {
            cities[0].challengeText.text = Localization.Get("challenge1");
            cities[0].carnivalText.text = Localization.Get("carnival1");
            cities[0].carnivalChallangeText1.text = Localization.Get("carnival1") + "\n" + Localization.Get("challenge1");
            cities[0].carnivalChallangeText2.text = Localization.Get("carnival1") + "\n" + Localization.Get("challenge1");
        }
    }

    /// <summary>
    /// Chooses the next challenge city when none is set. A city qualifies once latestLevelUnlocked
    /// reaches Lfirebase_allproductUnlockedIncity for it, at least two cities are unlocked, and its
    /// challenge is neither completed nor enabled. Challenge candidates must also be at most
    /// totalCitiesImplementedForChallengeMode and not ids 4 or 5. The wider eligible list only
    /// feeds analytics. Both lists are built as comma-separated strings.
    /// </summary>
    public void GetCityIDForEnableChallenge()
    {

        int cityUnlockCount = 0;
        for (int i = 0; i < Global.citiesUnlocked.Length; i++)
        {
            if (Global.citiesUnlocked[i])
            {
                cityUnlockCount++;
            }
        }

        string challangeUnlockedCityIDs = string.Empty;
        string eligibleCityIDList = string.Empty;

        for (int i = 0; i < Global.citiesUnlocked.Length; i++)
        {

            if (Global.latestLevelUnlocked[i] >= Global.Lfirebase_allproductUnlockedIncity[i] && cityUnlockCount > 1 && Global.cityIDForEnableChallenge == -1)
            {

                if (!Global.isChallangeCompleted[i] && !Global.isChallengeEnabled[i] && i <= Global.totalCitiesImplementedForChallengeMode && i != 4 && i != 5)
                {
                    challangeUnlockedCityIDs = challangeUnlockedCityIDs + i + ",";
                }
                if (!Global.isChallangeCompleted[i] && !Global.isChallengeEnabled[i] && i <= Global.totalCitiesImplemented)
                {
                    eligibleCityIDList = eligibleCityIDList + i + ",";
                }
            }
            // An enabled challenge has its enabled analytics flag recorded and saved once.
            if (Global.isChallengeEnabled[i] == true)
            {
                if (!Global.Lfirebase_Enabled[i])
                {
                    Global.Lfirebase_Enabled[i] = true;
                    Global.SaveLFiredEnable();
                }
            }
        }
        Debug.Log("Data :" + Global.cityIDForEnableChallenge);
        // While the city's button is hidden, a trigger time more than seven days behind the server
        // clock is dropped, so the next block computes a fresh date.
        if (Global.cityIDForEnableChallenge != -1 && !string.IsNullOrEmpty(Global.ChallengeTriggerTime) && cities[Global.cityIDForEnableChallenge].challangeButton !=null && !cities[Global.cityIDForEnableChallenge].challangeButton.activeSelf)
        {
            if ((SessionHandler.instance.currentTimeFromServer - Convert.ToDateTime(Global.ChallengeTriggerTime)).TotalDays > 7)
            {
                Global.ChallengeTriggerTime = string.Empty;
            }

        }
        if (string.IsNullOrEmpty(Global.ChallengeTriggerTime) && Global.cityIDForEnableChallenge != -1)
        {

            CalculateChallengeEnableDate();

        }


        // Each list ends with a comma, so Split yields one trailing empty entry. Random.Range
        // excludes its upper bound, so Length - 1 picks only real ids: "0,2,3," splits into four
        // parts and the index is 0, 1 or 2.
        if (!string.IsNullOrEmpty(challangeUnlockedCityIDs) && Global.cityIDForEnableChallenge == -1)
        {
            string[] unlockedCityIDs = challangeUnlockedCityIDs.Split(new Char[] { ',' });
            string[] eligibleCityIDs = eligibleCityIDList.Split(new Char[] { ',' });
            int randomIndex = UnityEngine.Random.Range(0, unlockedCityIDs.Length - 1);
            if (randomIndex <= Global.totalCitiesImplementedForChallengeMode && randomIndex>=0)
            {
                Global.cityIDForEnableChallenge = System.Int32.Parse(unlockedCityIDs[randomIndex]);
                if (Global.cityIDForEnableChallenge != -1)
                {
                    CalculateChallengeEnableDate();
                }
            }
            // Once a challenge city is picked, each eligible city gets its eligibility event sent
            // once. City 6 uses seg_container slot 23 and the others use their own id, and
            // Lfirebase_Unlocked is set and saved.
            int segSlot = 0;

            for (int i = 0; i < eligibleCityIDs.Length; i++)
            {
                if (!string.IsNullOrEmpty(eligibleCityIDs[i]))
                {
                    int cityID = int.Parse(eligibleCityIDs[i]);

                    if (cityID <= Global.totalCitiesImplemented && cityID >= 0 && Global.cityIDForEnableChallenge != -1)
                    {
                        if (cityID == 6)
                        {
                            segSlot = 23;
                        }
                        else
                        {
                            segSlot = cityID;
                        }
                        if (!Global.Lfirebase_Unlocked[cityID] && !Global.seg_container[segSlot])
                        {
                            Global.seg_container[segSlot] = true;
                            Global.seg_temp_container[segSlot] = true;

                            switch (cityID)
                            {
                                case 0:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city1);
                                    break;
                                case 1:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city2);
                                    break;
                                case 2:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city3);
                                    break;
                                case 3:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city4);
                                    break;
                                case 4:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city5);
                                    break;
                                case 5:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city6);
                                    break;
                                case 6:
                                    AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_challenge_eligible_city7);
                                    break;
                            }
                        }
                        Global.Lfirebase_Unlocked[cityID] = true;
                        Global.SaveLFiredUnlock(cityID);

                    }
                }
            }

        }
    }
    /// <summary>
    /// Writes 0 to the stored challenge stars, coins and gems for every index in PlayerPrefs. The
    /// in-memory arrays in Global keep their values until reloaded, as DisplayStatScreen does for
    /// the stars.
    /// </summary>
    public void resettingChallengeDate()
    {
        for (int i = 0; i < Global.starsAchievedPerChallangeLevel.Length; i++)
        {
            PlayerPrefs.SetInt("starsChallangeAchievedPerLevel" + i, 0);
        }
        for (int i = 0; i < Global.totalCoinsEarnedPerChallengeLocation.Length; i++)
        {
            PlayerPrefs.SetInt("totalCoinsEarnedPerChallengeLocation" + i, 0);
        }
        for (int i = 0; i < Global.totalGemsEarnedPerChallengeLocation.Length; i++)
        {
            PlayerPrefs.SetInt("totalGemsEarnedPerChallengeLocation" + i, 0);
        }
    }

    /// <summary>
    /// Opens settings by enabling the SettingScript component. During onboarding, only the
    /// achievement, mission and upgrade tap steps let the tap through; a level-up or disabled back
    /// refuses it. A sorted friend display is reset first, and an open notification or text popup
    /// is closed and its text cleared.
    /// </summary>
    public void OnClickSettingButton()
    {
        if (MenuSystem.isBackDisabled)
        {
            return;
        }

        if (FacebookFriendDisplaySorter.instance != null && FacebookFriendDisplaySorter.instance.isSort
            && MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            FacebookFriendDisplaySorter.instance.ReSet(FacebookFriendDisplaySorter.instance.currentIndex);

        }

        if (OnBoarding.instance.onBoardingPlaying)
        {
            if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.achievementTapOnMissionBtn && !Global.isAchievementOnBoardingDone)
            {
            }
            else if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.missionTapHereMsg1 || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForUpgrade || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForExteriorUpgrade)
            {
            }
            else
            {
                return;
            }
        }
        if (Global.isPlayerLevelUp)
        {
            return;
        }

        if (MainMenuState.instance.notificationPopUp.activeInHierarchy)
        {
            MainMenuState.instance.notificationPopUp.SetActive(false);
            MainMenuState.instance.notificationText.text = string.Empty;
            MainMenuState.instance.notificationTitleText.text = string.Empty;
        }
        if (MainMenuState.instance.textPopUp.activeInHierarchy)
        {
            MainMenuState.instance.textPopUp.SetActive(false);
            MainMenuState.instance.popupText.text = string.Empty;
        }

        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

        MenuSystem.instance.gameObject.GetComponent<SettingScript>().enabled = true;
    }

    /// <summary>
    /// Each Load*Screen method sets one of the four destination flags and clears the rest. The
    /// interior and exterior variants start the cloud transition themselves;
    /// LoadLevelSelectionScreen leaves that to ChangeCity.
    /// </summary>
    public void LoadInteriorUpgradeScreen()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        Global.loadInteriorUpgradeScreen = true;
        Global.loadLevelSelectionScreen = false;
        Global.loadCitySelectionState = false;
        Global.loadExteriorUpgradeScreen = false;
        MenuSystem.instance.CloudStateTransition(0);
    }

    public void LoadExteriorUpgradeScreen()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        Global.loadExteriorUpgradeScreen = true;
        Global.loadLevelSelectionScreen = false;
        Global.loadCitySelectionState = false;
        Global.loadInteriorUpgradeScreen = false;
        MenuSystem.instance.CloudStateTransition(0);
    }

    public void LoadLevelSelectionScreen()
    {
        Global.loadLevelSelectionScreen = true;
        Global.loadCitySelectionState = false;
        Global.loadExteriorUpgradeScreen = false;
        Global.loadInteriorUpgradeScreen = false;
    }

    /// <summary>
    /// Scene names are one-based, so index 0 loads City1.
    /// </summary>
    public void LoadNextScene(int cityIndex)
    {
        SceneManager.LoadScene("City" + (cityIndex + 1));
    }


    /// <summary>
    /// Shows the exterior indicator when an exterior item below its max level has a next level
    /// affordable with both GameManager.TC and TG, and the upgrade onboarding is done or
    /// latestLevelUnlocked is above 1. With nothing affordable, or everything at max, it hides. If
    /// something is affordable but neither gate holds, the indicator is left as it was.
    /// </summary>
    public void SetExteriorUpgradeButtonIndicatorOnStatScreen()
    {
        int indicatorCount = 0;
        bool allUpgradeDone = true;
        for (int i = 0; i < UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade.Length; i++)
        {
            InteriorUpgrade currentUpgrade = UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[i];
            int currentLevel = currentUpgrade.upgradeLevel;
            int maxLevel = currentUpgrade.maxUpgradeLevel;
            if (currentLevel < maxLevel)
            {
                allUpgradeDone = false;
                // The cost for the next level sits at currentLevel + 1, so each cost array needs
                // maxUpgradeLevel + 1 entries.
                if (currentUpgrade.upgradeCostCoins[currentLevel + 1] <= GameManager.TC && currentUpgrade.upgradeCostGolds[currentLevel + 1] <= GameManager.TG)
                {
                    indicatorCount++;
                    break;
                }
            }
        }

        if (indicatorCount == 0)
        {
            stats.exteriorUpgradeIndicator.SetActive(false);
            stats.exteriorUpgradeButtonAnimator.enabled = false;
        }
        else if (Global.isUpgradeScreenOnBoardingDone || Global.latestLevelUnlocked[Global.cityID] > 1)
        {
            stats.exteriorUpgradeIndicator.SetActive(true);
            stats.exteriorUpgradeButtonAnimator.enabled = true;
        }
        if (allUpgradeDone)
        {
            stats.exteriorUpgradeIndicator.SetActive(false);
            stats.exteriorUpgradeButtonAnimator.enabled = false;
        }
    }

    /// <summary>
    /// Same rule over ingredients, products and appliances of Global.cityID. Each loop stops at its
    /// first affordable item, but the later loops still run. For city 0, product indices 2, 3 and 4
    /// are skipped.
    /// </summary>
    public void SetFoodUpgradeButtonIndicatorOnStatScreen()
    {
        int indicatorCount = 0;
        bool allUpgradeDone = true;
        for (int i = 0; i < UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade.Length; i++)
        {
            IngredientUpgrade currentUpgrade = UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[i];
            int currentLevel = currentUpgrade.upgradeLevel;
            int maxLevel = currentUpgrade.maxUpgradeLevel;
            if (currentLevel < maxLevel)
            {
                allUpgradeDone = false;
                if (currentUpgrade.upgradeCostCoins[currentLevel + 1] <= GameManager.TC && currentUpgrade.upgradeCostGolds[currentLevel + 1] <= GameManager.TG)
                {
                    indicatorCount++;
                    break;
                }
            }
        }

        for (int i = 0; i < UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade.Length; i++)
        {
            int productIndex = i;
            if (Global.cityID == 0)
            {
                if (i == 2 || i == 3 || i == 4)
                    productIndex = -1;
            }
            if(productIndex != -1)
            {
                ProductUpgrade currentUpgrade = UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[productIndex];
                int currentLevel = currentUpgrade.upgradeLevel;
                int maxLevel = currentUpgrade.maxUpgradeLevel;
                if (currentLevel < maxLevel)
                {
                    allUpgradeDone = false;
                    if (currentUpgrade.upgradeCostCoins[currentLevel + 1] <= GameManager.TC && currentUpgrade.upgradeCostGolds[currentLevel + 1] <= GameManager.TG)
                    {
                        indicatorCount++;
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade.Length; i++)
        {
            ApplianceUpgrade currentUpgrade = UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[i];
            int currentLevel = currentUpgrade.upgradeLevel;
            int maxLevel = currentUpgrade.maxUpgradeLevel;
            if (currentLevel < maxLevel)
            {
                allUpgradeDone = false;
                if (currentUpgrade.upgradeCostCoins[currentLevel + 1] <= GameManager.TC && currentUpgrade.upgradeCostGolds[currentLevel + 1] <= GameManager.TG)
                {
                    indicatorCount++;
                    break;
                }
            }
        }

        if (indicatorCount == 0)
        {
            stats.foodUpgradeIndicator.SetActive(false);
            stats.foodUpgradeButtonAnimator.enabled = false;
        }
        else if (Global.isUpgradeScreenOnBoardingDone || Global.latestLevelUnlocked[Global.cityID] > 1)
        {
            stats.foodUpgradeIndicator.SetActive(true);
            stats.foodUpgradeButtonAnimator.enabled = true;
        }
        if (allUpgradeDone)
        {
            stats.foodUpgradeIndicator.SetActive(false);
            stats.foodUpgradeButtonAnimator.enabled = false;
        }

    }

    /// <summary>
    /// Acts only when all levels of Global.cityID have stars and no daily reward, level-up or
    /// onboarding is pending. The first time all levels are complete without all three stars, the
    /// completion popup opens, details are saved and a per-city segment event fires once. Reaching
    /// three stars everywhere later opens the three-star version once; flags in Global keep each
    /// version from repeating.
    /// </summary>
    public void ShowAllLevelsCompletePopUp()
    {
        if (Global.allLevelComplete && !Global.isShowingDailyReward && !Global.isPlayerLevelUp && !OnBoarding.instance.onBoardingPlaying)
        {
            int startIndex = Global.cityID * Global.totalLevelsPerCity[Global.cityID];
            int threeStars = 0;
            int completedLevels = 0;
            for (int i = startIndex; i < startIndex + Global.totalLevelsPerCity[Global.cityID]; i++)
            {
                switch (Global.starsAchievedPerLevel[i])
                {
                    case 3:
                        threeStars++;
                        completedLevels++;
                        break;
                    case 2:
                    case 1:
                        completedLevels++;
                        break;
                }

            }
            if (completedLevels == Global.totalLevelsPerCity[Global.cityID])
            {
                if (!Global.lastLevelPopUpShowedPerCity[Global.cityID] && threeStars != Global.totalLevelsPerCity[Global.cityID] && !Global.lastLevelPopUpShowedPerCityWithAll3StarComplete[Global.cityID])
                {
                    allLevelsCompletePopUpStars[0].SetActive(false);
                    // Fires the animation triggers 0.2 seconds later, by method name.
                    Invoke("SetAllLevelCompletePopUpGirlAnimation", 0.2f);
                    allLevelsCompletePopUpText.text = Localization.ReplaceLocalize("onboarding106", "[City Name]", Localization.Get(cityKeys[Global.cityID]));   

                    allLevelsCompletedPopUp.SetActive(true);

                    Global.lastLevelPopUpShowedPerCity[Global.cityID] = true;
                    
                     Global.SaveCityDetails();
                     Global.SaveChallengeCityDetails();

                    // Segment slots 6 to 11 belong to cities 0 to 5 and slot 24 to city 6; ids 7
                    // to 11 send nothing.
                    switch (Global.cityID)
                    {
                        case 0:
                            if (!Global.seg_container[6])
                            {
                                Global.seg_container[6] = true;
                                Global.seg_temp_container[6] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_1);
                            }
                            break;
                        case 1:
                            if (!Global.seg_container[7])
                            {
                                Global.seg_container[7] = true;
                                Global.seg_temp_container[7] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_2);
                            }
                            break;
                        case 2:
                            if (!Global.seg_container[8])
                            {
                                Global.seg_container[8] = true;
                                Global.seg_temp_container[8] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_3);
                            }
                            break;
                        case 3:
                            if (!Global.seg_container[9])
                            {
                                Global.seg_container[9] = true;
                                Global.seg_temp_container[9] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_4);
                            }
                            break;
                        case 4:
                            if (!Global.seg_container[10])
                            {
                                Global.seg_container[10] = true;
                                Global.seg_temp_container[10] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_5);
                            }
                            break;
                        case 5:
                            if (!Global.seg_container[11])
                            {
                                Global.seg_container[11] = true;
                                Global.seg_temp_container[11] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_6);
                            }
                            break;
                        case 6:
                            if (!Global.seg_container[24])
                            {
                                Global.seg_container[24] = true;
                                Global.seg_temp_container[24] = true;
                                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.Seg_city_completed_7);
                            }
                            break;
                        case 7:
                            break;
                        case 8:
                            break;
                        case 9:
                            break;
                        case 10:
                            break;
                        case 11:
                            break;

                    }

                    SoundManager.instance.PlaySFX(SoundState.SFX_GREAT_WIN);
                    SoundManager.instance.PlaySFX(SoundState.SFX_FIREWORK);
                }
                else if (!Global.lastLevelPopUpShowedPerCityWithAll3StarComplete[Global.cityID] && threeStars == Global.totalLevelsPerCity[Global.cityID])
                {
                    allLevelsCompletePopUpText.text = Localization.ReplaceLocalize("onboarding110", "[City Name]", Localization.Get(cityKeys[Global.cityID]));
                    Global.lastLevelPopUpShowedPerCityWithAll3StarComplete[Global.cityID] = true;
                    SoundManager.instance.PlaySFX(SoundState.SFX_GREAT_WIN);
                    Invoke("SetAllLevelCompletePopUpGirlAnimation", 0.2f);

                    allLevelsCompletedPopUp.SetActive(true);
                    Global.SaveCityDetails();
                    Global.SaveChallengeCityDetails();
                    SoundManager.instance.PlaySFX(SoundState.SFX_FIREWORK);
                }
            }
        }
    }

    private void SetAllLevelCompletePopUpGirlAnimation()
    {
        allLevelCompletePopUpPizzaGirlAnimator.SetTrigger("IsLevelComplete");
        allLevelCompletePopUpPizzaBoyAnimator.SetTrigger("AllLevelComplete");
    }

    public void DisableAllLevelComplete()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        if (allLevelsCompletedPopUp.activeSelf)
        {
            allLevelsCompletedPopUp.SetActive(false);
        }
        ShowCityUnlockOnboarding();
    }

    public void OnClickAchievementButton()
    {
        if (FacebookFriendDisplaySorter.instance != null && FacebookFriendDisplaySorter.instance.isSort && MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            FacebookFriendDisplaySorter.instance.ReSet(FacebookFriendDisplaySorter.instance.currentIndex);

        }
        GooglePlayServices.instance.DisplayAchievement();
    }

    public void OnClickGooglePlayLogin()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        if (!MenuSystem.CheckInternetConnection())
        {
            MainMenuState.instance.ShowNoInternetPopup();

        }
        else
            GooglePlayServices.instance.LogIn();
    }

    /// <summary>
    /// Customer Support 
    /// </summary>
    public void DisableCustomerSupportPopup()
    {
        // When closed from level selection, that state's OnEnter runs again to refresh it. In city
        // selection, the cruise onboarding check runs once PlayerExperience.PL reaches 7, and the
        // offer trigger check runs.
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

        if (MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
            if (MenuSystem.instance.GetComponent<LevelSelection>())
            {
                MenuSystem.instance.GetComponent<LevelSelection>().OnEnter();
            }
        }
        customerSupportPopup.SetActive(false);

        if (PlayerExperience.PL >= 7 && MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            ShowCruiseRoyaleOnBoarding();
        }

        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            PitchSystem.instance.CheckOfferPackTriggerCondition();
        }
    }

    public void EnableCustomerSupportPopup()
    {
        customerSupportPopup.SetActive(true);

        if (MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            LocalLizeForSaletext();
        }

    }

    /// <summary>
    /// Switches to the career state unless back is disabled, resetting a sorted friend display
    /// first.
    /// </summary>
    public void OnClickFBButton()
    {
        if (MenuSystem.isBackDisabled)
        {
            return;
        }

        if (FacebookFriendDisplaySorter.instance != null && FacebookFriendDisplaySorter.instance.isSort && MenuSystem.instance.CurrentStateID == StateID.CitySelectionState)
        {
            FacebookFriendDisplaySorter.instance.ReSet(FacebookFriendDisplaySorter.instance.currentIndex);
        }
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        MenuSystem.instance.changeState(StateID.CareerState, true);
    }

    void SetFriendsUI()
    {
        if (MenuSystem.CheckInternetConnection())
        {

            if (FacebookManager.playerLeaderBoardList.Count > 0)
            {
                FacebookManager.instance.SetCityFriendsUI();
            }
        }
        else
        {
            return;
        } 
    }

    /// <summary>
    /// Opens the welcome-back popup when the previous week-day session started 17 or more days ago
    /// by the device clock, once per process. An empty start time skips the check.
    /// </summary>
    void CheckWelcomeBackReward()
    {

        if (!string.IsNullOrEmpty(SessionHandler.instance.previousWeekDaySessionData.sessionStartTime))
        {
            if ((DateTime.Now - Convert.ToDateTime(SessionHandler.instance.previousWeekDaySessionData.sessionStartTime)).TotalDays >= 17 && !isFifteenDayRewardChecked)
            {
                isFifteenDayRewardChecked = true;
                welcomeBackRewardPopUp.SetActive(true);
            }
        }else
        {
            return;
        }
        
    }

    /// <summary>
    /// Adds Global.welcomeBackRewardAmount to GameManager.TG and allows HUD updates again. OnBack
    /// calls this too, so back also claims the reward.
    /// </summary>
    public void OnClickClaimWelcomeBackReward()
    {
        MainMenuState.dontUpdateHUD = false;
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        welcomeBackRewardPopUp.SetActive(false);

        GameManager.TG += Global.welcomeBackRewardAmount;
        MainMenuState.instance.UpdateTreasury();
    }
    /// <summary>
    /// Refreshes only the labels in use: unlocked labels for unlocked cities, locked labels for the
    /// rest.
    /// </summary>
    public void ReLocalizeCityNames()
    {
        for (int i = 0; i < cities.Length; i++)
        {
            if (Global.citiesUnlocked[i])
            {
                cities[i].unlockedCityName.CheckLocalization();
                cities[i].unlockedStreetName.CheckLocalization();
            }
            else
            {
                cities[i].lockedCityName.CheckLocalization();
                cities[i].lockedStreetName.CheckLocalization();
            }
        }
    }

    public void DisplayCarnivalAnnouncementPopup()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        carnivalAnouncementTimerPopup.SetActive(true);
    }

    public void CloseCarnivalAnnouncementPopup()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        carnivalAnouncementTimerPopup.SetActive(false);
    }

    /// <summary>
    /// Stored in PlayerPrefs with a default of true, so the announcement popup opens by itself once
    /// per window. The countdown sets it back to true when it ends.
    /// </summary>
    public static bool isAnnouncingFirstTimeForTheMonth
    {
        get
        {
            return PlayerPrefsX.GetBool("isAnnouncingFirstTimeForTheMonth", true);
        }
        set
        {
            PlayerPrefsX.SetBool("isAnnouncingFirstTimeForTheMonth", value);
        }
    }

    /// <summary>
    /// Rebuilds the scheduled challenge start from the saved date parts. When the current time
    /// falls within the three days before it, the announcement countdown starts. Zero month, day or
    /// year means no schedule, and the parse is skipped. Example: a start at midnight on day 18
    /// opens the window at midnight on day 15.
    /// </summary>
    public void LoadAnnouncementStartTime()
    {
        Global.LoadDate();
        Global.LoadMonth();
        Global.LoadYear();
        Global.LoadTime();
        string challengeUnlockTime = (Global.challangeStartMonth + "/" + Global.challangeStartDate + "/" + Global.challangeStartYear + " " + Global.challangeStartTime).ToString();
        if (Global.cityIDForEnableChallenge != -1  && !string.IsNullOrEmpty(challengeUnlockTime) &&Global.challangeStartMonth!=0 && Global.challangeStartDate!=0 && Global.challangeStartYear!=0)
        {
            startDateCarnivalAnnouncement = Convert.ToDateTime(challengeUnlockTime).AddDays(-3);
            endDateCarnivalAnnouncement = Convert.ToDateTime(challengeUnlockTime);
            

            if (MenuSystem.CheckInternetConnection())
            {
                if (startDateCarnivalAnnouncement <= SessionHandler.instance.currentTimeFromServer && SessionHandler.instance.currentTimeFromServer < endDateCarnivalAnnouncement)
                {
                    canShowAnnouncementTimer = true;
                    StartCoroutine(CheckForAnnouncementPopupAndTimer());
                }
                
            }
            else
            {
                if (startDateCarnivalAnnouncement <= DateTime.Now && DateTime.Now < endDateCarnivalAnnouncement)
                {
                    canShowAnnouncementTimer = true;
                    StartCoroutine(CheckForAnnouncementPopupAndTimer());
                }
            }
        }
           

    }

    /// <summary>
    /// Shows the announcement button and opens the popup once per window. It then updates both
    /// countdown texts every 0.2 seconds, folding days into hours as the challenge timer does. At
    /// zero the loop stops, the button hides and the first-time flag resets. When online, the
    /// chosen city's challenge is also unlocked and the UI rebuilt; offline, the other checks
    /// handle the unlock.
    /// </summary>
    IEnumerator CheckForAnnouncementPopupAndTimer()
    {
        carnivalAnouncementTimerButton.SetActive(true);
        if(isAnnouncingFirstTimeForTheMonth)
        {
            carnivalAnouncementTimerPopup.SetActive(true);
            isAnnouncingFirstTimeForTheMonth = false;
        }

        while (canShowAnnouncementTimer)
        {
            yield return new WaitForSeconds(0.2f);
            TimeSpan remaingTime;
            if (MenuSystem.CheckInternetConnection())
            {
                remaingTime = endDateCarnivalAnnouncement - SessionHandler.instance.currentTimeFromServer;
            }
            else
            {
                remaingTime = endDateCarnivalAnnouncement - DateTime.Now;
            }

            int hour = remaingTime.Hours + (remaingTime.Days * 24);
            int min = remaingTime.Minutes;
            int sec = remaingTime.Seconds;
            string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);


            carnivalAnouncementTimerText.text = timeRemaining;
            carnivalAnouncementTimerTextForPopup.text = timeRemaining;

            if (hour <= 0 && min <= 0 && sec <= 0)
            {
                canShowAnnouncementTimer = false;
                isAnnouncingFirstTimeForTheMonth = true;
                carnivalAnouncementTimerButton.SetActive(false);

                if (Global.cityIDForEnableChallenge != -1 && MenuSystem.CheckInternetConnection())
                {
                    Global.isChallangeUnlocked[Global.cityIDForEnableChallenge] = true;
                    Global.SaveChallengeCityDetails();
                    settingChallengeUI();
                }

            }
        }
    }

    /// <summary>
    /// Reuses the not-implemented popup with an empty title and the hot air balloon description.
    /// </summary>
    public void OnClickHotAirBalloon()
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
        cityNotImplementedName.text = string.Empty;
        cityNotImplementedDesc.text = Localization.Get("hotAirBaloonDesc");
        cityNotUnlockedPopUp.SetActive(true);
    }
}
