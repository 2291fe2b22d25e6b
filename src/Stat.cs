/*
 * Serializable bundle of scene references for the street map's statistics panel, assigned in the
 * editor. It holds no logic, only the screens, texts, bars and animators that other code sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The statistics panel of the street map.
[Serializable]
public class Stat
{
	public GameObject statScreen, challangestatScreen, levelRewardPopUp, dailyBonusClaimButton, exteriorUpgradeIndicator, foodUpgradeIndicator;
	public Animator exteriorUpgradeButtonAnimator, foodUpgradeButtonAnimator;
	public Text statsScreenHeading, chalangeText, carnivalText, coinReward, gemReward, completeLevelstext, challangeTimer, infoText;
	public Image statsScreenIngredientImage1, statsScreenIngredientImage2, statScreenFoodPriceIncreaseIngredientImage;
	public Image[] challangeStatRoadImg;
	public Sprite challangeStarImg;
	/// <summary>
	/// Each bar pairs with a text field of the same stem below, such as foodUpgradeBar with
	/// foodUpgradeText.
	/// </summary>
	public Image challangeTimerProgressBar, foodUpgradeBar, priceIncreasedBar, timeDecreasedBar, exteriorUpgradeBar, waitTimeProgressBar;
	public Image extraCustomerProgressBar, tipTimeProgressBar, tipAmountProgressBar, missionProgressBar, achievementProgressBar;
	public Text foodUpgradeText, priceIncreasedText, timeDecreasedText, exteriorUpgradeText, waitTimeProgressText, extraCustomerProgressText;
	public Text tipTimeProgressText, tipAmountProgressText, missionProgressText, achievementProgressText;
	/// <summary>
	/// One bar and one text per star outcome, from three stars down to none.
	/// </summary>
	public Image levelCompletedWith3StarsBar, levelCompletedWith2StarsBar, levelCompletedWith1StarBar, levelWithoutAnyStarBar;
	public Text levelCompletedWith3StarsText, levelCompletedWith2StarsText, levelCompletedWith1StarText, levelWithoutAnyStarText, levelCompletedText;
	/// <summary>
	/// Daily bonus amount, its countdown, and its progress bar with background.
	/// </summary>
	public Text dailyBonusAmountText, dailyBonusTimer;
	public Image dailyBonusTimerProgressBar, dailyBonusTimerProgressBarBG;
}
