/*
 * Awake records the first launch date once and keeps it in prefs. StartCustom decides whether to
 * open today's popup and fixes the amount, and ClaimAmount pays that amount and stamps the claim
 * date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Once a day from the second day on, the street map offers coins: rewardCoins[days since the first
// launch - 1], the last entry from then on. Keys: "firstLaunchDate", "dailyRewardClaimDate".
public class DailyRewardSystem : MonoBehaviour
{
	public static DailyRewardSystem instance;
	public static DateTime firstLaunchDate;
	public GameObject dailyRewardPopUp;
	public Text rewardAmountText;
	public int[] rewardCoins = { 100, 150, 200, 250, 300, 400, 500 };
	int amount;

	void Awake()
	{
		instance = this;
		if (PlayerPrefs.HasKey("firstLaunchDate"))
		{
			// Dates are written with ToString and read back with Convert.ToDateTime, both in the
			// current culture.
			firstLaunchDate = Convert.ToDateTime(PlayerPrefs.GetString("firstLaunchDate"));
		}
		else
		{
			firstLaunchDate = DateTime.Now;
			PlayerPrefs.SetString("firstLaunchDate", firstLaunchDate.ToString());
		}
	}

	public void StartCustom()
	{
		// Without a claim date, the first launch counts as the last claim, so nothing is offered
		// on the first day.
		DateTime lastClaim = Convert.ToDateTime(PlayerPrefs.GetString("dailyRewardClaimDate", firstLaunchDate.ToString()));
		if (dailyRewardPopUp.activeSelf || lastClaim.Date >= DateTime.Now.Date)
		{
			return;
		}
		// Three days after the first launch gives rewardCoins[2], 200; ten days are capped at 7,
		// which gives index 6 and 500.
		amount = rewardCoins[Math.Min((DateTime.Now.Date - firstLaunchDate.Date).Days, rewardCoins.Length) - 1];
		rewardAmountText.text = amount.ToString();
		dailyRewardPopUp.SetActive(true);
		Global.isShowingDailyReward = true;
	}

	public void ClaimAmount()
	{
		GameManager.TC += amount;
		PlayerPrefs.SetString("dailyRewardClaimDate", DateTime.Now.ToString());
		dailyRewardPopUp.SetActive(false);
		Global.isShowingDailyReward = false;
		MainMenuState.instance.UpdateTreasury();
		SoundManager.instance.PlaySFX(SoundState.SFX_REWARD_CLAIM);
	}
}
