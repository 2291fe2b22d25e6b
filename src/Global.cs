using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

// The game's shared state. Per-street arrays hold 12 entries (streets 0..11, 0..6 implemented);
// level arrays are flat: street * 40 + level (0-based), challenge levels street * 15 + level.
// Progress is kept in PlayerPrefs by the Load*/Save* pairs; flags and lifetime counters that no
// file saves are properties stored under their own name each time they are set.
public static class Global
{
    /// <summary>
    /// Every per-street array and loop below is sized from these. Streets * LevelsPerStreet gives
    /// 480 level entries, and Streets * ChallengeLevels gives 180 challenge entries.
    /// </summary>
    const int Streets = 12, LevelsPerStreet = 40, ChallengeLevels = 15;

    // Saved progress: Load*/Save* pairs
    public static void LoadStarsAchievedPerLevel()
    {
        // Assigns a new 480-entry array, with 0 stars where nothing is saved. Any reference taken
        // earlier to the old array no longer sees loaded values.
        starsAchievedPerLevel = Ints("starsAchievedPerLevel", 0, Streets * LevelsPerStreet);
    }

    public static void SaveStarsAchievedPerLevel()
    {
        // The whole flat array is written under one key, so every street's levels are saved
        // together.
        Ints("starsAchievedPerLevel", starsAchievedPerLevel);
    }

    // one key per level, as CitySelectionState.resettingChallengeDate writes them
    public static void LoadChallangeStarsAchievedPerLevel()
    {
        // Unlike the Ints-based loads, this refills the existing array in place. Its length (180)
        // decides how many keys are read.
        for (int i = 0; i < starsAchievedPerChallangeLevel.Length; i++)
        {
            // A missing key gives 0. For example, challenge entry 7 reads key
            // starsChallangeAchievedPerLevel7.
            starsAchievedPerChallangeLevel[i] = PlayerPrefs.GetInt("starsChallangeAchievedPerLevel" + i, 0);
        }
    }

    public static void SaveChallangeStarsAchievedPerLevel()
    {
        // Writes one key per entry, which is 180 PlayerPrefs calls on each save.
        for (int i = 0; i < starsAchievedPerChallangeLevel.Length; i++)
        {
            PlayerPrefs.SetInt("starsChallangeAchievedPerLevel" + i, starsAchievedPerChallangeLevel[i]);
        }
    }

    public static void LoadChallTotCoins()
    {
        // Each key ends in the street index. Street 3, for example, reads
        // totalCoinsEarnedPerChallengeLocation3, and gets 0 if it is unsaved.
        for (int i = 0; i < Streets; i++)
        {
            totalCoinsEarnedPerChallengeLocation[i] = PlayerPrefs.GetInt("totalCoinsEarnedPerChallengeLocation" + i, 0);
        }
    }

    public static void LoadChallTotGems()
    {
        for (int i = 0; i < Streets; i++)
        {
            totalGemsEarnedPerChallengeLocation[i] = PlayerPrefs.GetInt("totalGemsEarnedPerChallengeLocation" + i, 0);
        }
    }

    public static void LoadCityDetails()
    {
        citiesUnlocked = Bools("citiesUnlocked");
        // Street 0 is forced open after loading. Even a first run with no saved array, or a saved
        // false, leaves it unlocked.
        citiesUnlocked[0] = true;
        // Defaults to 1, the same value as the field's Fill(1), so an unsaved street starts at
        // level 1 either way.
        latestLevelUnlocked = Ints("latestLevelUnlocked", 1);
        lastLevelPopUpShowedPerCity = Bools("lastLevelPopUpShowedPerCity");
        lastLevelPopUpShowedPerCityWithAll3StarComplete = Bools("lastLevelPopUpShowedPerCityWithAll3StarComplete");
        LatestUnlockedCityID = PlayerPrefs.GetInt("LatestUnlockedCityID", 0);
    }

    /// <summary>
    /// Writes exactly the five values LoadCityDetails reads, under the same keys. Adding a field to
    /// one method means adding it to the other.
    /// </summary>
    public static void SaveCityDetails()
    {
        Bools("citiesUnlocked", citiesUnlocked);
        Ints("latestLevelUnlocked", latestLevelUnlocked);
        Bools("lastLevelPopUpShowedPerCity", lastLevelPopUpShowedPerCity);
        Bools("lastLevelPopUpShowedPerCityWithAll3StarComplete", lastLevelPopUpShowedPerCityWithAll3StarComplete);
        PlayerPrefs.SetInt("LatestUnlockedCityID", LatestUnlockedCityID);
    }

    public static void LoadCurrentLevelOfCities()
    {
        // Both arrays are replaced with 12 entries that default to 0.
        currentLevelNo = Ints("currentLevelNo");
        nextLevelNo = Ints("nextLevelNo");
    }

