// The onboarding prompts.
public enum InGameBoardingIDs
{
	/// <summary>
	/// Members take the values 0, 1, 2 and upward in order, so inserting one shifts every member
	/// after it.
	/// </summary>
	welcomeToFoodTruckStory, ourFirstStop, statsOnBoarding, statsInteriorUpgradeInfo, statsEarningInfo, takeATripOnCruiseRoyaleMsg, letsStartCooking, achievementTapOnMissionBtn, achievementClaimBtn, missionTapHereMsg1, tapHereForUpgrade, tapHereForExteriorUpgrade, tapOnTheUpgradeBtn, sauceBurnedMsg, dropSauceInDustbinMsg, ranOutOfCheeseCakes, onceCheeseCakeMsgUI, youCanServeCheeseCakeUI
}
