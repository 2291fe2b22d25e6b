/*
 * The flags live in PlayerPrefs: Awake loads them or writes the current ones, and OnDisable and
 * CheckOfferPackTriggerCondition save them. CheckOfferPackTriggerCondition starts the offer when
 * it has not started yet, then shows at most one popup per call, the starter pack before the
 * locked-street offer. Update only marks the offer timer ended.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Offer pitches on the street map: the starter pack (once, when the player may see it and is level 3+;
// its offer lasts offerHours from Global.OfferTriggerTime) and the offer shown after tapping a locked
// street without enough coins or gems. It never buys.
public class PitchSystem : MonoBehaviour
{
	public static PitchSystem instance;
	public static bool IsStarterPackTimerEnded, IsStarterPackTimerStarted, IsStarterPackShown, IsPurchasedHigherThanStarterPack, IsPurchasedStarterPack, IsOfferAvailable;
	public static string PurchasedIAP_ID = string.Empty, CityIDStr = string.Empty;
	public static bool canShowStarterPack, CanShowCityUnlockedPitch, LockedCityTappedNotEnoughCurrency, isOfferTimerEnded;
	public Text bestoffertext, offerButtonNotificationText;
	public GameObject offerPopup, starterPack;
	public int offerHours = 48;

	// Saved flags are loaded; with none saved (first run, reset, cloud restore) the current ones are saved.
	void Awake()
	{
		instance = this;
		// This one key stands for the whole set, since Save writes all eight values together.
		if (PlayerPrefs.HasKey("IsStarterPackShown"))
		{
			IsStarterPackTimerEnded = PlayerPrefsX.GetBool("IsStarterPackTimerEnded");
			IsStarterPackTimerStarted = PlayerPrefsX.GetBool("IsStarterPackTimerStarted");
			IsStarterPackShown = PlayerPrefsX.GetBool("IsStarterPackShown");
			IsPurchasedHigherThanStarterPack = PlayerPrefsX.GetBool("IsPurchasedHigherThanStarterPack");
			IsPurchasedStarterPack = PlayerPrefsX.GetBool("IsPurchasedStarterPack");
			IsOfferAvailable = PlayerPrefsX.GetBool("IsOfferAvailable");
			PurchasedIAP_ID = PlayerPrefs.GetString("PurchasedIAP_ID", string.Empty);
			CityIDStr = PlayerPrefs.GetString("CityIDStr", string.Empty);
		}
		else
		{
			Save();
		}
		// This is worked out again on each Awake, so the locked-street offer stays off for a
		// player marked as having bought above the starter pack.
		CanShowCityUnlockedPitch = !IsPurchasedHigherThanStarterPack;
	}

	void Update()
	{
		// With offerHours 48, a trigger time at noon ends the timer from noon two days later.
		if (IsOfferAvailable && !isOfferTimerEnded && !string.IsNullOrEmpty(Global.OfferTriggerTime) && (DateTime.Now - Convert.ToDateTime(Global.OfferTriggerTime)).TotalHours >= offerHours)
		{
			isOfferTimerEnded = true;
		}
	}

	void OnDisable()
	{
		Save();
	}

	static void Save()
	{
		PlayerPrefsX.SetBool("IsStarterPackTimerEnded", IsStarterPackTimerEnded);
		PlayerPrefsX.SetBool("IsStarterPackTimerStarted", IsStarterPackTimerStarted);
		PlayerPrefsX.SetBool("IsStarterPackShown", IsStarterPackShown);
		PlayerPrefsX.SetBool("IsPurchasedHigherThanStarterPack", IsPurchasedHigherThanStarterPack);
		PlayerPrefsX.SetBool("IsPurchasedStarterPack", IsPurchasedStarterPack);
		PlayerPrefsX.SetBool("IsOfferAvailable", IsOfferAvailable);
		PlayerPrefs.SetString("PurchasedIAP_ID", PurchasedIAP_ID);
		PlayerPrefs.SetString("CityIDStr", CityIDStr);
	}

	public void CheckOfferPackTriggerCondition()
	{
		if (!IsStarterPackTimerStarted && canShowStarterPack && PlayerExperience.PL >= 3)
		{
			IsStarterPackTimerStarted = true;
			IsOfferAvailable = true;
			// A trigger time that is already set is kept, so the offerHours window still counts
			// from it.
			if (string.IsNullOrEmpty(Global.OfferTriggerTime))
			{
				Global.OfferTriggerTime = DateTime.Now.ToString();
			}
		}
		// IsStarterPackShown limits the starter pack to one showing; after that, later calls can
		// reach the locked-street offer.
		if (IsOfferAvailable && !IsStarterPackShown && !IsPurchasedStarterPack)
		{
			IsStarterPackShown = true;
			starterPack.SetActive(true);
		}
		else if (LockedCityTappedNotEnoughCurrency && CanShowCityUnlockedPitch)
		{
			// The tap flag is used up, so each short-of-currency tap shows the offer once.
			LockedCityTappedNotEnoughCurrency = false;
			offerPopup.SetActive(true);
		}
		Save();
	}
}
