/*
 * Plain serializable fields that are copied into and out of the saved game. Because the fields are
 * matched by name, their names and types are part of the saved format.
 */
using System;

// The cloud save: everything GoogleCloudSave copies into the saved game (BinaryFormatter, by field name).
[Serializable]
public class AllGameData
{
	public int coins, gems, playerLevel, playerExperience, playerExperienceTarget;
	public bool isGoogleplayLoggedinOnce, isFBLikedOnce, isFBLoggedinOnce, isTwitterFollowed, twitterFollowedPopShown;
	public bool isAutoCookerUnlockedForPasta, isAutoCookerEnabledForPasta, isAutoCookerPurchased;
	public bool isAutoCookerEnabledForMaxicon, isAutoCookerUnlockedForMaxicon, isAutoCookerPurchasedForMaxicon;
	public bool canShowPitchingSystem, isPitchingSystemVariableSet;
	public bool IsStarterPackTimerEnded, IsStarterPackTimerStarted, IsStarterPackShown, IsPurchasedHigherThanStarterPack, IsPurchasedStarterPack;
	public string PurchasedIAP_ID, CityIDStr;
	/// <summary>
	/// Per-street data, one entry per street after GameData.DefineSize has sized it.
	/// </summary>
	public SaveCity[] city;
	/// <summary>
	/// One star count per level, sized from Global.starsAchievedPerLevel.
	/// </summary>
	public int[] starsInEachLevel;
	public SaveCityAchievements[] saveCityAchievements;
	public bool isWelcomingOnBoardingDone, isLevelUpOnBoardingDone, isPastaOnboardingDone, isBurnedPastaOnBoardingDone, isLemonTeaOnBoardingDone;
	public bool isCheeseCakeOnBoardingDone, isRanOutOfCheeseOnBoardingDone, isRanOutOfBruschettaOnBoardingDone, isPeachTeaOnBoardingDone;
	public bool isBruschettaOnBoardingDone, isCollectAllCoinsOnBoardingDone, pizzaFirstOrder, pizzaUnlockCheese, showOnBoardingForMissions;
	public int totalNoOfWaffleServed;
	public int[] starsAchievedPerChallangeLevel, latestChallangeLevelUnlocked;
	/// <summary>
	/// The challenge arrays run in parallel and are sized by DefineSize from Global's matching
	/// arrays, so index i means the same challenge in each.
	/// </summary>
	public bool[] isChallengeEnabled, isChallangeUnlocked, isChallangeCompleted, isChallangeRewardClaimed, isChallangedtimerEnd;
	public string[] challangeTimer;
	public int challangeElapsedTime, challangeStartDate, challangeStartMonth, challangeStartYear;
	public string challangeStartTime;
	public bool challengeFirstTime;
	public int CookiesUnlocked;
}