    public static void SaveCurrentLevelOfCities()
    {
        Ints("currentLevelNo", currentLevelNo);
        Ints("nextLevelNo", nextLevelNo);
    }

    public static void LoadChallangeCurrentLevelOfCities()
    {
        // Mirrors LoadCurrentLevelOfCities under separate challange* keys, so normal and challenge
        // progress never overwrite each other.
        challangeCurrentLevelNo = Ints("challangeCurrentLevelNo");
        challangeNextLevelNo = Ints("challangeNextLevelNo");
    }

    public static void SaveChallangeCurrentLevelOfCities()
    {
        Ints("challangeCurrentLevelNo", challangeCurrentLevelNo);
        Ints("challangeNextLevelNo", challangeNextLevelNo);
    }

    public static void LoadDailyBonus()
    {
        for (int i = 0; i < Streets; i++)
        {
            // A street with no saved bonus gets an empty timer string and an amount of 0.
            dailyBonusTimer[i] = PlayerPrefs.GetString("dailyBonusTimer" + i, "");
            dailyBonusAmount[i] = PlayerPrefs.GetInt("dailyBonusAmount" + i, 0);
        }
    }

    public static void SaveDailyBonus()
    {
        for (int i = 0; i < Streets; i++)
        {
            // Delegates to the per-street overload, so a full save and a single-street save write
            // identical keys.
            SaveDailyBonus(i);
        }
    }

    /// <summary>
    /// Indexes both arrays directly, so a cityID outside 0..11 throws IndexOutOfRangeException.
    /// </summary>
    public static void SaveDailyBonus(int cityID)
    {
        PlayerPrefs.SetString("dailyBonusTimer" + cityID, dailyBonusTimer[cityID]);
        PlayerPrefs.SetInt("dailyBonusAmount" + cityID, dailyBonusAmount[cityID]);
    }

    public static void LoadDate()
    {
        // The challenge start is split over date, month, year and time keys, each with its own
        // Load/Save pair. All four loads are needed to rebuild the full start.
        challangeStartDate = PlayerPrefs.GetInt("challangeStartDate", 0);
    }

    public static void SaveDate()
    {
        PlayerPrefs.SetInt("challangeStartDate", challangeStartDate);
    }

    public static void LoadMonth()
    {
        challangeStartMonth = PlayerPrefs.GetInt("challangeStartMonth", 0);
    }

    public static void SaveMonth()
    {
        PlayerPrefs.SetInt("challangeStartMonth", challangeStartMonth);
    }

    public static void LoadYear()
    {
        challangeStartYear = PlayerPrefs.GetInt("challangeStartYear", 0);
    }

    public static void SaveYear()
    {
        PlayerPrefs.SetInt("challangeStartYear", challangeStartYear);
    }

    public static void LoadTime()
    {
        // Uses the same default as the challangeStartTime initializer, so the value is the same
        // before and after loading when nothing is saved.
        challangeStartTime = PlayerPrefs.GetString("challangeStartTime", "12:0:0 AM");
    }

    public static void SaveTime()
    {
        PlayerPrefs.SetString("challangeStartTime", challangeStartTime);
    }

    public static void LoadElapsedTime()
    {
        // Defaults to 96, matching the field initializer, so an unsaved value looks the same
        // before and after loading.
        challangeElapsedTime = PlayerPrefs.GetInt("challangeElapsedTime", 96);
    }

    public static void SaveElapsedTime()
    {
        PlayerPrefs.SetInt("challangeElapsedTime", challangeElapsedTime);
    }

    public static void LoadChallangeTimer()
    {
        for (int i = 0; i < Streets; i++)
        {
            // An unsaved street gets an empty string, which is also the value Fill("") gives the
            // field.
            challangeTimer[i] = PlayerPrefs.GetString("challangeTimer" + i, "");
        }
    }

    public static void SaveChallangeTimer()
    {
        for (int i = 0; i < Streets; i++)
        {
            // Goes through the per-street overload, so both paths write the same
            // challangeTimer<id> key.
            SaveChallangeTimer(i);
        }
    }

    public static void SaveChallangeTimer(int cityID)
    {
        PlayerPrefs.SetString("challangeTimer" + cityID, challangeTimer[cityID]);
    }

    public static void LoadChallangedtimerEnd()
    {
        for (int i = 0; i < Streets; i++)
        {
            // No default is passed, so whatever PlayerPrefsX.GetBool returns for a missing key is
            // used.
            isChallangedtimerEnd[i] = PlayerPrefsX.GetBool("isChallangedtimerEnd" + i);
        }
    }

