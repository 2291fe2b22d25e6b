/*
 * Runs the end-of-level result screen as one state of the menu state machine. OnEnter counts the
 * gold stars or gold ticket still active on GameManager to decide pass or fail. It then records
 * best stars and unlocks in Global, advances mission and achievement counters, and saves
 * everything locally and to the cloud. On the first entry the result animation plays and the
 * DisplayStars coroutine reveals stars one at a time; later entries skip the animation and show
 * them at once. Retry, ExitInGame and OnClickCitySelectionButton reset the city's kitchen manager
 * and per-level counters, then reload the city scene, pick the next menu state, or leave through
 * CitySelectionStateButton, and each restores isLevelFailed to true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;
using Firebase;
using Firebase.Analytics;
using Facebook.Unity;

/// <summary>
/// Level result state.
/// </summary>
public class LevelResultState : MenuState
{

    /// <summary>
    /// Turned off in OnExit, so the gameplay view is hidden whenever this state is left.
    /// </summary>
    public GameObject gameplay;
    public GameObject bgOverlay;
    public GameObject resultScreen;
    /// <summary>
    /// Indexed in step with GameManager.goldStar and starParticles. Entries are hidden on every
    /// entry and turned on either at once on repeat entries or one by one by DisplayStars.
    /// </summary>
    public GameObject[] resultScreenStars;
    public GameObject ChallengeResultTicketEnb;
    public ParticleSystem levelSuccessParticle;
    public ParticleSystem[] starParticles;
    public ParticleSystem[] fireWorkParticles;
    public ParticleSystem TicketParticles;
    public Text totalBalanceLabel;
    public Text scoreLabel;
    public Text levelStatus;
    public Text tipsEarned;
    public Text customersServed;
    public Image levelRibben;
    public Sprite levelRibbenRed;
    public Button missionButton;
    /// <summary>
    /// Static guard so Update plays the game-over sound only once per result. Retry, ExitInGame and
    /// CitySelectionStateButton clear it for the next result.
    /// </summary>
    public static bool isSoundPlayed;
    /// <summary>
    /// False until the first OnEnter reaches its end and only ever set to true here. It decides
    /// between playing the animator with the DisplayStars coroutine and showing stars and the
    /// mission button directly.
    /// </summary>
    bool isAnimatedOnce;
    public Text bonusAmountLabel;
    public Image bonusLockImage;
    public Text bonusStatusLabel;
    public Text bonusInfoPopupLabel;
    public GameObject bonusInfoPopup;
    public GameObject RateUspopup;
    public GameObject maybeLaterPopUp;
    [HideInInspector]
    public bool isLevelFailed = true; //HIDDEN VARIABLE 
    /// <summary>
    /// Static counter read by ExitInGame, where reaching 3 together with at least two stars opens
    /// the rating popup and resets it to zero.
    /// </summary>
    static int count = 0;
    /// <summary>
    /// Rebuilt from zero on every OnEnter and read again later by ExitInGame for the rating popup
    /// condition.
    /// </summary>
    int starAchieved = 0;
    /// <summary>
    /// Star silhouettes for normal levels. On failure each one gets redStarSilheoute[i], so this
    /// array must not be longer than redStarSilheoute.
    /// </summary>
    public GameObject[] startDisable;
    public GameObject challengeStartTicketDisable;
    public GameObject earning;
    public GameObject tips;
    public GameObject customersSvd;
    public GameObject Bonus;
    public GameObject totalEarnings;
    public GameObject levelCleared;
    public GameObject levelcldEmpty;
    public GameObject earnedEmpty;
    public GameObject totalBalanceEmpty;
    public Sprite[] redStarSilheoute;
    public Sprite redTicketSilheoute;

    /// <summary>
    /// Divisor for routing to the exterior upgrade screen. For example, level 10 gives 10 % 5 == 0,
    /// so it opens that screen when some exterior item is not at max level.
    /// </summary>
    int countForNavigationToExteriorUpgradeScreen = 5;

    public Button resultScreenNextButton;

    /// <summary>
    /// Set to false by CitySelectionStateButton and not set back to true in this class. Once false,
    /// Update stops playing the game-over sound for this instance.
    /// </summary>
    bool playSound=true;
    public GameObject buttonsParent;
    public GameObject menuHUD;
    #region UNITY_DEFAULT_FUNCTION

    void Awake()
    {
        // The component starts disabled so Update, with its Escape handling and sound, runs only
        // between OnEnter and OnExit.
        enabled = false;
        stateID = StateID.LevelResultState;
    }

    /// <summary>
    /// OnEnter.
    /// </summary>
    public override void OnEnter()
    {
        // Experience is recalculated before any result logic reads or saves player data.
        PlayerExperience.CalculatePlayerExperience();
        if (!Global.isAchievementOnBoardingDone)
        {
            // The Next button stays unusable until the achievement onboarding has been completed.
            resultScreenNextButton.enabled = false;
    

       
        }
        SoundManager.instance.StopBBQBG();


        // Challenge mode needs both the enabled and unlocked flags for the current city. This same
        // pair of checks chooses between ticket and star handling throughout the class.
        if (Global.isChallengeEnabled[Global.cityID] && Global.isChallangeUnlocked[Global.cityID])
        {
            for (int i = 0; i < startDisable.Length; i++)
            {
                startDisable[i].SetActive(false);
            }
           
            challengeStartTicketDisable.SetActive(true);
            // The challenge layout hides the bonus row and moves the remaining panels onto the
            // positions of empty anchor objects.
            Bonus.gameObject.SetActive(false);              

            levelCleared.gameObject.transform.position = levelcldEmpty.transform.position;
            // Tips and customers served are reparented under the earning panel first, so moving
            // earning on the next lines carries them along.
            tips.gameObject.transform.parent = earning.gameObject.transform;
            customersSvd.gameObject.transform.parent = earning.gameObject.transform;
            earning.gameObject.transform.position = earnedEmpty.transform.position;

            totalEarnings.gameObject.transform.position = totalBalanceEmpty.transform.position;
        }
        else
        {
            // For normal levels every star silhouette is shown again, undoing any earlier
            // challenge layout.
            for (int i = 0; i < startDisable.Length; i++)
            {
                startDisable[i].SetActive(true);
            }
        }
        
        // Enabling the component starts Update, which handles the back key and the game-over
        // sound.
        enabled = true;




        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.playFor1HourStraight);

        // City index 4 gets an extra mission check for the grill, run before the result is
        // counted.
        if (Global.cityID == 4)
        {
            MissionSystemManager.instance.CheckMissionForEmptyGrill(Mission5Ids.DontLeaveTheGrillForMoreThan5SecondsThroughoutALevel);
        }



        // On a repeat entry the animator stays off so the screen appears in its final state.
        // Onboarding runs only when no level-up is pending. The achievement prompt takes priority
        // over the mission prompt.
        if (isAnimatedOnce)
        {         
            resultScreen.GetComponent<Animator>().enabled = false;
            if (!Global.isPlayerLevelUp)
            {
                if (!Global.isAchievementOnBoardingDone && CustomAchievementsManager.customAchievements[0].isUnlocked)
                {
                    OnBoarding.instance.onBoardingPlaying = true;
                    OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.achievementTapOnMissionBtn);
                }
                else if (!Global.isMissionOnBoardingDone && Global.showOnBoardingForMissions && Global.isLetsStartCookingOnBoardingDone)
                {
                    OnBoarding.instance.onBoardingPlaying = true;
                    OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.missionTapHereMsg1);
                }
               
            }
            // The mission button becomes usable only on repeat entries; the first entry turns it
            // off further down.
            missionButton.interactable = true;
        }
        else
        {
            resultScreen.GetComponent<Animator>().enabled = true;
        }

        // Queued sound effects are dropped and the background volume is halved. Retry and
        // ExitInGame restore it to 1.
        SoundManager.instance.RemoveAllSFXFromList();
        SoundManager.instance.DecreaseBGVolume(0.5f);
        if (Global.cityID == 0)
        {
            OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.sauceBurnedMsg);
            OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.dropSauceInDustbinMsg);
        }

        // Must be reset before counting, because this state object is reused across results.
        starAchieved = 0;
        bgOverlay.SetActive(true);
        resultScreen.SetActive(true);

        tipsEarned.text =Global.tipEarnedInCurrentLevel.ToString();
        // Shows served over total, for example 7 served of 10 gives "7/10".
        customersServed.text = Global.noOfCustomersServedInCurrentLevel.ToString()+"/"+Global.totalNoOfCustomers.ToString();

              

        // All result stars are hidden first, so only stars earned in this result are shown again
        // below or by DisplayStars.
        for (int i = 0; i < resultScreenStars.Length; i++)
        {
            resultScreenStars[i].SetActive(false);
        }

        // In challenge mode the gold ticket counts as a single star, so starAchieved is at most 1
        // there.
        if (Global.isChallengeEnabled[Global.cityID] && Global.isChallangeUnlocked[Global.cityID])
        {
            if (GameManager.instance.goldTicket.activeSelf)
            {
                               
                starAchieved++;
                isLevelFailed = false;
                if (isAnimatedOnce)
                {
                    ChallengeResultTicketEnb.SetActive(true);
                }
            }
        }
        else
        {
            // Each active gold star adds one. For example, goldStar[0] and goldStar[1] active
            // gives starAchieved 2 and marks the level as passed.
            for (int i = 0; i < GameManager.instance.goldStar.Length; i++)
            {
                if (GameManager.instance.goldStar[i].activeSelf)
                {
                   

                    starAchieved++;
                    isLevelFailed = false;
                    if (isAnimatedOnce)
                    {
                        resultScreenStars[i].SetActive(true);
                    }
                }
            }
        }

        if (starAchieved > 0)
        { 
            // Each first-time flag is set before its event is sent, so these analytics events go
            // out at most once.
            if (!Global.IsFTUEFirstGameOverEventRegistered)
            {
                Global.IsFTUEFirstGameOverEventRegistered = true;
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_l1_level1_cleared);
            }
            if (Global.levelNumber == 2 && !Global.IsFTUE025_SecondLevelClear)
            {
                Global.IsFTUE025_SecondLevelClear = true;
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_l1_second_level_clear);
            }
        }

        // The staged reveal runs only on the first entry and only when at least one star or the
        // ticket was earned.
        if (starAchieved > 0 && !isAnimatedOnce)
        {
            StartCoroutine(DisplayStars(starAchieved));
        }

       
        // This must come after the star loops and the coroutine check, because both read
        // isAnimatedOnce to tell a first entry from a repeat entry.
        if (!isAnimatedOnce)
        {
            isAnimatedOnce = true;
            missionButton.interactable = false;
        }

        // Per-city checks for the sad or lost customer missions run only on a passing result.
        if (starAchieved > 0)
        {
            if (Global.cityID == 3)
            {
                MissionSystemManager.instance.CheckMissionForSadCustomer(Mission4Ids.DontMakeASingleCustomerSadThroughOutTheLevel);
            }
            else if (Global.cityID == 4)
            {
                MissionSystemManager.instance.CheckMissionForSadCustomerForCity5(Mission5Ids.DontLeaveASingleCustomerSadDuringALevel);
            }
            else if (Global.cityID == 6)
            {
                MissionSystemManager.instance.CheckMissionForSadCustomerForCity7(Mission7Ids.DontLoseASingleCustomerInAlevel);
            }
        }

        // Analytics currency fields record the coins collected this level, with the premium
        // currency fixed at zero.
        Global.gcSourced =  GameManager.coinsCollected.ToString();
        Global.pcSourced = "0";
        Global.gcSourcedDouble = GameManager.coinsCollected;
        Global.pcSourcedDouble = 0;
        //GA param
        Param8.earnedXP = Global.totalXPEarned - Param8.earnedXP;
        Param9.earnedStars = starAchieved;

        

        //Send level attempt event to Analytics
        if (Global.isChallangeUnlocked[Global.cityID] && Global.isChallengeEnabled[Global.cityID])
        {
            // Since a challenge yields at most one ticket, this condition holds on every challenge
            // result.
            if (starAchieved < 2)
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.challenge_level_attempt);
        }
        else if(starAchieved < 4)
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.level_attempt);
        



        // A three-star normal level is added to levelAllStars under its city as the key
        // "cityStateID_levelNumber". The per-city count only rises when the key is new, so
        // replaying a three-star level does not count it twice.
        if (starAchieved == 3)
        {
            if (!(Global.isChallengeEnabled[Global.cityID] && Global.isChallangeUnlocked[Global.cityID]))
            {
                if (!Global.levelAllStars.ContainsKey(Global.cityID))
                {
                    List<string> levels = new List<string>();
                    levels.Add(CitySelectionState.instance.cityStateID + "_" + GameManager.levelNumber);
                    Global.levelAllStars.Add(Global.cityID, levels);
                    Global.allStarLevelsCountPerCity[Global.cityID] += 1;
                }
                else
                {
                    List<string> levels = Global.levelAllStars[Global.cityID];
                    if (!levels.Contains(CitySelectionState.instance.cityStateID + "_" + GameManager.levelNumber))
                    {
                        levels.Add(CitySelectionState.instance.cityStateID + "_" + GameManager.levelNumber);
                        Global.levelAllStars[Global.cityID] = levels;
                        Global.allStarLevelsCountPerCity[Global.cityID] += 1;
                    }
                }
            }





            // The three-star streak only advances while the mission session flag is set, but any
            // result with fewer stars resets it.
            if (MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
            {
                Global.noOfLevelClearedConsecutivelyWith3Stars++;
            }
        }
        else
        {
            Global.noOfLevelClearedConsecutivelyWith3Stars = 0;
        }



        // Best results are only ever raised, never lowered. A challenge level stores 1 as soon as
        // the ticket is earned; a normal level stores the new star count, for example 1 raised to
        // 3.
        if (Global.isChallengeEnabled[Global.cityID] && Global.isChallangeUnlocked[Global.cityID])
        {
            if (Global.starsAchievedPerChallangeLevel[GameManager.challangeLevelNumber] < starAchieved)
            {
                Global.starsAchievedPerChallangeLevel[GameManager.challangeLevelNumber] = 1;
                Global.SaveChallangeStarsAchievedPerLevel();
            }
        }
        else
        {
            if (Global.starsAchievedPerLevel[GameManager.levelNumber] < starAchieved)
            {
                Global.starsAchievedPerLevel[GameManager.levelNumber] = starAchieved;
                Global.SaveStarsAchievedPerLevel();
            }
        }
        // Runs after the best-star update so the completed count includes this level.
        CalculateLevelsCompleted();

        // The buttons animate only when arriving straight from gameplay, and that flag is used up
        // here.
        if (InGameState.isFromGamePlay)
        {
            buttonsParent.GetComponent<Animator>().enabled = true;
            InGameState.isFromGamePlay = false;
        }
        else
        {
            buttonsParent.GetComponent<Animator>().enabled = false;
        }
        // Fetches the server time only when online and when it has not been fetched yet.
        if (MenuSystem.CheckInternetConnection() && string.IsNullOrEmpty(Global.ServerTime))
        {
            SessionHandler.instance.GetServerTime();
        }
        if (!Global.IsRatingPopUpShown)
        {
           
            // The rating popup is shown at most once, in the Pasta_Street city when its latest
            // unlocked level is 5 and the server allows rating. It hides menuHUD until ExitInGame
            // closes the popup.
            if (Global.isRateEnabledFromServer && Global.cityID == (int)CityID.Pasta_Street && Global.latestLevelUnlocked[(int)CityID.Pasta_Street] == 5)
            {
               
                    menuHUD.SetActive(false);
                    RateUspopup.SetActive(true);
                    Global.IsRatingPopUpShown = true;
               
            }
        }


        // On failure the buttons appear at once, because DisplayStars never runs. The ribbon, text
        // and silhouettes switch to their red versions.
        if (isLevelFailed)
        {
            buttonsParent.SetActive(true);
            levelRibben.sprite = levelRibbenRed;
            levelStatus.text = Localization.Get("levelFailed");
            levelStatus.color = new Color(1.0f, 0, 0);

            if (Global.isChallangeUnlocked[Global.cityID] && Global.isChallengeEnabled[Global.cityID])
            {

                challengeStartTicketDisable.GetComponent<Image>().sprite = redTicketSilheoute;
                challengeStartTicketDisable.SetActive(true);


            }
            else
            {
                for (int i = 0; i < startDisable.Length; i++)
                {
                    startDisable[i].GetComponent<Image>().sprite = redStarSilheoute[i];
                }
                challengeStartTicketDisable.SetActive(false);
            }
            // The failure total only grows during a mission session, while the lose-three-in-a-row
            // achievement is checked on every failure.
            if(MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
                Global.totalNoOfTimesLevelFailed++;

            GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.loseALevel3TimesInARow);
        }
        else
        {
            if (Global.isChallangeUnlocked[Global.cityID] && Global.isChallengeEnabled[Global.cityID])
            {
                levelStatus.text = Localization.Get("level") + " " + Global.challangeLevelNumber +" "+ Localization.Get("completed");

                Global.totalNoOfTimesLevelFailed = 0;//will be always zero 
                // The next challenge level unlocks only when the played level is the newest one
                // and the city has not reached its challenge total.
                if (Global.latestChallangeLevelUnlocked[Global.cityID] < Global.totalChallengeLevelsPerCity[Global.cityID])
                {
                    if (Global.challangeLevelNumber >= Global.latestChallangeLevelUnlocked[Global.cityID])
                        Global.latestChallangeLevelUnlocked[Global.cityID]++;
                }
            }
            else
            {
                levelStatus.text = Localization.Get("level") + " " + Global.levelNumber + " " + Localization.Get("completed");

                Global.totalNoOfTimesLevelFailed = 0;//will be always zero
                // Unlocking only happens from the newest level below the city's cap. For example,
                // with latest 5 of 20, clearing level 5 unlocks 6, while replaying level 3 leaves
                // it at 5.
                if (Global.latestLevelUnlocked[Global.cityID] < Global.totalLevelsPerCity[Global.cityID])
                {
                    if (Global.levelNumber >= Global.latestLevelUnlocked[Global.cityID])
                    {
                        Global.latestLevelUnlocked[Global.cityID]++;

                        // Runs right after a new level unlocks, so the challenge state can be
                        // re-evaluated with the new progress.
                        CitySelectionState.instance.GetCityIDForEnableChallenge();
                    }
                }
            }

            //--
            if (!Global.isCustomerLost && MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
            {
                if (Global.cityID == 6)
                {
                    Global.noOfLevelsClearedWithoutLosingCustomerConsecutivelyBBQ++;
                }
                else
                {
                    Global.noOfLevelsClearedWithoutLosingCustomerConsecutively++;
                }
                Global.noOfAnyLevelClearedWithoutLosingCustomer++;
            }

            //--
            if (Global.noOfPastaServedInALevel >= Global.noOfPastaOrderedInALevel)
            {
                if (MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
                {
                    Global.noOfLevelClearedConsecutivelyByServingAllPasta++;
                }           
            }
            else
            {
                Global.noOfLevelClearedConsecutivelyByServingAllPasta = 0;
            }

            //--
            if (Global.noOfCheeseCakeOrderedInALevel > 0)
            {
                if (Global.noOfCheeseCakeServedInALevel >= Global.noOfCheeseCakeOrderedInALevel)
                {
                    if (MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
                    {
                        Global.noOfLevelsClearedWithAllCheeseCakeServed++;
                    }               
                }
            }

            //--
            if (!Global.isDishBurned)
            {
                if (MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
                {
                    Global.noOfLevelClearedWithoutBurningDish++;
                    Global.noOfLevelClearedWithoutBurningDishInARow++;               
                }


                GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.complete15LevelsWithoutBurningDishInARow);
                GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.complete30LevelsWithoutBurningDishInARow);
                GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.complete5LevelsWithoutBurningDishInARow);

               
            }
            else
            {
                Global.noOfLevelClearedWithoutBurningDishInARow = 0;
            }
        }

        // This sits outside the pass and fail branches, so a failed level can also advance or
        // reset the tip streak.
        if (Global.totalTipRecievedInALevel >= Global.totalTipPayableInALevel)
        {
            if (MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession)
            {
                Global.noOfLevelsClearedWithTipFromAllCustomers++;
            }           
        }
        else
        {
            Global.noOfLevelsClearedWithTipFromAllCustomers=0;
        }

        // Saving happens only after every Global counter and unlock above has been updated.
        Global.SaveCityDetails();//Save the details

        Global.SaveChallengeCityDetails();

        // Walks every achievement ID by casting each index from 0 up to noOfAchievements.
        for (int i = 0; i < CustomAchievementsManager.noOfAchievements; i++)
        {
            CustomAchievementsManager.instance.CheckAchievements((CustomAchievementsIDs)i);
        }

        CustomAchievementsManager.instance.SaveCustomAchievements();
        MissionSystemManager.instance.CheckMissions();
        


        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.Complete200Levels);
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.complete20LevelsInADay);

        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.completeEveryLevelInPastaStreetWith3Stars);
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.CompleteAllLevelsInBakerStreetWith3Stars);
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.CompleteAllLevelsinSandwichStreetWith3Stars);
        GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.CompleteAllLevelsInAsianStreetWith3Stars);


        GetComponent<AchievementsState>().UpdateUI();

        // Cleared only after all the counters above have read it, so later visits to this screen
        // do not advance the mission streaks again.
        MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession = false;
        // The cloud save and the score post run last, after the local saves have finished.
        GoogleCloudSave.instance.OnClickSaveDataButton();
        if (FB.IsLoggedIn)
        {
            FacebookManager.instance.PostScore();
        }


    }
    #endregion

    #region CUSTOM_FUNCTION

    /// <summary>
    /// Counts the current city's levels that have one to three stars into
    /// CitySelectionState.levelCompleted. For example, with cityID 2 and 20 levels per city it
    /// scans indices 40 to 59. The range only lines up when earlier cities have the same level
    /// count.
    /// </summary>
    void CalculateLevelsCompleted()
    {
       
        int currCityStartLevel = Global.cityID * Global.totalLevelsPerCity[Global.cityID];
        CitySelectionState.levelCompleted = 0;

        for (int i = currCityStartLevel; i < currCityStartLevel + Global.totalLevelsPerCity[Global.cityID]; i++)
        {
            switch (Global.starsAchievedPerLevel[i])
            {
                case 3: CitySelectionState.levelCompleted++;
                    break;
                case 2: CitySelectionState.levelCompleted++;
                    break;
                case 1: CitySelectionState.levelCompleted++;
                    break;
            }
        }
    }

    /// <summary>
    /// The challenge branch shows the ticket with particles, waits 0.3 s, and plays a sound looked
    /// up by enum name; Enum.Parse throws if that name is not in SoundState. The normal branch
    /// reveals the first starsAchieved stars one every 0.4 s. Either way, the buttons appear only
    /// after the reveal finishes.
    /// </summary>
    IEnumerator DisplayStars(int starsAchieved)
    {
        if (Global.isChallengeEnabled[Global.cityID] && Global.isChallangeUnlocked[Global.cityID])
        {
            ChallengeResultTicketEnb.SetActive(true);
            TicketParticles.Play();
            String soundState = "SFX_STAR_ACHIEVED_" + 3;
            yield return new WaitForSeconds(0.3f);
            SoundManager.instance.PlaySFX((SoundState)Enum.Parse(typeof(SoundState), soundState));
            SoundManager.instance.PlaySFX(SoundState.SFX_WIN_3_STARS);
        }
        else
        {
            Debug.Log("starsAchieved" + starsAchieved);
            for (int i = 0; i < starsAchieved; i++)
            {
                resultScreenStars[i].SetActive(true);
                starParticles[i].Play();

                yield return new WaitForSeconds(0.4f);
                // The win sound plays only after the third star, so one or two stars reveal
                // silently.
                if (i == 2)
                    SoundManager.instance.PlaySFX(SoundState.SFX_WIN_3_STARS);
            }
        }
        buttonsParent.SetActive(true);
    }
    /// <summary>
    /// Replays the level after a reset of counters, kitchen and customers. It switches to
    /// InGameState and then loads the scene named "City" followed by cityID plus one, so cityID 0
    /// loads "City1".
    /// </summary>
    public void Retry()
    {
        if (MenuSystem.isBackDisabled)
            return;

        // While a level-up is pending, the tap only plays the disabled sound and nothing else
        // happens.
        if (Global.isPlayerLevelUp && MenuSystem.instance.CurrentStateID == StateID.LevelResultState)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }
        if (MenuSystem.instance.CurrentStateID == StateID.LevelResultState && Global.levelNumber == 1)
        {
            
            if (!Global.IsFTUENonLinear_RetryFirstLevel)
            {
                Global.IsFTUENonLinear_RetryFirstLevel = true;
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_l1_nonLinear_retry_first_level);
            }
        }
        // The success particle is stopped and hidden so it does not carry over into the next
        // scene.
        if (levelSuccessParticle.isPlaying)
        {
            levelSuccessParticle.gameObject.SetActive(false);
            levelSuccessParticle.Stop();
        }


        GetComponent<InGameState>().bgOverlay.SetActive(true);
        Global.noOfCustomersServedInCurrentLevel = 0;
        Global.tipEarnedInCurrentLevel = 0;
        GameManager.instance.ResetCoinLabel();
        switch (Global.cityID)
        {
            case 0:
                KitchenManager.instance.ResetProgress();
                break;
            case 1:
                PizzaKitchenManager.instance.ResetProgress();
                break;
            case 2:
                MaxiconKitchenManager.instance.ResetProgress();
                break;
            case 3:
                BakeryKitchenManager.instance.ResetProgress();
                // City 3 also counts the replay toward its repeat-a-level mission, then checks
                // that mission.
                Global.RepetALevelRightAfterPlayingIt++;
                MissionSystemManager.instance.CheckMissionSet4(Mission4Ids.RepeatALevelRightAfterPlayingIt);
                break;
            case 4:
                SandwichKitchenManager.instance.ResetProgress();
               
                break;
            case 5:
                AsianKitchenManager.instance.ResetProgress();                
                break;
            case 6:
                BBQKitchenManager.instance.ResetProgress();
                break;
        }

        GameManager.instance.currentCustomerDetails.Clear();
        SoundManager.instance.RemoveAllSFXFromList();
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);




        

        // Restored to true so the next OnEnter starts as a failure until stars are found.
        if (!isLevelFailed)
        {
            isLevelFailed = true;
        }
        isSoundPlayed = false;
        GetComponent<MenuSystem>().changeState(StateID.InGameState);
        SoundManager.instance.StopBGSound();

        SoundManager.instance.DecreaseBGVolume(1);
        // Records the real time at which loading started, before the scene load begins.
        Global.loadDelay = Time.realtimeSinceStartup;
        MenuSystem.isBackDisabled = false;
        UnityEngine.SceneManagement.SceneManager.LoadScene("City" + (Global.cityID + 1));
    }

    /// <summary>
    /// Handles Next and the back key. After the guards and resets, it unlocks items for the next
    /// level on a pass, then routes to an upgrade, level selection or city selection state. It may
    /// also open the rating popup and then restores the background volume.
    /// </summary>
    public void ExitInGame()
    {
        if (MenuSystem.isBackDisabled)
            return;

        if (Global.isPlayerLevelUp)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }
        // While the Pasta Street rating popup is open, this call only closes it and restores the
        // HUD.
        if (Global.cityID == (int)CityID.Pasta_Street && RateUspopup != null && RateUspopup.activeSelf)
        {
            RateUspopup.SetActive(false);
            menuHUD.SetActive(true);
            return;
        }
        if (levelSuccessParticle.isPlaying)
        {
            levelSuccessParticle.gameObject.SetActive(false);
            levelSuccessParticle.Stop();
        }

        Global.noOfCustomersServedInCurrentLevel = 0;
        Global.tipEarnedInCurrentLevel = 0;

        switch (Global.cityID)
        {
            case 0:
                KitchenManager.instance.ResetProgress();
                break;
            case 1:

                PizzaKitchenManager.instance.ResetProgress();
                break;
            case 2:

                MaxiconKitchenManager.instance.ResetProgress();
                break;
            case 3:

                BakeryKitchenManager.instance.ResetProgress();
                break;
            case 4:
                SandwichKitchenManager.instance.ResetProgress();
                break;
            case 5:
                AsianKitchenManager.instance.ResetProgress();
                break;
            case 6:
                BBQKitchenManager.instance.ResetProgress();
                break;
        }

        

        GameManager.instance.currentCustomerDetails.Clear();
        isSoundPlayed = false;
        // Only a passed level unlocks the items for levelNumber + 1, after which the flag returns
        // to true.
        if (!isLevelFailed)
        {
            switch (Global.cityID)
            {
                case 0:
                    KitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 1:

                    PizzaKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 2:

                    MaxiconKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 3:
                    BakeryKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;

                case 4:
                    SandwichKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 5:
                    AsianKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 6:
                    BBQKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
            }


            isLevelFailed = true;
        }

        

        GameManager.instance.ResetCoinLabel();

        SoundManager.instance.RemoveAllSFXFromList();
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

        // Until the upgrade onboarding is done in Pasta Street, the player goes to the upgrade
        // menu once level 2 is unlocked and the coins cover a specific appliance upgrade cost;
        // otherwise the player goes to level selection.
        if (!Global.isUpgradeScreenOnBoardingDone && Global.cityID == (int)CityID.Pasta_Street)
        {
            if (Global.latestLevelUnlocked[(int)CityID.Pasta_Street] > 1 && GameManager.TC >= UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[2].upgradeCostCoins[1])
            {
                GetComponent<MenuSystem>().changeState(StateID.UpgradeMenuState);
            }
            else
            {
                GetComponent<MenuSystem>().changeState(StateID.LevelSelectionState);
            }
        }
        else
        {
            // Each of these four loops leaves its flag true only when every item in its group is
            // at max level, stopping at the first one that is not.
            bool isIngredientsUpgraded = true;
            for (int j = 0; j < UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade.Length; j++)
            {
                if (UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[j].upgradeLevel !=
                UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[j].maxUpgradeLevel)
                {
                    isIngredientsUpgraded = false;
                    break;
                }
            }
            bool isProductUpgraded = true;
            for (int j = 0; j < UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade.Length; j++)
            {
                int productID = UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[j].productID;
                // Product IDs 8, 9 and 10 are left out of the all-upgraded check.
                if (productID != 8 && productID != 9 && productID != 10 && UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[j].upgradeLevel !=
                UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[j].maxUpgradeLevel)
                {
                    isProductUpgraded = false;
                    break;
                }
            }
            bool isApplianceUpgraded = true;
            for (int  j = 0; j < UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade.Length; j++)
            {
                if (UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[j].upgradeLevel !=
                    UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[j].maxUpgradeLevel)
                {
                    isApplianceUpgraded = false;
                    break;
                }
            }

            bool isExteriorUpgraded = true;
            for (int j = 0; j < UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade.Length; j++)
            {
                if (UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[j].upgradeLevel !=
                    UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[j].maxUpgradeLevel)
                {
                    isExteriorUpgraded = false;
                    break;
                }
            }
            
            // Recounts this city's starred levels and how many of them have three stars, using the
            // same index range as CalculateLevelsCompleted.
            int currCityStartLevel = Global.cityID * Global.totalLevelsPerCity[Global.cityID];
            int levelCount = 0;
            int eachLevelAtMaxchievedStarCount = 0;

            for (int i = currCityStartLevel; i < currCityStartLevel + Global.totalLevelsPerCity[Global.cityID]; i++)
            {
                switch (Global.starsAchievedPerLevel[i])
                {
                    case 3:eachLevelAtMaxchievedStarCount++;
                        levelCount++;
                        break;
                    case 2:
                        levelCount++;
                        break;
                    case 1:
                        levelCount++;
                        break;
                }
            }

            // Because && binds tighter than ||, the city-complete route fires when all levels are
            // starred and that popup has not been shown, or when all are three-starred and that
            // popup has not been shown, and only outside challenge mode.
            if ((levelCount == Global.totalLevelsPerCity[Global.cityID] && !Global.lastLevelPopUpShowedPerCity[Global.cityID] || (!Global.lastLevelPopUpShowedPerCityWithAll3StarComplete[Global.cityID] && eachLevelAtMaxchievedStarCount == Global.totalLevelsPerCity[Global.cityID])) && !Global.isChallengeEnabled[Global.cityID])   //this if will check wheater last level of city is completed and city up page is visited, if not popup will show at last level completion
            {
                // allLevelComplete is set before leaving so the city selection screen can show its
                // completion popup.
                Global.allLevelComplete = true;
                CitySelectionStateButton();
            }
            else
            {
                if (!Global.isChallengeEnabled[Global.cityID])
                {
                    // Every fifth level goes to the exterior screen while exterior items remain.
                    // Otherwise a fully upgraded kitchen goes to level selection and any missing
                    // upgrade goes to the upgrade menu.
                    if (Global.levelNumber % countForNavigationToExteriorUpgradeScreen == 0 && !isExteriorUpgraded)
                    {
                        GetComponent<MenuSystem>().changeState(StateID.ExteriorUpgradeState);
                    }
                    else
                    {
                        if (isIngredientsUpgraded && isProductUpgraded && isApplianceUpgraded)
                        {
                            if (Global.latestLevelUnlocked[Global.cityID] > Global.totalLevelsPerCity[Global.cityID])
                            {
                                CitySelectionStateButton();
                            }
                            else
                            {
                                GetComponent<MenuSystem>().changeState(StateID.LevelSelectionState);
                            }
                        }
                        else
                        {
                            GetComponent<MenuSystem>().changeState(StateID.UpgradeMenuState);
                        }
                    }
                }
                else//if challange enabled then check challenge timer end condiiton if not end go to levelselection
                {
                    // While the challenge timer runs, or after it ends with the challenge
                    // completed, the same routing as normal levels applies, keyed on the challenge
                    // level number. An ended, incomplete challenge goes to city selection.
                    if (!CitySelectionState.isChallengeTimerEnd)//show this page only if timer is not ending.
                    {
                        if (Global.challangeLevelNumber % countForNavigationToExteriorUpgradeScreen == 0 && !isExteriorUpgraded)
                        {
                            GetComponent<MenuSystem>().changeState(StateID.ExteriorUpgradeState);
                        }
                        else if (isIngredientsUpgraded && isProductUpgraded && isApplianceUpgraded)
                        {
                            GetComponent<MenuSystem>().changeState(StateID.LevelSelectionState);
                        }
                        else
                        {
                            GetComponent<MenuSystem>().changeState(StateID.UpgradeMenuState);
                        }
                    }
                    else if (Global.isChallangeCompleted[Global.cityID])//if timer is over and challange is completed then go to upgrade or levelselection. 
                    {
                        if (Global.challangeLevelNumber % countForNavigationToExteriorUpgradeScreen == 0 && !isExteriorUpgraded)
                        {
                            GetComponent<MenuSystem>().changeState(StateID.ExteriorUpgradeState);
                        }
                        else if (isIngredientsUpgraded && isProductUpgraded && isApplianceUpgraded)
                        {
                            GetComponent<MenuSystem>().changeState(StateID.LevelSelectionState);
                        }
                        else
                        {
                            GetComponent<MenuSystem>().changeState(StateID.UpgradeMenuState);
                        }
                    }
                    else//timer endind and all challenge levels are not complted so go citiy selection page.
                    {
                        CitySelectionStateButton();
                    }
                }
            }
        }

        // The first rating prompt appears once, after six levels are unlocked in the current city.
        // After that it only appears when count has reached 3 and this result earned at least two
        // stars.
        if ( Global.latestLevelUnlocked[Global.cityID] >= 6 && !Global.Enable_count)
        {
            RateUspopup.SetActive(true);
            Global.Enable_count = true;
        }
        else if (count >= 3 && starAchieved >= 2)
        {
            RateUspopup.SetActive(true);
            count = 0;

        }

        SoundManager.instance.DecreaseBGVolume(1);
    }

    /// <summary>
    /// Like ExitInGame's success path, this unlocks items for the next level on a pass before
    /// leaving. It always ends in city selection, skipping the upgrade routing.
    /// </summary>
    public void OnClickCitySelectionButton()
    {
        if (MenuSystem.isBackDisabled)
            return;

        if (Global.isPlayerLevelUp)
        {
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
            return;
        }
        if (Global.levelNumber == 1 && !Global.IsFTUENonLinear_GoHomeAtLevel1End)
        {
            Global.IsFTUENonLinear_GoHomeAtLevel1End = true;
            AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.ftue_L1_nonLinear_go_home_at_level1_end);
        }
        if (!isLevelFailed)
        {
            switch (Global.cityID)
            {
                case 0:
                    KitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 1:

                    PizzaKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 2:

                    MaxiconKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 3:
                    BakeryKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
              
                case 4:
                    SandwichKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;

                case 5:
                    AsianKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
                case 6:
                    BBQKitchenManager.instance.CheckForItemUnlocking(Global.levelNumber + 1);
                    break;
            }


            isLevelFailed = true;
        }
        CitySelectionStateButton();
    }


    /// <summary>
    /// Shared exit to city selection. It resets per-level state, stops the success particle and the
    /// sound, and starts a cloud transition with the flag telling city selection it came from
    /// gameplay.
    /// </summary>
    public void CitySelectionStateButton()
    {
        Global.noOfCustomersServedInCurrentLevel = 0;
        Global.tipEarnedInCurrentLevel = 0;
        if (levelSuccessParticle.isPlaying)
        {
            levelSuccessParticle.gameObject.SetActive(false);
            levelSuccessParticle.Stop();
        }
        // Stops Update's game-over sound from playing for the rest of this instance's life.
        playSound = false;
        GameManager.instance.ResetCoinLabel();
        switch (Global.cityID)
        {
            case 0:
                KitchenManager.instance.ResetProgress();
                break;
            case 1:

                PizzaKitchenManager.instance.ResetProgress();
                break;
            case 2:

                MaxiconKitchenManager.instance.ResetProgress();
                break;
            case 3:

                BakeryKitchenManager.instance.ResetProgress();
                break;
            case 4:
                SandwichKitchenManager.instance.ResetProgress();
                break;
            case 5:
                AsianKitchenManager.instance.ResetProgress();
                break;
            case 6:
                BBQKitchenManager.instance.ResetProgress();
                break;
        }

        GameManager.instance.currentCustomerDetails.Clear();
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);

        isSoundPlayed = false;

        // When quitting from the pause menu, no result screen has sent the attempt event yet. This
        // sends it with the stars active at that moment, or with zero stars in challenge mode.
        if (MenuSystem.instance.CurrentStateID == StateID.PauseMenuState)//ANALYTICS EVENT
        {
           
            Global.gcSourced = GameManager.coinsCollected.ToString();
            Global.pcSourced = "0";
            Global.gcSourcedDouble = GameManager.coinsCollected;
            Global.pcSourcedDouble = 0;
            //GA param
            Param8.earnedXP = Global.totalXPEarned - Param8.earnedXP;
            Param9.earnedStars = 0;

            if (Global.isChallangeUnlocked[Global.cityID] && Global.isChallengeEnabled[Global.cityID])
                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.challenge_level_attempt);
            else
            {
                for (int i = 0; i < GameManager.instance.goldStar.Length; i++)
                {
                    if (GameManager.instance.goldStar[i].activeSelf)
                    {                        
                        Param9.earnedStars++;
                    }
                }

                AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.level_attempt);
            }


        }

        SoundManager.instance.RemoveAllSFXFromList();
        SoundManager.instance.StopBGSound();
        Global.loadCitySelectionStateFromIngame = true;
        // Global.loadCitySelectionStateFromIngame is set just before the transition, so city
        // selection knows where the player came from.
        MenuSystem.instance.CloudStateTransition(0);


    }


    /// <summary>
    /// OnExit.
    /// </summary>
    public override void OnExit()
    {
        enabled = false;
        bgOverlay.SetActive(false);
        resultScreen.SetActive(false);
        // Rebind returns the result animator to its default state, so the next time it is enabled
        // it starts from the beginning.
        resultScreen.GetComponent<Animator>().Rebind();
        gameplay.SetActive(false);
    }

    /// <summary>
    /// Raises the back event.
    /// </summary>
    public override void OnBack()
    {
        // The checks run in priority order. A running onboarding absorbs the back press as a tap.
        // Level-up screens close next, then the bonus popup. Only when none of these is open does
        // back act like ExitInGame.
        if (OnBoarding.instance.onBoardingPlaying)
        {
            Global.isTapped = true;
            return;
        }
        if (Global.isPlayerLevelUp || MainMenuState.instance.playerLevelUpScreen.activeSelf || MainMenuState.instance.newCityUnlockLevelUpScreen.activeSelf)
        {
            MenuSystem.instance.GetComponent<MainMenuState>().DisableLevelUpScreen();
            return;
        }
        if (bonusInfoPopup.activeSelf)
        {
            OnClickBonusHelp(0);
            return;
        }
        ExitInGame();

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // Escape goes through OnBack, so the hardware back key follows the same priority as the
        // on-screen back.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
        

        // The game-over sound plays once when a failed result becomes visible. isSoundPlayed is
        // set even on a pass, so it is only checked once per result.
        if (resultScreen.activeInHierarchy && !isSoundPlayed && playSound)
        {
            if (isLevelFailed)
            {
                SoundManager.instance.PlaySFX(SoundState.SFX_GAMEOVER);
                               
            }
            isSoundPlayed = true;          
        }

    }

    /// <summary>
    /// 1 to display bonus, 0 to hide it
    /// </summary>
    /// <param name="i"></param>
    public void OnClickBonusHelp(int i)
    {
        SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
        // Values other than 0 and 1 only play the tap sound.
        switch (i)
        {
            case 0:
                bonusInfoPopup.SetActive(false);
                break;
            case 1:
                bonusInfoPopup.SetActive(true);
                break;
        }
    }

    #endregion
}
