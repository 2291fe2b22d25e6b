/*
 * Runs the upgrade shop screen. OnEnter refreshes which cards are locked, redraws prices and
 * levels, runs the current street's auto-cooker check, shows its panel, and may start onboarding.
 * Buying an ingredient takes coins, awards XP, raises the saved level in UpgradeManager, copies it
 * into the table, saves, and redraws the cards. A special-dish refill goes through PayRefill,
 * which checks and takes gems, then EndRefill, which restocks the game and refreshes the screen.
 * All of this reads Global.cityID as the current street.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The upgrade shop's main part: its cards, the auto-cooker widgets and the screen's life cycle. A card
// unlocks when the street's latest unlocked level reaches the item's unlockLevel (a special dish also
// by its early gem unlock); the shop of streets 0, 2, 5 and 6 offers an auto cooker (oven) for 72
// hours once enough levels are starred (UpgradeMenuState.AutoCookers.cs).
public partial class UpgradeMenuState : MenuState
{
	public GameObject upgradeScreen;
	public IngredientUpgradeDetails[] ingredientUpgradeDetails;
	public ProductUpgradeDetails[] productUpgradeDetails;
	public KitchenUpgradeDetails[] kitchenUpgradeDetails;
	public AvailabilityIndicators availabilityIndicators;
	/// <summary>
	/// Reset to 0 at each UpdateUpgradeItems call, before the ingredient cards are redrawn.
	/// </summary>
	public int availableIngredients;
	/// <summary>
	/// Sum of the levels bought on the current street, at most 66; written only by
	/// CalculateTotalUpgradesNumber.
	/// </summary>
	public int totalUpgradesNumber;
	public Transform xpHUDTargetPos;
	public GameObject storeOkButton;
	/// <summary>
	/// Set true on any ingredient buy attempt that passes the maxed check, even when coins fall
	/// short.
	/// </summary>
	public bool isUpgradeProductOrIngredient;
	public bool isUpgradeAppliance;
	public bool refilledOnceSI1;
	public bool refilledOnceSI2;
	public bool refilledOnceChocolateTruffle;
	public bool refilledOnceChurros;

	// The pasta street's auto cooker
	public GameObject autoCookerPanel;
	public GameObject timerObject;
	public GameObject timerObjectUnlockInfoPopup;
	public GameObject autoCookerGemCost;
	public GameObject autoCookerUnlockInfoPopup;
	public Transform autoCookerXPObj;
	public Transform autoCookerUnlockInfoPopupXPObj;
	public Text autoCookerTimerLable;
	public Text autoCookerUnlockInfoPopupTimerLable;
	public AutoCookerTexMex autoCookerTexMex;
	public AutoCookerAsianCafe autoCookerAsian;
	public AutoOvenBBQ autoOvenBBQ;

	DateTime startDateAutoCookerAvailableForPasta;
	DateTime startDateAutoCookerAvailableForTexMex;
	DateTime startDateAutoCookerAvailableForAsian;
	DateTime startDateAutoOvenAvailableForBBQ;
	DateTime endDate;
	DateTime endDateTexMex;
	DateTime endDateAsian;
	DateTime endDateBBQ;

	void Awake()
	{
		stateID = StateID.UpgradeMenuState;
	}

	public override void OnEnter()
	{
		upgradeScreen.SetActive(true);
		CheckLockedItems();
		UpdateUpgradeItems();
		// Only streets 0, 2, 5 and 6 have a cooker check; it runs before SetUIForAutoCooker reads
		// that street's unlocked and purchased flags.
		switch (Global.cityID) {
		case 0:
			CheckForAutoCookerUnlocked();
			break;
		case 2:
			CheckForAutoCookerUnlockedTexMex();
			break;
		case 5:
			CheckForAutoCookerUnlockedAsian();
			break;
		case 6:
			CheckForAutoOvenUnlockedBBQ();
			break;
		}
		// True only when the current street's own cooker is unlocked or purchased; other streets'
		// panels stay hidden.
		SetUIForAutoCooker(Global.cityID == 0 && (Global.isAutoCookerUnlockedForPasta || Global.isAutoCookerPurchased)
			|| Global.cityID == 2 && (Global.isAutoCookerUnlockedForMaxicon || Global.isAutoCookerPurchasedForMaxicon)
			|| Global.cityID == 5 && (Global.isAutoCookerUnlockedForAsian || Global.isAutoCookerPurchasedForAsian)
			|| Global.cityID == 6 && (Global.isAutoOvenUnlockedForBBQ || Global.isAutoOvenPurchasedForBBQ));
		// The map's "tap here" hints end here; on the pasta street the first visit teaches buying appliance 2.
		if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForUpgrade || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.statsInteriorUpgradeInfo) {
			OnBoarding.instance.HideInGameOnBoarding(OnBoarding.instance.currentBoardingID);
		}
		// Appliance 2 is the Oven. The hint needs street 0 with its upgrade-screen onboarding not
		// yet done, no onboarding running, and the Oven below max, which also keeps index level+1
		// in range. It also needs enough coins, for example 100 at level 0.
		ApplianceUpgrade appliance = UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade[2];
		if (!Global.isUpgradeScreenOnBoardingDone && Global.cityID == 0 && !OnBoarding.instance.onBoardingPlaying
			&& appliance.upgradeLevel < appliance.maxUpgradeLevel && GameManager.TC >= appliance.upgradeCostCoins[appliance.upgradeLevel + 1]) {
			OnBoarding.instance.DisplayInGameOnBoarding(InGameBoardingIDs.tapOnTheUpgradeBtn);
		}
	}

	public override void OnExit()
	{
		upgradeScreen.SetActive(false);
	}

	// Popups close first; then back returns to the street map if the shop was opened from there,
	// else to the street's level map.
	public override void OnBack()
	{
		// Each press handles only the first match. During onboarding it only registers a tap;
		// otherwise level-up screens, the text popup and the cooker popups close before any
		// navigation happens.
		if (OnBoarding.instance.onBoardingPlaying) {
			Global.isTapped = true;
		} else if (Global.isPlayerLevelUp || MainMenuState.instance.playerLevelUpScreen.activeSelf || MainMenuState.instance.newCityUnlockLevelUpScreen.activeSelf) {
			MainMenuState.instance.DisableLevelUpScreen();
		} else if (MainMenuState.instance.textPopUp.activeSelf) {
			MainMenuState.instance.DisableTextPopUp();
		} else if (autoCookerUnlockInfoPopup.activeSelf || autoCookerTexMex.autoCookerUnlockInfoPopupTexMex.activeSelf
			|| autoCookerAsian.autoCookerUnlockInfoPopupAsian.activeSelf || autoOvenBBQ.autoOvenUnlockInfoPopupBBQ.activeSelf) {
			// All four disable calls run, whichever popup is open.
			DisableAutoCookerUnlockInfoPopup();
			DisableAutoCookerUnlockInfoPopupTexMex();
			DisableAutoCookerUnlockInfoPopupAsian();
			DisableAutoOvenUnlockInfoPopupBBQ();
		} else {
			SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
			if (MenuSystem.instance.previousStateID == StateID.CitySelectionState) {
				MenuSystem.instance.CloudStateTransition(0);
			} else {
				MenuSystem.instance.changeState(StateID.LevelSelectionState);
			}
		}
	}

	public void CheckLockedItems()
	{
		// With latest level 7, ingredients unlocking at 1, 1, 2, 4 and 6 become available, and
		// those at 9 and above stay locked.
		int level = Global.latestLevelUnlocked[Global.cityID];
		IngredientUpgrade[] ingredients = UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade;
		for (int i = 0; i < ingredients.Length; i++) {
			SetIngredientsAvailabilty(i, level >= ingredients[i].unlockLevel);
		}
		ProductUpgrade[] products = UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade;
		for (int i = 0; i < products.Length; i++) {
			// A special dish also opens through its street's unlock flag, ahead of its level 8 or
			// 12.
			SetProductAvailabilty(i, level >= products[i].unlockLevel || IsSpecialItemUnlocked(i));
		}
		UpdateApplianceUI();
	}

	bool IsSpecialItemUnlocked(int productID)
	{
		// The slot checked on each street matches UpgradeManager's special dish, except that
		// street 0 has a flag only for slot 5, so its slot 4 opens only by level.
		switch (Global.cityID) {
		case 0:
			return productID == 5 && Global.IsSpecialItem_2_Unlocked == 1;
		case 1:
			return productID == 2 && Global.ChocolateTruffleUnlocked == 1;
		case 2:
			return productID == 2 && Global.ChurrosUnlocked == 1;
		case 3:
			return productID == 2 && Global.DonutUnlocked == 1;
		case 4:
			return productID == 2 && Global.CookiesUnlocked == 1;
		case 5:
			return productID == 2 && Global.AsianPuddingUnlocked == 1;
		case 6:
			return productID == 0 && Global.BBQKeyLimePieUnlock == 1;
		}
		return false;
	}

	void UpdateApplianceUI()
	{
		// Appliances unlock by level alone, with no gem early unlock.
		ApplianceUpgrade[] appliances = UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade;
		for (int i = 0; i < appliances.Length; i++) {
			SetKitchenApplianceAvailabilty(i, Global.latestLevelUnlocked[Global.cityID] >= appliances[i].unlockLevel);
		}
	}

	// Redraws the ingredient cards and the badge counting the affordable ones, then the dish and
	// appliance cards.
	public void UpdateUpgradeItems()
	{
		availableIngredients = 0;
		availabilityIndicators.indicators[1].SetActive(false);
		UpdateIngredientsUI();
		ProductUpgrade[] products = UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade;
		for (int i = 0; i < products.Length; i++) {
			UpdateCard(productUpgradeDetails[0].upgradeDetailsForProduct[i], products[i].upgradeLevel, products[i].maxUpgradeLevel, products[i].upgradeCostCoins, products[i].upgradeCostGolds, products[i].xpRewarded);
		}
		ApplianceUpgrade[] appliances = UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade;
		for (int i = 0; i < appliances.Length; i++) {
			UpdateCard(kitchenUpgradeDetails[0].upgradeDetailsForKitchen[i], appliances[i].upgradeLevel, appliances[i].maxUpgradeLevel, appliances[i].upgradeCostCoins, appliances[i].upgradeCostGolds, appliances[i].xpRewarded);
		}
	}

	// A dish or appliance card as UpdateIngredientsUI draws an ingredient's: the next level's prices
	// (a zero price hides its badge) and XP, the level pips; a maxed card hides its buy info.
	void UpdateCard(UpgradeItemDetails card, int level, int max, int[] coins, int[] golds, int[] xp)
	{
		// Pips exist for levels 1 to max: at level 1 of 3, all three show and the first is filled.
		for (int j = 0; j < max; j++) {
			card.upgradeLevelIndicator[j].transform.parent.gameObject.SetActive(true);
			card.upgradeLevelIndicator[j].SetActive(j < level);
		}
		card.upgradeMaxedOut.SetActive(level >= max);
		// Returning before the price reads keeps index level+1 at most 3.
		if (level >= max) {
			card.itemInfo.SetActive(false);
			return;
		}
		card.coinForUpgrade.text = coins[level + 1].ToString();
		// A dish at level 1 on street 0 shows 450 coins with the gem badge hidden; an appliance at
		// level 2 shows its 5-gem price.
		card.coinForUpgrade.transform.parent.gameObject.SetActive(coins[level + 1] != 0);
		card.goldForUpgrade.text = golds[level + 1].ToString();
		card.goldForUpgrade.transform.parent.gameObject.SetActive(golds[level + 1] != 0);
		card.xpText.text = "+" + xp[level + 1];
	}

	// An ingredient card's buy button, as OnProductsBuyClick buys a dish: ingredients cost coins only.
	// A maxed ingredient buys nothing.
	public void OnIngredientsBuyClick(int id)
	{
		IngredientUpgrade ingredient = UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade[id];
		if (ingredient.upgradeLevel >= ingredient.maxUpgradeLevel) {
			return;
		}
		isUpgradeProductOrIngredient = true;
		int price = ingredient.upgradeCostCoins[ingredient.upgradeLevel + 1];
		int xp = ingredient.xpRewarded[ingredient.upgradeLevel + 1];
		// When coins fall short, it shows the popup and the store button, sets storeID to 0 and
		// records the item name as the source; nothing is spent.
		if (GameManager.TC < price) {
			MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("notEnoughCoins"), true, 0);
			storeOkButton.SetActive(true);
			CitySelectionState.instance.storeID = 0;
			Global.ctaSource = ingredient.ingredientName + "_";
			SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
			return;
		}
		// Coins and totals are updated before CheckAchievement, so spend-based checks see the new
		// totals.
		GameManager.TC -= price;
		Global.totalCoinsSpent += price;
		CheckAchievement();
		Global.totalXPEarned += xp;
		// Adding XP before CalculatePlayerExperience lets it raise the level and set
		// Global.isPlayerLevelUp. For example, street 0 Flour at level 0 costs 100 coins and gives
		// 10 XP, so PX 95 becomes 105 and PL 1 becomes 2.
		PlayerExperience.PX += xp;
		PlayerExperience.CalculatePlayerExperience();
		// The flat array changes first; UpdateUpgradeLevelIngredients then copies it into the
		// table the cards read, and SaveUpgradeLevel writes the arrays.
		if (Global.cityID == 0) {
			UpgradeManager.ingredientUpgradeLevel[id]++;
		} else {
			UpgradeManager.newCitiesIngredientUpgradeLevel[Global.cityID - 1, id]++;
		}
		UpgradeManager.UpdateUpgradeLevelIngredients();
		SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
		UpgradeManager.SaveUpgradeLevel();
		// The XP animation starts at the bought card and ends at the HUD target.
		GenerateCollectableCoins.instance.GenerateXP(xp, ingredientUpgradeDetails[0].upgradeDetailsForIngredients[id].xpObject.position, xpHUDTargetPos.position);
		MainMenuState.instance.UpdateTreasury();
		// Shows the level-up screen if this XP gain, or an earlier one, set the flag.
		if (Global.isPlayerLevelUp) {
			StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
		}
		UpdateUpgradeItems();
	}

	void CheckAchievement()
	{
		// Checks every custom achievement by casting each index to its ID, saves them, then checks
		// two platform spend achievements.
		for (int i = 0; i < CustomAchievementsManager.noOfAchievements; i++) {
			CustomAchievementsManager.instance.CheckAchievements((CustomAchievementsIDs)i);
		}
		CustomAchievementsManager.instance.SaveCustomAchievements();
		GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.spend50Gems);
		GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.Spend2000diamonds);
	}

	// The upgrade levels bought on this street.
	void CalculateTotalUpgradesNumber()
	{
		// Reset first, because the field keeps its value between calls.
		totalUpgradesNumber = 0;
		foreach (IngredientUpgrade item in UpgradeManager.ingredientUpgardePerCity[Global.cityID].ingredientUpgrade) {
			totalUpgradesNumber += item.upgradeLevel;
		}
		foreach (ProductUpgrade item in UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade) {
			totalUpgradesNumber += item.upgradeLevel;
		}
		foreach (ApplianceUpgrade item in UpgradeManager.applianceUpgradePerCity[Global.cityID].applianceUpgrade) {
			totalUpgradesNumber += item.upgradeLevel;
		}
	}

	// Shows this street's cooker card (isEnabled: offered or bought) and hides the other streets'; a
	// bought cooker shows its on/off toggle instead of its price, timer and unlock button.
	void SetUIForAutoCooker(bool isEnabled)
	{
		// The pasta section only toggles its timer and gem cost here.
		autoCookerPanel.SetActive(Global.cityID == 0 && isEnabled);
		timerObject.SetActive(!Global.isAutoCookerPurchased);
		autoCookerGemCost.SetActive(!Global.isAutoCookerPurchased);
		autoCookerTexMex.autoCookerPanelTexMex.SetActive(Global.cityID == 2 && isEnabled);
		autoCookerTexMex.autoCookerUnlockButtonTexMex.SetActive(!Global.isAutoCookerPurchasedForMaxicon);
		autoCookerTexMex.autoCookerToggleButtonTexMex.SetActive(Global.isAutoCookerPurchasedForMaxicon);
		autoCookerTexMex.timerObjectTexMex.SetActive(!Global.isAutoCookerPurchasedForMaxicon);
		autoCookerTexMex.autoCookerGemCostTexMex.SetActive(!Global.isAutoCookerPurchasedForMaxicon);
		autoCookerAsian.autoCookerPanelAsian.SetActive(Global.cityID == 5 && isEnabled);
		autoCookerAsian.autoCookerUnlockButtonAsian.SetActive(!Global.isAutoCookerPurchasedForAsian);
		autoCookerAsian.autoCookerToggleButtonAsian.SetActive(Global.isAutoCookerPurchasedForAsian);
		autoCookerAsian.timerObjectAsian.SetActive(!Global.isAutoCookerPurchasedForAsian);
		autoCookerAsian.autoCookerGemCostAsian.SetActive(!Global.isAutoCookerPurchasedForAsian);
		autoOvenBBQ.autoOvenPanel.SetActive(Global.cityID == 6 && isEnabled);
		autoOvenBBQ.autoOvenUnlockButtonBBQ.SetActive(!Global.isAutoOvenPurchasedForBBQ);
		autoOvenBBQ.autoOvenToggleButtonBBQ.SetActive(Global.isAutoOvenPurchasedForBBQ);
		autoOvenBBQ.timerObjectBBQ.SetActive(!Global.isAutoOvenPurchasedForBBQ);
		autoOvenBBQ.autoOvenGemCostBBQ.SetActive(!Global.isAutoOvenPurchasedForBBQ);
	}

	// Refills of the special dish of streets 3 to 6, as RefillChurros does for street 2.
	public void RefillDonuts()
	{
		// Refills happen only outside onboarding and below the maximum, and set the count to the
		// maximum rather than adding: donuts at dish level 1 cost 5 gems, and a count of 2 becomes
		// 5.
		if (!OnBoarding.instance.onBoardingPlaying && Global.DonutCount < UpgradeManager.maxCountDonuts && PayRefill(UpgradeManager.refillCostDonuts, 2)) {
			Global.DonutCount = UpgradeManager.maxCountDonuts;
			EndRefill();
		}
	}

	public void RefillCookies()
	{
		if (!OnBoarding.instance.onBoardingPlaying && Global.CookiesCount < UpgradeManager.maxCountCookies && PayRefill(UpgradeManager.refillCostCookies, 2)) {
			Global.CookiesCount = UpgradeManager.maxCountCookies;
			EndRefill();
		}
	}

	public void RefillPudding()
	{
		if (!OnBoarding.instance.onBoardingPlaying && Global.AsianPuddingCount < UpgradeManager.maxCountPudding && PayRefill(UpgradeManager.refillCostAsianPudding, 2)) {
			Global.AsianPuddingCount = UpgradeManager.maxCountPudding;
			EndRefill();
		}
	}

	public void RefillKeyLime()
	{
		// The slot argument is the special dish's index: 2 for the other refills, 0 for Key Lime
		// Pie.
		if (!OnBoarding.instance.onBoardingPlaying && Global.BBQKeyLimePieCount < UpgradeManager.maxCountKeyLime && PayRefill(UpgradeManager.refillCostBBQ_KeyLime, 0)) {
			Global.BBQKeyLimePieCount = UpgradeManager.maxCountKeyLime;
			EndRefill();
		}
	}

	// The price is refillCost[dish level]; short of gems, the shortage popup (freezing a running game).
	bool PayRefill(int[] refillCost, int slot)
	{
		ProductUpgrade dish = UpgradeManager.productUpgradePerCity[Global.cityID].productUpgrade[slot];
		// The price follows the current street's dish at the given slot, at level 0 to 3.
		int price = refillCost[dish.upgradeLevel];
		if (GameManager.TG < price) {
			// During a level, the game pauses and sound effects mute while the popup is up.
			if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
				Time.timeScale = 0f;
				SoundManager.instance.MuteAllSFXFromList(true);
			}
			MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("notEnoughGems"), true, 0);
			CitySelectionState.instance.storeID = 1;
			Global.ctaSource = dish.productName + "_";
			SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
			return false;
		}
		// Expects an InGameState on the same GameObject; its refill prompt is hidden only after
		// the gem check passes.
		if (GetComponent<InGameState>().refillSpecialItem2.activeSelf) {
			GetComponent<InGameState>().refillSpecialItem2.SetActive(false);
		}
		// Gems are taken only on this path, and the caller restocks only when true is returned.
		GameManager.TG -= price;
		Global.totalGemsSpent += price;
		return true;
	}

	void EndRefill()
	{
		// The kitchen item refills only while a level is running; the popup, bin collider,
		// achievements, treasury and cards refresh in either case.
		if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
			SpecialItem2.instance.Fill();
		}
		InGameState.instance.refillPopup.SetActive(false);
		EnableDustBinCollider();
		CheckAchievement();
		MainMenuState.instance.UpdateTreasury();
		SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
		CheckLockedItems();
		UpdateUpgradeItems();
	}
}