    /// <summary>
    /// Saves only the given street, so a caller must call this once for each street it changes.
    /// </summary>
    public static void SaveChallangedtimerEnd(int cityID)
    {
        PlayerPrefsX.SetBool("isChallangedtimerEnd" + cityID, isChallangedtimerEnd[cityID]);
    }

    public static void SavenotificationDateForChallenge(int cityID)
    {
        // Per-street writer for the dates that LoadChallengeCityDetails reads.
        // SaveChallengeCityDetails does not write them.
        PlayerPrefs.SetString("notificationDateForChallenge" + cityID, notificationDateForChallenge[cityID]);
    }

    public static void LoadChallengeCityDetails()
    {
        isChallangeUnlocked = Bools("isChallangeUnlocked");
        isChallangeCompleted = Bools("isChallangeCompleted");
        isChallengeEnabled = Bools("isChallengeEnabled");
        isChallangeRewardClaimed = Bools("isChallangeRewardClaimed");
        latestChallangeLevelUnlocked = Ints("latestChallangeLevelUnlocked", 1);
        // Defaults to -1, the same as the field initializer, so having no earlier street reads as
        // -1 rather than as street 0.
        preCityIDForEnableChallenge = PlayerPrefs.GetInt("preCityIDForEnableChallenge", -1);
        SettingChallengeFnshPopup = PlayerPrefsX.GetBool("SettingChallengeFnshPopup");
        // Unlike the other bool flags loaded here, this one defaults to true when unsaved.
        ChallengeFirstTime = PlayerPrefsX.GetBool("ChallengeFirstTime", true);
        IsChallengeTimerStarted = PlayerPrefsX.GetBool("IsChallengeTimerStarted");
        for (int i = 0; i < Streets; i++)
        {
            // Read in the same pass as the other challenge details. Only
            // SavenotificationDateForChallenge writes these keys back.
            notificationDateForChallenge[i] = PlayerPrefs.GetString("notificationDateForChallenge" + i, "");
        }
    }

    /// <summary>
    /// Writes the same keys LoadChallengeCityDetails reads, except the notification dates, which
    /// have their own per-street saver.
    /// </summary>
    public static void SaveChallengeCityDetails()
    {
        Bools("isChallangeUnlocked", isChallangeUnlocked);
        Bools("isChallangeCompleted", isChallangeCompleted);
        Bools("isChallengeEnabled", isChallengeEnabled);
        Bools("isChallangeRewardClaimed", isChallangeRewardClaimed);
        Ints("latestChallangeLevelUnlocked", latestChallangeLevelUnlocked);
        PlayerPrefs.SetInt("preCityIDForEnableChallenge", preCityIDForEnableChallenge);
        PlayerPrefsX.SetBool("SettingChallengeFnshPopup", SettingChallengeFnshPopup);
        PlayerPrefsX.SetBool("ChallengeFirstTime", ChallengeFirstTime);
        PlayerPrefsX.SetBool("IsChallengeTimerStarted", IsChallengeTimerStarted);
    }

    // analytics "already sent" flags; seg_container is kept under "LFiredCompleted"
    public static void LoadLFiredUnlock()
    {
        for (int i = 0; i < Streets; i++)
        {
            // One key per street, LFiredUnlock0 through LFiredUnlock11.
            Lfirebase_Unlocked[i] = PlayerPrefsX.GetBool("LFiredUnlock" + i);
        }
    }

    public static void SaveLFiredUnlock(int cityID)
    {
        PlayerPrefsX.SetBool("LFiredUnlock" + cityID, Lfirebase_Unlocked[cityID]);
        // Every save of an unlock flag also rewrites the whole seg_container array.
        Bools("LFiredCompleted", seg_container);
    }

    public static void LoadLFiredEnable()
    {
        // Replaces the array rather than refilling it, so earlier references keep the old flags.
        Lfirebase_Enabled = Bools("LFiredEnable");
    }

    public static void SaveLFiredEnable()
    {
        Bools("LFiredEnable", Lfirebase_Enabled);
        // As in SaveLFiredUnlock, the segment flags are saved along with the enable flags.
        Bools("LFiredCompleted", seg_container);
    }

    // merged with the flags in memory: a progress reset keeps its segments (SettingScript copies them back)
    public static void LoadLFiredCompleted()
    {
        // Reads as many entries as seg_container holds (25), with false where nothing is saved.
        bool[] saved = PlayerPrefsX.GetBoolArray("LFiredCompleted", false, seg_container.Length);
        for (int i = 0; i < seg_container.Length; i++)
        {
            // Merges with OR, so a flag set in memory or in storage stays set. Loading never
            // clears one, and calling this twice changes nothing more.
            seg_container[i] |= saved[i];
            // seg_temp_container gets the same saved flags, OR-ed with its own, and is indexed
            // with seg_container's length.
            seg_temp_container[i] |= saved[i];
        }
    }

