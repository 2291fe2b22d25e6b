public partial class UpgradeMenuState : MenuState
{
		/// <summary>
		/// Buys the next level of one product upgrade in the current city. Costs and XP are read at
		/// index upgradeLevel + 1, so each array entry belongs to the level being bought: going
		/// from level 2 to level 3 charges upgradeCostCoins[3] and upgradeCostGolds[3] and awards
		/// xpRewarded[3]. Nothing is deducted unless both checks pass. Callers must not invoke this
		/// when upgradeLevel is already the last index of these arrays, because upgradeLevel + 1
		/// would then fall outside them.
		/// </summary>
		public void OnProductsBuyClick (int id)
		{
				// On Pizza_Street a button id of 5 is redirected to slot 2 before any lookup.
				// Every later use of id reads the redirected slot, including the level arrays, the
				// detail widgets and the effects. UnlockSpecialItems applies the same remap.
				if (Global.cityID == (int)CityID.Pizza_Street && id == 5) {
						id = 2;
				}
				// This flag is set before the affordability checks, so it stays set even when the
				// purchase is refused.
				this.isUpgradeProductOrIngredient = true;
				ProductUpgrade productUpgrade = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id];
				int upgradeLevel = productUpgrade.upgradeLevel;
				int coinCost = productUpgrade.upgradeCostCoins [upgradeLevel + 1];
				int gemCost = productUpgrade.upgradeCostGolds [upgradeLevel + 1];
				// Coins are checked before gems. A player who is short of both sees only the coin
				// popup, with storeID 0.
				if (GameManager.TC < coinCost) {
						MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughCoins"), true, 0);
						this.storeOkButton.SetActive (true);
						// The coin branch records 0 here and the gem branch records 1. Both also
						// reveal storeOkButton and tag ctaSource with the product name plus an
						// underscore.
						CitySelectionState.instance.storeID = 0;
						Global.ctaSource = productUpgrade.productName + "_";
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
				} else if (GameManager.TG < gemCost) {
						MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
						this.storeOkButton.SetActive (true);
						CitySelectionState.instance.storeID = 1;
						Global.ctaSource = productUpgrade.productName + "_";
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
				} else {
						// Both currencies are always subtracted. A cost of zero in one array
						// leaves that balance unchanged.
						GameManager.TC -= coinCost;
						GameManager.TG -= gemCost;
						// The mission check runs only on Pizza_Street, and the coin amount is
						// stored in Global just before it is called.
						if (Global.cityID == (int)CityID.Pizza_Street) {
								Global.upgradeCostForMission = coinCost;
								MissionSystemManager.instance.CheckMissionSet2 (Mission2Ids.purchaseAnUpgradeWorthAtLeast4000Coins);
						}
						Global.totalCoinsSpent += coinCost;
						Global.totalGemsSpent += gemCost;
						// Runs only after both lifetime spend totals have been increased by this
						// purchase.
						this.CheckAchievement ();
						Global.totalXPEarned += productUpgrade.xpRewarded [upgradeLevel + 1];
						PlayerExperience.PX += productUpgrade.xpRewarded [upgradeLevel + 1];
						// Global.isPlayerLevelUp is tested further down, after this recalculation
						// has run on the increased PX.
						PlayerExperience.CalculatePlayerExperience ();
						// City 0 keeps its levels in a one-dimensional array. Other cities use a
						// two-dimensional array whose row is cityID - 1, so city 3 writes to row
						// 2.
						if (Global.cityID == 0) {
								UpgradeManager.productUpgradeLevel [id]++;
								if (UpgradeManager.productUpgradeLevel [id] > 2) {
										SoundManager.instance.purchasePitch = false;
								} else
										SoundManager.instance.purchasePitch = false;
						} else {
								UpgradeManager.newCitiesProductUpgradeLevel [Global.cityID - 1, id]++;
								if (UpgradeManager.newCitiesProductUpgradeLevel [Global.cityID - 1, id] > 2) {
										SoundManager.instance.purchasePitch = false;
								} else
										SoundManager.instance.purchasePitch = false;
						}
						// The refresh runs after the raw level arrays are incremented. Later reads
						// of productUpgrade.upgradeLevel in this method therefore come after it.
						UpgradeManager.UpdateUpgradeLevelProduct ();
						SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
						// Saving happens after the level change and refresh, so the stored level
						// includes this purchase.
						UpgradeManager.SaveUpgradeLevel ();
						this.CalculateTotalUpgradesNumber ();
						// The XP amount uses the same upgradeLevel + 1 index as the reward above.
						// The fly-in starts at the item's xpObject in productUpgradeDetails[0], at
						// the remapped id, and ends at xpHUDTargetPos.
						GenerateCollectableCoins.instance.GenerateXP (productUpgrade.xpRewarded [upgradeLevel + 1], this.productUpgradeDetails [0].upgradeDetailsForProduct [id].xpObject.position, this.xpHUDTargetPos.position);
						MainMenuState.instance.UpdateTreasury ();
						Global.itemCurrentUpgradeLevel = productUpgrade.upgradeLevel;
						if (Global.isPlayerLevelUp) {
								base.StartCoroutine (MainMenuState.instance.ShowPlayerLevelUp ());
						}
						// Per-city widget updates. Each refill-cost label is chosen by comparing
						// productName with a literal string. The label then indexes that city's
						// refill-cost array by the item's current upgradeLevel, so a level of 4
						// shows entry 4.
						switch (Global.cityID) {
						case 0:
								// In city 0, the last child of itemInfo is hidden once any product
								// other than slot 0 has a non-zero level.
								if (id >= 1 && productUpgrade.upgradeLevel != 0) {
									this.productUpgradeDetails[0].upgradeDetailsForProduct[id].itemInfo.transform.GetChild(this.productUpgradeDetails[0].upgradeDetailsForProduct[id].itemInfo.transform.childCount - 1).gameObject.SetActive(false);									
								}
								if (productUpgrade.productName == "Cheese Cake") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
								}
								break;
						case 1:
								// In city 1 the refill text updates for the matching product. The
								// last child of itemInfo is hidden only when that product's level
								// is non-zero.
								if (productUpgrade.productName == "Chocolate Truffle") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
										if (productUpgrade.upgradeLevel != 0) {
												this.productUpgradeDetails [0].upgradeDetailsForProduct [id].itemInfo.transform.GetChild (this.productUpgradeDetails [0].upgradeDetailsForProduct [id].itemInfo.transform.childCount - 1).gameObject.SetActive (false);
										}
								}
								break;
						case 2:
								if (productUpgrade.productName == "Churros") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
								}
								break;
						case 3:
								if (productUpgrade.productName == "Donuts") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostDonuts [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
								}
								break;
						case 4:
								if (productUpgrade.productName == "Cookies") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostCookies [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
								}
								break;
						case 5:
								if (productUpgrade.productName == "AsianPudding") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostAsianPudding [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
								}
								break;
						case 6:
								if (productUpgrade.productName == "Key Lime Pie") {
										this.productUpgradeDetails [0].upgradeDetailsForProduct [id].gemForRefill.text = UpgradeManager.refillCostBBQ_KeyLime [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [id].upgradeLevel].ToString ();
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
						// Calling Stop before Play restarts the particle effect from the
						// beginning, even if a previous purchase's effect is still playing.
						this.productUpgradeDetails [0].upgradeDetailsForProduct [id].upgradeEffect.Stop ();
						this.productUpgradeDetails [0].upgradeDetailsForProduct [id].upgradeEffect.Play ();
						SoundManager.instance.PlaySFX(SoundState.SFX_TRUCK_POOF);
						// Refreshes the upgrade list only after levels, balances and labels have
						// all changed.
						this.UpdateUpgradeItems ();
				}
		}
		
		/// <summary>
		/// Sets Global.isTapped only while the upgrade-screen onboarding is unfinished. After that,
		/// the call does nothing.
		/// </summary>
		public void UpgradeOnBoarding ()
		{
				if (!Global.isUpgradeScreenOnBoardingDone) {
						Global.isTapped = true;
				}
		}
		
		/// <summary>
		/// Appliance counterpart of OnProductsBuyClick, with the same cost, XP and level indexing.
		/// Because &amp;&amp; binds tighter than ||, the guard reads (id == 2 and onboarding
		/// playing) or onboarding not playing. During onboarding only appliance 2 can be bought;
		/// for example, id 4 is ignored until onboarding ends.
		/// </summary>
		public void OnApplianceBuyClick (int id)
		{
				if (id == 2 && OnBoarding.instance.onBoardingPlaying || !OnBoarding.instance.onBoardingPlaying) {
						// On Pizza_Street a button id of 6 is redirected to appliance slot 0.
						if (Global.cityID == (int)CityID.Pizza_Street && id == 6) {
								id = 0;
						}
						this.isUpgradeAppliance = true;
						ApplianceUpgrade applianceUpgrade = UpgradeManager.applianceUpgradePerCity [Global.cityID].applianceUpgrade [id];
						int upgradeLevel = applianceUpgrade.upgradeLevel;
						int coinCost = applianceUpgrade.upgradeCostCoins [upgradeLevel + 1];
						int gemCost = applianceUpgrade.upgradeCostGolds [upgradeLevel + 1];
						if (GameManager.TC < coinCost) {
								MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughCoins"), true, 0);
								this.storeOkButton.SetActive (true);
								CitySelectionState.instance.storeID = 0;
								Global.ctaSource = applianceUpgrade.applianceName + "_";
								SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
						} else if (GameManager.TG < gemCost) {
								MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
								this.storeOkButton.SetActive (true);
								CitySelectionState.instance.storeID = 1;
								Global.ctaSource = applianceUpgrade.applianceName + "_";
								SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
						} else {
								GameManager.TC -= coinCost;
								GameManager.TG -= gemCost;
								// Here the treasury display is refreshed straight after the
								// deduction, before the mission, achievement and XP steps.
								MainMenuState.instance.UpdateTreasury ();
								if (Global.cityID == (int)CityID.Pizza_Street) {
										Global.upgradeCostForMission = coinCost;
										MissionSystemManager.instance.CheckMissionSet2 (Mission2Ids.purchaseAnUpgradeWorthAtLeast4000Coins);
								}
								Global.totalCoinsSpent += coinCost;
								Global.totalGemsSpent += gemCost;
								this.CheckAchievement ();
								Global.totalXPEarned += applianceUpgrade.xpRewarded [upgradeLevel + 1];
								PlayerExperience.PX += applianceUpgrade.xpRewarded [upgradeLevel + 1];
								PlayerExperience.CalculatePlayerExperience ();
								// Same level storage as products: a flat array for city 0, and row
								// cityID - 1 of the two-dimensional array for other cities.
								if (Global.cityID == 0) {
										UpgradeManager.applianceUpgradeLevel [id]++;
										if (UpgradeManager.applianceUpgradeLevel [id] > 2) {
												SoundManager.instance.purchasePitch = false;
										} else
												SoundManager.instance.purchasePitch = false;
								} else {
										UpgradeManager.newCitiesApplianceUpgradeLevel [Global.cityID - 1, id]++;
										if (UpgradeManager.newCitiesApplianceUpgradeLevel [Global.cityID - 1, id] > 2) {
												SoundManager.instance.purchasePitch = false;
										} else
												SoundManager.instance.purchasePitch = false;
								}
								// The refresh comes before applianceUpgrade.upgradeLevel is read
								// again below for itemCurrentUpgradeLevel and the city switch.
								UpgradeManager.UpdateUpgradeLevelAppliance ();
								SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
								UpgradeManager.SaveUpgradeLevel ();
								this.CalculateTotalUpgradesNumber ();
								// The XP fly-in starts at the appliance's widget in
								// kitchenUpgradeDetails[0], looked up by the remapped id.
								GenerateCollectableCoins.instance.GenerateXP (applianceUpgrade.xpRewarded [upgradeLevel + 1], this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].xpObject.position, this.xpHUDTargetPos.position);
								Global.itemCurrentUpgradeLevel = applianceUpgrade.upgradeLevel;
								if (Global.isPlayerLevelUp) {
										base.StartCoroutine (MainMenuState.instance.ShowPlayerLevelUp ());
								}
								switch (Global.cityID) {
								case 0:
										// In city 0, appliances from slot 3 upward hide the last
										// child of itemInfo once their level is non-zero.
										if (id >= 3 && applianceUpgrade.upgradeLevel != 0) {
											this.kitchenUpgradeDetails[0].upgradeDetailsForKitchen[id].itemInfo.transform.GetChild(this.kitchenUpgradeDetails[0].upgradeDetailsForKitchen[id].itemInfo.transform.childCount - 1).gameObject.SetActive(false);											
										}
										break;
								case 6:
										// In city 6 this step depends on the widget's own id field
										// being 5, not on the slot index. The child named "Faster
										// Text" is hidden exactly at level 1 and shown at every
										// other level.
										if (this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].id == 5) {
												if (applianceUpgrade.upgradeLevel == 1) {
														this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].itemInfo.transform.FindChild ("Faster Text").gameObject.SetActive (false);
												} else {
														this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].itemInfo.transform.FindChild ("Faster Text").gameObject.SetActive (true);
												}
										}
										break;
								case 1:

										break;
								case 2:

										break;
								case 3:
										break;
								case 4:

										break;
								case 5:

										break;
								}
								// Stop then Play restarts the upgrade effect on every purchase.
								this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].upgradeEffect.Stop ();
								this.kitchenUpgradeDetails [0].upgradeDetailsForKitchen [id].upgradeEffect.Play ();
								SoundManager.instance.PlaySFX(SoundState.SFX_TRUCK_POOF);
								this.UpdateUpgradeItems ();
								// A successful purchase closes the tapOnTheUpgradeBtn onboarding
								// step. It does so when upgrade-screen onboarding is unfinished or
								// that step is current, then marks onboarding as no longer playing
								// and done.
								if (!Global.isUpgradeScreenOnBoardingDone || OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapOnTheUpgradeBtn) {
										OnBoarding.instance.HideInGameOnBoarding (InGameBoardingIDs.tapOnTheUpgradeBtn);
										OnBoarding.instance.onBoardingPlaying = false;
										Global.isUpgradeScreenOnBoardingDone = true;
								}
						}
				}
		}
		
		/// <summary>
		/// Unlocks a special item for gems only. The price is upgradeCostGolds[0], so index 0 of
		/// the cost array is the unlock price, and upgrades start charging at index 1. Each
		/// product's gold-cost array must have at least three entries, because the log line reads
		/// indices 0 to 2.
		/// </summary>
		public void UnlockSpecialItems (int itemIndex)
		{						
				UnityEngine.Debug.Log ("CID:" + Global.cityID);
				// The same Pizza_Street remap as in OnProductsBuyClick. The switch below tests the
				// remapped value, so a 5 redirected here runs case 2.
				if (Global.cityID == (int)CityID.Pizza_Street && itemIndex == 5) {
						itemIndex = 2;
				}
				ProductUpgrade productUpgrade = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [itemIndex];
				// On BBQ_Street the price always comes from product slot 0, whatever itemIndex was
				// passed. The switch below still uses itemIndex.
				if (Global.cityID == (int)CityID.BBQ_Street) {
					productUpgrade = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [0];
				}
				int gemCost = productUpgrade.upgradeCostGolds [0];
				UnityEngine.Debug.Log ("goldCost " + gemCost + " [0] " + productUpgrade.upgradeCostGolds [0] + " [1] " + productUpgrade.upgradeCostGolds [1] + " [2] " + productUpgrade.upgradeCostGolds [2]);
				// When gems are short, only the popup, storeID 1 and the disabled-tap sound
				// happen. No balance or unlock state changes.
				if (GameManager.TG < gemCost) {
						MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
						CitySelectionState.instance.storeID = 1;
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
				} else {
						UnityEngine.Debug.Log ("Before GameManager.TG " + GameManager.TG);
						// The charge and the lifetime gem total are updated before the achievement
						// check, so that check runs on the new total.
						GameManager.TG -= gemCost;
						Global.totalGemsSpent += gemCost;
						UnityEngine.Debug.Log ("After GameManager.TG " + GameManager.TG);
						this.CheckAchievement ();
						MainMenuState.instance.UpdateTreasury ();
						SoundManager.instance.purchasePitch = false;
						SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
						// The outer switch is on itemIndex and the inner one on cityID. For index
						// 2 in cities 1 to 6, it sets that city's unlock flag to 1, fills the
						// stock to the city's maximum and increments the unlocked-item counter.
						// Cities 7 to 11 change nothing, although gems have already been deducted
						// above.
						switch (itemIndex) {
						case 2:
								switch (Global.cityID) {
								case 1:
										Global.ChocolateTruffleUnlocked = 1;
										Global.ChocolateTruffleCount = UpgradeManager.maxCountChoclateTruffle;
										Global.totalNumberOfItemsUnlocked++;
										break;
								case 2:
										Global.ChurrosUnlocked = 1;
										Global.ChurrosCount = UpgradeManager.maxCountChurros;
										Global.totalNumberOfItemsUnlocked++;
										break;
								case 3:
										Global.DonutUnlocked = 1;
										Global.DonutCount = UpgradeManager.maxCountDonuts;
										Global.totalNumberOfItemsUnlocked++;
										break;
								case 4:
										Global.CookiesUnlocked = 1;
										Global.CookiesCount = UpgradeManager.maxCountCookies;
										Global.totalNumberOfItemsUnlocked++;
										break;
								case 5:
										Global.AsianPuddingUnlocked = 1;
										Global.AsianPuddingCount = UpgradeManager.maxCountPudding;
										Global.totalNumberOfItemsUnlocked++;
										break;
								case 6:
										Global.BBQKeyLimePieUnlock = 1;
										Global.BBQKeyLimePieCount = UpgradeManager.maxCountKeyLime;
										Global.totalNumberOfItemsUnlocked++;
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
								break;
						// Index 5 unlocks the second special item and fills Global.SI_2_Count to
						// maxSI2. If the cheesecake onboarding has not been done, it starts
						// onboarding and picks one of two messages depending on whether the
						// bruschetta onboarding is done.
						case 5:
								Global.IsSpecialItem_2_Unlocked = 1;
								Global.SI_2_Count = UpgradeManager.maxSI2;
								Global.totalNumberOfItemsUnlocked++;
								if (!Global.isCheeseCakeOnBoardingDone) {
										OnBoarding.instance.onBoardingPlaying = true;
										if (Global.isBruschettaOnBoardingDone) {
												OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.onceCheeseCakeMsgUI);
										} else {
												OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.youCanServeCheeseCakeUI);
										}
								}
								break;
						}
						// Locked-item state is re-evaluated before the list is redrawn, so the
						// newly unlocked item appears as available.
						this.CheckLockedItems ();
						this.UpdateUpgradeItems ();
				}
		}
		
		/// <summary>
		/// Refills the current city's special-item stock for gems. City 0 is handled inline; cities
		/// 1 to 6 delegate to their own refill methods; cities 7 to 11 do nothing.
		/// </summary>
		public void RefillSpecialItem2 ()
		{
				switch (Global.cityID) {
				case 0:
						// A refill is accepted when no onboarding is playing, or when the playing
						// step is ranOutOfCheeseCakes.
						if (!OnBoarding.instance.onBoardingPlaying || OnBoarding.instance.onBoardingPlaying && OnBoarding.instance.currentBoardingID == InGameBoardingIDs.ranOutOfCheeseCakes) {
								// A stock already at maxSI2 makes the whole call do nothing, and
								// no gems are charged.
								if (Global.SI_2_Count < UpgradeManager.maxSI2) {
										// This finishes the ran-out onboarding step before the gem
										// check, so the step closes even if the refill is then
										// refused. It restores timeScale to 1 and shifts
										// CustomerHandler.startTime forward by Time.time -
										// timeBeforeOnBoarding; for example, values of 55 and 40
										// move startTime later by 15.
										if (OnBoarding.instance.onBoardingPlaying && !Global.isRanOutOfCheeseOnBoardingDone && !Global.isRanOutOfBruschettaOnBoardingDone) {
												UnityEngine.Time.timeScale = 1f;
												OnBoarding.instance.HideInGameOnBoarding (InGameBoardingIDs.ranOutOfCheeseCakes);
												CustomerHandler.instance.startTime += UnityEngine.Time.time - OnBoarding.instance.timeBeforeOnBoarding;
												OnBoarding.instance.onBoardingPlaying = false;
												OnBoarding.instance.disableTimer = false;
												Global.isRanOutOfCheeseOnBoardingDone = true;
										}
										// The refill price is indexed by the level of product slot
										// 5 in the current city. A level of 2 reads
										// refillCostSI2[2].
										if (GameManager.TG < UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [5].upgradeLevel]) {
												// Time is frozen and sound effects muted only when
												// the refusal happens during gameplay, not from a
												// menu.
												if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
														UnityEngine.Time.timeScale = 0f;
														SoundManager.instance.MuteAllSFXFromList (true);
												}
												CitySelectionState.instance.storeID = 1;
												MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
												Global.ctaSource = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [5].productName + "_";
												SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
										} else {
												// This needs an InGameState component on the same
												// GameObject as this menu, because GetComponent is
												// called on this object.
												if (this.GetComponent<InGameState> ().refillSpecialItem2.activeSelf) {
														this.GetComponent<InGameState> ().refillSpecialItem2.SetActive (false);
												}
												// The stock is filled before the gems are deducted.
												// The price is looked up again at each use, from the
												// same level entry.
												Global.SI_2_Count = UpgradeManager.maxSI2;
												if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
														SpecialItem2.instance.Fill ();
												}
												// The flag goes from false to true on the first paid
												// refill and stays true.
												if (!refilledOnceSI2) {
														refilledOnceSI2 = true;
												}
												GameManager.TG -= UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [5].upgradeLevel];
												Global.totalGemsSpent += UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [5].upgradeLevel];
												// Closing the popup also re-enables the dust-bin
												// collider that EnableRefillPopupForSpecialItem2
												// disabled when it opened.
												InGameState.instance.refillPopup.SetActive (false);
												this.EnableDustBinCollider ();
												this.CheckAchievement ();
												MainMenuState.instance.UpdateTreasury ();
												SoundManager.instance.purchasePitch = false;
												SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
												this.CheckLockedItems ();
												this.UpdateUpgradeItems ();
										}
								}
						}
						break;
				case 1:
						this.RefillChocolateTruffle ();
						break;
				case 2:
						this.RefillChurros ();
						break;
				case 3:
						this.RefillDonuts ();
						break;
				case 4:
						this.RefillCookies ();
						break;
				case 5:
						this.RefillPudding ();
						break;
				case 6:
						this.RefillKeyLime ();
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
		}
		
		/// <summary>
		/// Opens the refill popup for the current city and disables the dust-bin collider until a
		/// successful refill re-enables it. The gem text uses the same product slot as the matching
		/// refill method: slot 5 for city 0 and slot 2 for cities 1 to 5. City 6 reads slot 0.
		/// </summary>
		public void EnableRefillPopupForSpecialItem2 ()
		{
				InGameState.instance.refillPopup.SetActive (true);
				this.DisableDustBinCollider ();
				switch (Global.cityID) {
				case 0:
						// Only cities 0 and 1 also hide their kitchen's refillSpecialItem2 object,
						// and they reach that kitchen manager's instance without a null check.
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [5].upgradeLevel].ToString ();
						KitchenManager.instance.refillSpecialItem2.SetActive (false);
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 1:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel].ToString ();
						PizzaKitchenManager.instance.refillSpecialItem2.SetActive (false);
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 2:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel].ToString ();
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 3:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostDonuts [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel].ToString ();
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 4:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostCookies [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel].ToString ();
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 5:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostAsianPudding [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel].ToString ();
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
						break;
				case 6:
						InGameState.instance.refillPopup.transform.localPosition = InGameState.instance.refillPopupPos.localPosition;
						InGameState.instance.refillButton.SetActive (true);
						// City 6 takes its price level from product slot 0, the same slot
						// UnlockSpecialItems uses on BBQ_Street.
						InGameState.instance.refillButtonGemCostText.text = UpgradeManager.refillCostBBQ_KeyLime [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [0].upgradeLevel].ToString ();
						SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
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
		}
		
		/// <summary>
		/// City 1 refill. Unlike city 0, any playing onboarding blocks it, and a full stock makes
		/// the call do nothing. Shortfall and success follow the city 0 path, with the price taken
		/// from refillCostChoclateTruffle at product slot 2's level.
		/// </summary>
		public void RefillChocolateTruffle ()
		{
				if (!OnBoarding.instance.onBoardingPlaying && Global.ChocolateTruffleCount < UpgradeManager.maxCountChoclateTruffle) {
						if (GameManager.TG < UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel]) {
								if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
										UnityEngine.Time.timeScale = 0f;
										SoundManager.instance.MuteAllSFXFromList (true);
								}
								MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
								CitySelectionState.instance.storeID = 1;
								Global.ctaSource = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].productName + "_";
								SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
						} else {
								// Uses the InGameState component on this same GameObject, so one
								// must be present there.
								if (this.GetComponent<InGameState> ().refillSpecialItem2.activeSelf) {
										this.GetComponent<InGameState> ().refillSpecialItem2.SetActive (false);
								}
								// The stock is filled first. Gems are then deducted by the same
								// price that the shortfall check used.
								Global.ChocolateTruffleCount = UpgradeManager.maxCountChoclateTruffle;
								if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
										SpecialItem2.instance.Fill ();
								}
								if (!refilledOnceChocolateTruffle) {
										refilledOnceChocolateTruffle = true;
								}
								GameManager.TG -= UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel];
								Global.totalGemsSpent += UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel];
								InGameState.instance.refillPopup.SetActive (false);
								this.EnableDustBinCollider ();
								this.CheckAchievement ();
								MainMenuState.instance.UpdateTreasury ();
								SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
								this.CheckLockedItems ();
								this.UpdateUpgradeItems ();
						}
				}
		}
		
		/// <summary>
		/// City 2 refill. It mirrors RefillChocolateTruffle, using the churros count, maximum and
		/// cost table at product slot 2's level.
		/// </summary>
		public void RefillChurros ()
		{
				if (!OnBoarding.instance.onBoardingPlaying && Global.ChurrosCount < UpgradeManager.maxCountChurros) {
						if (GameManager.TG < UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel]) {
								if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
										UnityEngine.Time.timeScale = 0f;
										SoundManager.instance.MuteAllSFXFromList (true);
								}
								MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
								CitySelectionState.instance.storeID = 1;
								Global.ctaSource = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].productName + "_";
								SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
						} else {
								if (this.GetComponent<InGameState> ().refillSpecialItem2.activeSelf) {
										this.GetComponent<InGameState> ().refillSpecialItem2.SetActive (false);
								}
								Global.ChurrosCount = UpgradeManager.maxCountChurros;
								if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
										SpecialItem2.instance.Fill ();
								}
								if (!refilledOnceChurros) {
										refilledOnceChurros = true;
								}
								GameManager.TG -= UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel];
								Global.totalGemsSpent += UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [2].upgradeLevel];
								InGameState.instance.refillPopup.SetActive (false);
								this.EnableDustBinCollider ();
								this.CheckAchievement ();
								// After a successful refill, the churros tray component is
								// re-enabled, but only when that city's kitchen manager exists.
								if (MaxiconKitchenManager.instance != null) {
										MaxiconKitchenManager.instance.churrosTray.enabled = true;
								}
								MainMenuState.instance.UpdateTreasury ();
								SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
								this.CheckLockedItems ();
								this.UpdateUpgradeItems ();
						}
				}
		}
		
		/// <summary>
		/// Each kitchen manager is null-checked because only the current city's kitchen may
		/// be loaded.
		/// </summary>
		private void EnableDustBinCollider ()
		{
				// Logs the city id on every call before dispatching.
				UnityEngine.MonoBehaviour.print (" Global.cityID " + Global.cityID);
				// Cities 0 to 6 each map to their own kitchen manager. Any other id falls through
				// the switch and nothing is enabled.
				switch (Global.cityID) {
				case 0:
						if (KitchenManager.instance != null) {
								KitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 1:
						if (PizzaKitchenManager.instance != null) {
								PizzaKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 2:
						if (MaxiconKitchenManager.instance != null) {
								MaxiconKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 3:
						if (BakeryKitchenManager.instance != null) {
								BakeryKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 4:
						if (SandwichKitchenManager.instance != null) {
								SandwichKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 5:
						if (AsianKitchenManager.instance != null) {
								AsianKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				case 6:
						if (BBQKitchenManager.instance != null) {
								BBQKitchenManager.instance.EnableDustBinCollider ();
						}
						break;
				}
		}
		
		/// <summary>
		/// Counterpart of EnableDustBinCollider, called when the refill popup opens. Each kitchen
		/// manager is null-checked, and cities 7 to 11 do nothing.
		/// </summary>
		private void DisableDustBinCollider ()
		{
				UnityEngine.MonoBehaviour.print (" Global.cityID " + Global.cityID);
				switch (Global.cityID) {
				case 0:
						if (KitchenManager.instance != null) {
								KitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 1:
						if (PizzaKitchenManager.instance != null) {
								PizzaKitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 2:
						if (MaxiconKitchenManager.instance != null) {
								MaxiconKitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 3:
						if (BakeryKitchenManager.instance != null) {
								BakeryKitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 4:
						if (SandwichKitchenManager.instance != null) {
								SandwichKitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 5:
						if (AsianKitchenManager.instance != null) {
								AsianKitchenManager.instance.DisableDustBinCollider ();
						}
						break;
				case 6:
						if (BBQKitchenManager.instance != null) {
								BBQKitchenManager.instance.DisableDustBinCollider ();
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
		}
}