    // the levels with 3 stars, per street, rebuilt from the saved stars ("CITY0_5" = street 0, flat level 5)
    public static void LoadLevelBonusIndex()
    {
        // The dictionary is rebuilt from scratch on each call, so a street that has lost all its
        // three-star levels also loses its entry.
        levelAllStars.Clear();
        for (int c = 0; c < Streets; c++)
        {
            List<string> levels = new List<string>();
            // l walks the street's slice of the flat array. Street 2, for example, covers 80..119.
            for (int l = c * LevelsPerStreet; l < (c + 1) * LevelsPerStreet; l++)
            {
                // Only exactly 3 stars counts. Any other value is skipped.
                if (starsAchievedPerLevel[l] == 3)
                {
                    // The suffix is the flat index, not the level within the street, so street 1's
                    // first level ends in _40. A number with no CityStateID member prints as the
                    // number.
                    levels.Add((CityStateID)c + "_" + l);
                }
            }
            // Streets with no three-star level get no key, so readers have to use TryGetValue or
            // ContainsKey.
            if (levels.Count > 0)
            {
                levelAllStars[c] = levels;
            }
            // Set for every street, 0 included, so the count always matches the list stored for
            // that street.
            allStarLevelsCountPerCity[c] = levels.Count;
        }
    }

    public static void ResetFlurryData()
    {
        // Fresh all-false arrays replace the old ones, and nothing is written to PlayerPrefs.
        // Saved flags come back on the next LoadLFiredUnlock or LoadLFiredEnable.
        Lfirebase_Unlocked = new bool[Streets];
        Lfirebase_Enabled = new bool[Streets];
        // A chained assignment sets all five strings to empty.
        ctaSource = gcSourced = pcSourced = sourceType = invokedFromState = "";
        gcSourcedDouble = pcSourcedDouble = 0;
    }

    // Current selection and progress scalars
    public static bool allLevelComplete, isPlayerLevelUp;
    public static int cityID, itemCurrentUpgradeLevel, LatestUnlockedCityID, levelNumber = 1;
    public static int latestCityUnlocked = 1, noOfCustomersServedInCurrentLevel, tipEarnedInCurrentLevel, totalNoOfCustomers;

    // Per-street arrays (street 0..11)
    public static bool[] citiesUnlocked = { true, false, false, false, false, false, false, false, false, false, false, false };
    public static bool[] citiesDownloaded = new bool[Streets], lastLevelPopUpShowedPerCity = new bool[Streets], lastLevelPopUpShowedPerCityWithAll3StarComplete = new bool[Streets];
    /// <summary>
    /// Fill(1) gives twelve entries of 1, the same default LoadCityDetails uses when nothing is
    /// saved.
    /// </summary>
    public static int[] latestLevelUnlocked = Fill(1), currentLevelNo = new int[Streets], nextLevelNo = new int[Streets];
    public static int[] allStarLevelsCountPerCity = new int[Streets], dailyBonusAmount = new int[Streets];
    public static string[] dailyBonusTimer = Fill("");
    /// <summary>
    /// Filled only by LoadLevelBonusIndex and keyed by street index. It stays empty until that
    /// method runs.
    /// </summary>
    public static Dictionary<int, List<string>> levelAllStars = new Dictionary<int, List<string>>();
    /// <summary>
    /// Every street reports 40 levels, which is the LevelsPerStreet block size used in
    /// starsAchievedPerLevel.
    /// </summary>
    public static int[] totalLevelsPerCity = Fill(LevelsPerStreet);
    public static int[] Lfirebase_allproductUnlockedIncity = Fill(25);
    /// <summary>
    /// These three arrays are read at a street id. Street 0's coin and gem entries are 0, and
    /// street 3's entries are 12000 coins, 15 gems and experience level 9.
    /// </summary>
    public static int[] unlockCityCoinsRequired = { 0, 2500, 6000, 12000, 20000, 30000, 45000, 60000, 80000, 100000, 125000, 150000 };
    public static int[] unlockCityGemsRequired = { 0, 5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55 };
    public static int[] unlockCityExperienceLevel = { 1, 3, 6, 9, 12, 15, 18, 21, 24, 27, 30, 33 };

    // Per-level arrays
    public static int[] starsAchievedPerLevel = new int[Streets * LevelsPerStreet];

    // Game configuration (totalCitiesImplemented is the last implemented street id)
    public static bool isCasinoEnabled = true, isCheatEnabled;
    /// <summary>
    /// totalNumberOfCities follows Streets and is 12, while totalCitiesImplemented holds the last
    /// implemented id.
    /// </summary>
    public static int totalCitiesImplemented = 6, totalCitiesImplementedForChallengeMode = 6, totalNumberOfCities = Streets;
    public static int unlockCasinoExperienceLevel = 7, welcomeBackRewardAmount = 10;

    // Challenge ("carnival") state and dates
    public static int challangeElapsedTime = 96, challangeLevelNumber = 1, challangeStartDate, challangeStartMonth, challangeStartYear;
    /// <summary>
    /// Has the same default string that LoadTime uses for a missing key.
    /// </summary>
    public static string challangeStartTime = "12:0:0 AM";
    // the drawn carnival street and its start, saved when set (the draw saves nothing else)
    public static string ChallengeTriggerTime { get => GetS(); set => SetS(value); }
    /// <summary>
    /// Each read and write goes straight to PlayerPrefs under key cityIDForEnableChallenge, and
    /// returns -1 when nothing is saved.
    /// </summary>
    public static int cityIDForEnableChallenge { get => GetI(-1); set => SetI(value); }
    public static bool ChallengeFirstTime = true, IsChallengeTimerStarted, SettingChallengeFnshPopup;
    public static int preCityIDForEnableChallenge = -1;
    /// <summary>
    /// No method here loads or saves challangeRemaingTimeForNotifiInSec, so it lasts only for the
    /// current run.
    /// </summary>
    public static int[] challangeCurrentLevelNo = new int[Streets], challangeNextLevelNo = new int[Streets], challangeRemaingTimeForNotifiInSec = new int[Streets];
    public static string[] challangeTimer = Fill(""), notificationDateForChallenge = Fill("");
    /// <summary>
    /// These four arrays are indexed by street. Street 2, for example, holds 2000 coins and 7 gems
    /// of cost, and 7000 coins and 24 gems of reward.
    /// </summary>
    public static int[] challengeCoinCost = { 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500 };
    public static int[] challengeGemCost = { 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
    public static int[] challengeCoinRewarded = { 5000, 6000, 7000, 8000, 9000, 10000, 11000, 12000, 13000, 14000, 15000, 16000 };
    public static int[] challengeGemRewarded = { 20, 22, 24, 26, 28, 30, 32, 34, 36, 38, 40, 42 };
    public static bool[] isChallangeCompleted = new bool[Streets], isChallangedtimerEnd = new bool[Streets], isChallangeRewardClaimed = new bool[Streets];
    public static bool[] isChallangeUnlocked = new bool[Streets], isChallengeEnabled = new bool[Streets];
    /// <summary>
    /// Fill(1) matches the default LoadChallengeCityDetails uses, and each street reports 15
    /// challenge levels.
    /// </summary>
    public static int[] latestChallangeLevelUnlocked = Fill(1), totalChallengeLevelsPerCity = Fill(ChallengeLevels);
    public static int[] starsAchievedPerChallangeLevel = new int[Streets * ChallengeLevels];
    public static int[] totalCoinsEarnedPerChallengeLocation = new int[Streets], totalGemsEarnedPerChallengeLocation = new int[Streets];

    // Onboarding / FTUE flags (saved when set)
    public static bool[] ftue_temp_container = new bool[4];
    /// <summary>
    /// A plain field, never saved.
    /// </summary>
    public static bool isTapped;
    /// <summary>
    /// Each of these reads and writes PlayerPrefsX under the exact property name, for example key
    /// isAchievementOnBoardingDone. Renaming one loses its saved value.
    /// </summary>
    public static bool isAchievementOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isBruschettaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isBurnedPastaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isCheeseCakeOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool IsCityUnlockOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isCollectAllCoinsOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isCruiseRoyaleOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isExteriorUpgradeOnBoardingDone { get => GetB(); set => SetB(value); }
    /// <summary>
    /// The only flag in this group that defaults to true, so an install with nothing saved reads as
    /// a first launch.
    /// </summary>
    public static bool IsFirstLaunch { get => GetB(true); set => SetB(value); }
    public static bool IsFTUE025_SecondLevelClear { get => GetB(); set => SetB(value); }
    public static bool IsFTUE028_WhiteSaucePastaFTUEDone { get => GetB(); set => SetB(value); }
    public static bool IsFTUE029_L2_FTUETapOnPizzaBase_Done { get => GetB(); set => SetB(value); }
    public static bool IsFTUE055_L2_FTUEPizzaServeToCustomer3_Done { get => GetB(); set => SetB(value); }
    public static bool IsFTUEFirstGameOverEventRegistered { get => GetB(); set => SetB(value); }
    public static bool IsFTUENonLinear_GoHomeAtLevel1End { get => GetB(); set => SetB(value); }
    public static bool IsFTUENonLinear_RetryFirstLevel { get => GetB(); set => SetB(value); }
    public static bool isLemonTeaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isLetsStartCookingOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isLevelUpOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isMissionOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isPastaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isPeachTeaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isRanOutOfBruschettaOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isRanOutOfCheeseOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isStatEarningInfoOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isStatUpgradeInfoOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isUpgradeScreenOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool isWelcomingOnBoardingDone { get => GetB(); set => SetB(value); }
    public static bool pizzaFirstOrder { get => GetB(); set => SetB(value); }
    public static bool pizzaUnlockCheese { get => GetB(); set => SetB(value); }
    public static bool showOnBoardingForMissions { get => GetB(); set => SetB(value); }
    public static bool Slot_FtueSlotMachineFirstTimeShown { get => GetB(); set => SetB(value); }
    public static bool Slot_FtueSlotMachineHintInLevelSelectionShown { get => GetB(); set => SetB(value); }

    // Auto-cooker / auto-oven flags (saved when set)
    public static bool isAutoCookerEnabledForAsian { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerEnabledForMaxicon { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerEnabledForPasta { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchased { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchasedForAsian { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchasedForMaxicon { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchasedTimerEnd { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchasedTimerEndAsian { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerPurchasedTimerEndTexMex { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerUnlockedForAsian { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerUnlockedForMaxicon { get => GetB(); set => SetB(value); }
    public static bool isAutoCookerUnlockedForPasta { get => GetB(); set => SetB(value); }
    public static bool isAutoOvenEnabledForBBQ { get => GetB(); set => SetB(value); }
    public static bool isAutoOvenPurchasedForBBQ { get => GetB(); set => SetB(value); }
    public static bool isAutoOvenPurchasedTimerEndBBQ { get => GetB(); set => SetB(value); }
    public static bool isAutoOvenUnlockedForBBQ { get => GetB(); set => SetB(value); }

    // Special-item stock and unlock flags (0/1), per street's special dish (saved when set)
    public static int AsianPuddingCount { get => GetI(); set => SetI(value); }
    public static int AsianPuddingUnlocked { get => GetI(); set => SetI(value); }
    public static int BBQKeyLimePieCount { get => GetI(); set => SetI(value); }
    public static int BBQKeyLimePieUnlock { get => GetI(); set => SetI(value); }
    public static int ChocolateTruffleCount { get => GetI(); set => SetI(value); }
    public static int ChocolateTruffleUnlocked { get => GetI(); set => SetI(value); }
    public static int ChurrosCount { get => GetI(); set => SetI(value); }
    public static int ChurrosUnlocked { get => GetI(); set => SetI(value); }
    /// <summary>
    /// Defaults to 8 when unsaved, unlike the other counts here, which start at 0.
    /// </summary>
    public static int CookiesCount { get => GetI(8); set => SetI(value); }
    public static int CookiesUnlocked { get => GetI(); set => SetI(value); }
    public static int DonutCount { get => GetI(); set => SetI(value); }
    public static int DonutUnlocked { get => GetI(); set => SetI(value); }
    public static int IsSpecialItem_2_Unlocked { get => GetI(); set => SetI(value); }
    public static int SI_2_Count { get => GetI(); set => SetI(value); }

    // Mission / achievement counters: lifetime totals are saved when set, per-level ones are not
    public static int totalCoinsCollectedByCompletingTask { get => GetI(); set => SetI(value); }
    public static int totalCoinsCollectedFromDailyReward { get => GetI(); set => SetI(value); }
    public static int totalCoinsEarnedThroughoutTheGame { get => GetI(); set => SetI(value); }
    public static int totalCoinsSpent { get => GetI(); set => SetI(value); }
    public static int TotalDailyCoinCollectInAsianStreat { get => GetI(); set => SetI(value); }
    public static int totalGemsCollectedFromDailReward { get => GetI(); set => SetI(value); }
    public static int totalGemsSpent { get => GetI(); set => SetI(value); }
    public static int totalNoOfCustomersServed { get => GetI(); set => SetI(value); }
    public static int totalNumberOfItemsUnlocked { get => GetI(); set => SetI(value); }
    public static int totalTipsEarned { get => GetI(); set => SetI(value); }
    public static int totalXPEarned { get => GetI(); set => SetI(value); }
    public static int noOfDaysPlayerPlayed { get => GetI(); set => SetI(value); }
    /// <summary>
    /// From here down these are plain fields. No method here loads or saves them, so they start at
    /// 0 or false on each launch.
    /// </summary>
    public static int customersComingOrederInAsianStreat, discardDishesIntoDustbinInALevel, noOfAnyLevelClearedWithoutLosingCustomer;
    public static int noOfBBQCornDogsServe3In6Seconds, noOfBBQMac_N_CheeseServe3In6Seconds, noOfBBQPork_N_ZucchiniServedIn10Seconds, NoOfBBQPorkChopServed, noOfBBQRootBeersServe3In6Seconds;
    public static int noOfCakeServedIn5Seconds, noOfCakeServedWithCherry, noOfCheeseCakeOrderedInALevel, noOfCheeseCakeServedInALevel, noOfChickenWingsServedIn8Seconds;
    public static int noOfChimichangaServedIn6Seconds, noOfChocolateTruffleOrderedInALevel, noOfChocolateTruffleServedInALevel, noOfCoffeeServedIn3Seconds, noOfCoffeeServedIn5Seconds;
    public static int noOfCookiesServed, noOfCustomerServedWearingGlasses, noOfCustomersGaveTipInALevel, noOfCustomersLostInALevel, noOfCustomerWhoPayedTipInALevel;
    public static int noOfGreenTeaServedIn8Seconds, noOfHappyCustomer, noOfHotCholteServedIn5sec, noOfKidServedInALevel, noOfKidServedInSandwichStreetALevel, noOfLemonIcedTeaServedIn7Seconds;
    public static int noOfLevelClearedConsecutivelyByServingAllPasta, noOfLevelClearedConsecutivelyWith3Stars, noOfLevelClearedWithoutBurningDish, noOfLevelClearedWithoutBurningDishInARow;
    public static int noOfLevelCompletedInADay, noOfLevelsClearedWithAllCheeseCakeServed, noOfLevelsClearedWithoutLosingCustomerConsecutively, noOfLevelsClearedWithoutLosingCustomerConsecutivelyBBQ;
    public static int noOfLevelsClearedWithTipFromAllCustomers, NoOfMainDishesServedInSandwichStreet, noOfPastaOrderedInALevel, noOfPastaServedInALevel, noOfPizzaServedIn10Seconds, noOfPizzaServedIn5Seconds;
    public static int noOfPuddingServedIn2Seconds, noOfQuesadillaServedIn10Seconds, noOfQuesadillaServedIn4Seconds, NoOfSandwichWithCheesServedInSandwichStreet, noOfSmoothiesServedIn7Seconds, noOfTofuServedIn7Seconds;
    public static int RepetALevelRightAfterPlayingIt, totalNoCustomersLost, totalNoOfCakeBaked, TotalNoOfCakesServedIn8Sec, totalNoOfChickenWingsServed, totalNoOfChocolateTruffleServed, totalNoOfCoffeeServed;
    public static int TotalNoOfCoinsCollectedFromRTtoLT, totalNoOfDishesBurned, totalNoOfDrinksServed, totalNoOfDrinksServedInSandwichStreet, TotalNoOfPeachIcedTeaServed, totalNoOfRedPastaServed;
    public static int TotalNoOfSandWichServedIn3Sec, totalNoOfTimesLevelFailed, totalNoOfWaffleServed, totalNumberOfRedPastaSauceBurnt, totalTipPayableInALevel, totalTipRecievedInALevel;
    public static int upgradeCostForMission, waffleKeepOnTableTimeInSec;
    public static bool is4CoinsPickedInASec, isCollectMoneyOf4PeopleFromLeftToRight, isCollectTipFromEveryCustomer, isCollectTipFromEveryCustomerInAsian, isCollectTipFromEveryCustomerInBBQ;
    public static bool isCollectTipFromEveryCustomerInMexican, isCustomerLost, isCustomerWentSad, isdifferentCakeOnTableTop, isdifferentPizzaOnTableTop, isDishBurned, isDishDumpInDustbinWhileEarningZero;
    public static bool isDontLeaveAnyDishOrIngredienBehindAtEndOfLevel, isDontLeaveAnyDishOrIngredienBehindAtEndOfLevelInCity4, isEarnedFromStoreFreeSection, isEarningDifferenceFromTargetIs200;
    public static bool isEveryBakeryAppUpgrdToLv1, isFillTheTabletopWithDifferentAsianDishes, isFillTheTabletopWithDifferentDishes, isGrillEmptyFor5Sec, isMainDishMadeInKitchen;
    public static bool isPastasInAllPlates, isSandwichMadewithAllIngredients, leaveBurntMealMoreThanAMinute;

    // Scene / screen navigation flags
    public static bool isGamePlayState, loadCitySelectionState, loadCitySelectionStateFromIngame, loadExteriorUpgradeScreen;
    public static bool loadInteriorUpgradeScreen, loadLevelResetScreen, loadLevelSelectionScreen;
    /// <summary>
    /// A plain float that starts at 0.
    /// </summary>
    public static float loadDelay;

    // Settings: sound and language (language saved when set)
    public static bool isBGMusicOn = true, isSfxOn = true;
    public static bool setlanguageOnce { get => GetB(); set => SetB(value); }
    /// <summary>
    /// These use their own keys, not the Language key that Localization.language uses, so setting
    /// one does not change the other. Both default to English.
    /// </summary>
    public static string oldLanguageSelected { get => GetS("English"); set => SetS(value); }
    public static string userSelectedLanguage { get => GetS("English"); set => SetS(value); }
    /// <summary>
    /// Defaults to an empty string when nothing is saved.
    /// </summary>
    public static string SystemOldlanguage { get => GetS(); set => SetS(value); }

    // Server / platform / misc feature flags
    public static bool isGoogleplayLoggedinOnce { get => GetB(); set => SetB(value); }
    public static bool canShowPitchingSystem { get => GetB(); set => SetB(value); }
    public static bool isPitchingSystemVariableSet { get => GetB(); set => SetB(value); }
    public static bool IsRatingPopUpShown { get => GetB(); set => SetB(value); }
    public static bool Enable_count { get => GetB(); set => SetB(value); }
    public static string OfferTriggerTime { get => GetS(); set => SetS(value); }
    /// <summary>
    /// isRateEnabledFromServer starts true, and the other two start false.
    /// </summary>
    public static bool isCustomPermissionPopupShown, isRateEnabledFromServer = true, isShowingDailyReward;
    public static object levelGamedata;
    public static List<string> permissions = new List<string>();
    public static string ServerTime = "";

    // Analytics bookkeeping
    public static string ctaSource = "", gcSourced = "", invokedFromState = "", pcSourced = "", sourceType = "";
    public static double gcSourcedDouble, pcSourcedDouble;
    /// <summary>
    /// Replaced with new arrays by ResetFlurryData and LoadLFiredEnable, not cleared in place.
    /// </summary>
    public static bool[] Lfirebase_Enabled = new bool[Streets], Lfirebase_Unlocked = new bool[Streets];
    /// <summary>
    /// LoadLFiredCompleted indexes both arrays with seg_container.Length, so the temp array must be
    /// at least as long.
    /// </summary>
    public static bool[] seg_container = new bool[25], seg_temp_container = new bool[25];

    // Device id parts (support mail)
    public static double udidForAmazonaPart1, udidForAmazonaPart2, udidForAmazonaPart3, udidForAmazonaPart4;

    // helpers: arrays per key, and the saved-when-set properties (key = member name)
    static T[] Fill<T>(T value)
    {
        // Always Streets (12) entries, whatever T is. Fill is used only in field initializers.
        T[] a = new T[Streets];
        for (int i = 0; i < a.Length; i++)
        {
            a[i] = value;
        }
        return a;
    }

    static bool[] Bools(string key)
    {
        // Always asks for Streets entries, with false where nothing is saved.
        return PlayerPrefsX.GetBoolArray(key, false, Streets);
    }

    static void Bools(string key, bool[] values)
    {
        // Shares its name with the reader. Passing the array argument selects this writing
        // overload.
        PlayerPrefsX.SetBoolArray(key, values);
    }

    static int[] Ints(string key, int defaultValue = 0, int size = Streets)
    {
        // size defaults to Streets. LoadStarsAchievedPerLevel is the one caller that passes 480.
        return PlayerPrefsX.GetIntArray(key, defaultValue, size);
    }

    static void Ints(string key, int[] values)
    {
        // Writes whatever length the array has.
        PlayerPrefsX.SetIntArray(key, values);
    }

    /// <summary>
    /// CallerMemberName fills key with the calling property's name, so the getter of
    /// isPastaOnBoardingDone reads key isPastaOnBoardingDone. An explicit key argument would
    /// override it.
    /// </summary>
    static bool GetB(bool defaultValue = false, [CallerMemberName] string key = "")
    {
        return PlayerPrefsX.GetBool(key, defaultValue);
    }

    static void SetB(bool value, [CallerMemberName] string key = "")
    {
        // Because key is filled the same way, a property's getter and setter always use the same
        // key.
        PlayerPrefsX.SetBool(key, value);
    }

    static int GetI(int defaultValue = 0, [CallerMemberName] string key = "")
    {
        // Ints and strings go to PlayerPrefs directly, while bools go through PlayerPrefsX.
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    static void SetI(int value, [CallerMemberName] string key = "")
    {
        PlayerPrefs.SetInt(key, value);
    }

    static string GetS(string defaultValue = "", [CallerMemberName] string key = "")
    {
        // defaultValue is returned only when the key is missing. oldLanguageSelected, for example,
        // passes English.
        return PlayerPrefs.GetString(key, defaultValue);
    }

    static void SetS(string value, [CallerMemberName] string key = "")
    {
        // Writes at once, keyed by the calling property's name.
        PlayerPrefs.SetString(key, value);
    }
}
