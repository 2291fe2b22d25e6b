/*
 * Drives the lock, unlock, cost and level visuals of the upgrade menu's ingredient, product and
 * kitchen-appliance entries. Every method reads per-city data from UpgradeManager at the index
 * Global.cityID and writes only to element 0 of the matching details array. The three availability
 * setters switch an entry between its info and image and its lock icon with unlock-level text.
 * When an entry is unlocked, some cities also get a badge or a refill-cost panel.
 * UpdateIngredientsUI then fills in each ingredient's next-level costs, sprite, XP and level pips,
 * and counts affordable ingredients on indicator 1. The affordability check only runs for entries
 * whose itemInfo is already active, so it depends on what SetIngredientsAvailabilty last set.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UpgradeMenuState : MenuState
{
	/// <summary>
	/// Shows or hides one ingredient's upgrade info and image, and sets its lock icon and unlock
	/// text to the opposite state. When the ingredient is unlocked in city 0, it also sets the
	/// badge kept as the last child of itemInfo.
	/// </summary>
	void SetIngredientsAvailabilty(int ingredientID, bool availability)
	{
		ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemInfo.SetActive (availability);
		// In BBQ_Street, ingredients 1, 2 and 8 toggle the image's parent object and the rest
		// toggle the image itself. The unconditional image toggle below still runs afterwards for
		// every city, so for those three IDs both the parent and the image end up in the same
		// state.
		if (Global.cityID == (int)CityID.BBQ_Street) {
			if (ingredientID == 1 || ingredientID == 8 || ingredientID == 2) {
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemImage.transform.parent.gameObject.SetActive (availability);
			} else {
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemImage.gameObject.SetActive (availability);
			}
		}
		ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemImage.gameObject.SetActive (availability);
		// The lock icon and the unlock-level text always take the opposite of availability, so
		// exactly one of info or lock is shown.
		ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].lockImgObj.SetActive (!availability);
		ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].unlockLevelText.gameObject.SetActive (!availability);
		if (!availability) {
			// Builds the label from the localized "itemUnlockLvl" string, a space and the per-city
			// unlockLevel. For example, an unlockLevel of 5 gives the localized text followed by "
			// 5".
			ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].unlockLevelText.text = Localization.Get ("itemUnlockLvl") + " " + 
			UpgradeManager.ingredientUpgardePerCity [Global.cityID].ingredientUpgrade [ingredientID].unlockLevel;
		} else {
			// Clears any unlock label left over from an earlier locked state.
			ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].unlockLevelText.text = string.Empty;
			// Only city 0 has extra unlocked behaviour. Cases 1–5 do nothing, and any other city
			// ID matches no case and falls through untouched.
			switch (Global.cityID) {
			case 0:
				// For ingredients 2 and up, the last child of itemInfo is shown only while
				// upgradeLevel is 0 and hidden once the ingredient has been upgraded. This assumes
				// itemInfo has at least one child.
				if (ingredientID >= 2) {
					if (UpgradeManager.ingredientUpgardePerCity [Global.cityID].ingredientUpgrade [ingredientID].upgradeLevel == 0) {
						ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemInfo.transform.GetChild (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemInfo.transform.childCount-1).gameObject.SetActive (true);
					} else {
						ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemInfo.transform.GetChild (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [ingredientID].itemInfo.transform.childCount-1).gameObject.SetActive (false);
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
			} // end of switch
		}
	}

	/// <summary>
	/// Product counterpart of the ingredient setter. When locked it can also show a gem unlock
	/// price, and when unlocked it can show a refill-cost panel for one special product per city.
	/// </summary>
	void SetProductAvailabilty(int productID, bool availability)
	{
		// itemInfo and the image are only toggled while upgradeLevel does not exceed
		// maxUpgradeLevel. Above that they keep their previous state, while the lock icon and
		// unlock text below are still updated.
		if (UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel <= UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].maxUpgradeLevel) {
			productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.SetActive (availability);
			productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemImage.gameObject.SetActive (availability);

		}
		productUpgradeDetails [0].upgradeDetailsForProduct [productID].lockImgObj.SetActive (!availability);
		productUpgradeDetails [0].upgradeDetailsForProduct [productID].unlockLevelText.gameObject.SetActive (!availability);
		if (!availability) {
			productUpgradeDetails [0].upgradeDetailsForProduct [productID].unlockLevelText.text = Localization.Get ("itemUnlockLvl") + " " + 
			UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].unlockLevel;
			// Per city, one product shows gemForUnlock taken from the first entry of its
			// upgradeCostGolds. These are products 4 and 5 in city 0, product 2 in cities 1–5, and
			// product 0 in city 6. Other products leave gemForUnlock as it was.
			switch (Global.cityID) {
			case 0:
				if (productID == 4 || productID == 5) {//Super Ice 1 & 2
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 1:
				if (productID == 2) {//Chocolate Trufle
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 2:
				if (productID == 2) {//churos
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 3:
				if (productID == 2) {//donuts
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 4:
				if (productID == 2) {//Cookie
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 5:
				if (productID == 2) {//Asian Pudding
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			case 6:
				if(productID == 0){//BBQ & Key Lime pie
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForUnlock.text = UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeCostGolds [0].ToString ();
				}
				break;
			default:
				break;
			}
		} else {
			// The unlocked path clears the unlock text. For each city's special product it then
			// lays out the refill panel according to a Global count for that product.
			productUpgradeDetails [0].upgradeDetailsForProduct [productID].unlockLevelText.text = string.Empty;
			switch (Global.cityID) {
			case 0:
				// When Global.SI_2_Count is 0, the refill panel is shown with the price from
				// refillCostSI2 at the product's current upgradeLevel, and the info text's parent
				// sits at (-42, -37). Otherwise the panel is hidden and the info text drops to
				// (-42, -55) to fill the space. refillCostSI2 needs at least upgradeLevel + 1
				// entries.
				if (productID == 5) {
					Vector2 pos = Vector2.zero;
					if (Global.SI_2_Count == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostSI2 [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				// For products 1 and up, the last child of itemInfo shows at upgrade level 0 and
				// hides after any upgrade. Product 5 is the exception: at level 0 it shows only
				// while refilledOnceSI1 is false.
				if (productID >= 1) {
					if (UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel == 0) {
						if (productID == 5) {
							if (!refilledOnceSI1) {
								productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.GetChild (productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.childCount-1).gameObject.SetActive (true);
							} else {
								productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.GetChild (productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.childCount-1).gameObject.SetActive (false);
							}
						} else {
							productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.GetChild (productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.childCount-1).gameObject.SetActive (true);
						}
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.GetChild (productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfo.transform.childCount-1).gameObject.SetActive (false);
					}
				}
				break;
			// Cities 1–6 repeat the product-5 refill layout for their own special product, each
			// with its own Global count and refill price table indexed by upgradeLevel.
			case 1:
				if (productID == 2) {
					Vector2 pos = Vector2.zero;
					// Chocolate truffle variant: the panel is shown only when
					// Global.ChocolateTruffleCount is 0, priced from refillCostChoclateTruffle.
					if (Global.ChocolateTruffleCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostChoclateTruffle [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			case 2:
				if (productID == 2) {
					Vector2 pos = Vector2.zero;
					// Same layout, keyed on Global.ChurrosCount and priced from refillCostChurros.
					if (Global.ChurrosCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostChurros [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			case 3:
				if (productID == 2) {
					Vector2 pos = Vector2.zero;
					// Same layout, keyed on Global.DonutCount and priced from refillCostDonuts.
					if (Global.DonutCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostDonuts [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			case 4:
				if (productID == 2) {
					Vector2 pos = Vector2.zero;
					// Same layout, keyed on Global.CookiesCount and priced from refillCostCookies.
					if (Global.CookiesCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostCookies [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			case 5:
				if (productID == 2) {
					Vector2 pos = Vector2.zero;
					// Same layout, keyed on Global.AsianPuddingCount and priced from
					// refillCostAsianPudding.
					if (Global.AsianPuddingCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostAsianPudding [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			case 6:
				// City 6 uses product 0 rather than 2, keyed on Global.BBQKeyLimePieCount and
				// priced from refillCostBBQ_KeyLime.
				if(productID == 0){
					Vector2 pos = Vector2.zero;
					if (Global.BBQKeyLimePieCount == 0) {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (true);
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.text = UpgradeManager.refillCostBBQ_KeyLime [UpgradeManager.productUpgradePerCity [Global.cityID].productUpgrade [productID].upgradeLevel].ToString ();
						pos = new Vector2 (-42f, -37f);
					} else {
						productUpgradeDetails [0].upgradeDetailsForProduct [productID].gemForRefill.transform.parent.gameObject.SetActive (false);
						pos = new Vector2 (-42f, -55f);
					}
					productUpgradeDetails [0].upgradeDetailsForProduct [productID].itemInfoText.transform.parent.GetComponent<RectTransform> ().localPosition = pos;
				}
				break;
			default:
				break;
			} // end of switch
		}
	}

	/// <summary>
	/// Appliance counterpart of the ingredient setter, without the BBQ_Street parent-object case.
	/// When unlocked in city 0, appliances 3 and up show the last child of itemInfo only while
	/// their upgradeLevel is 0.
	/// </summary>
	void SetKitchenApplianceAvailabilty(int applianceID, bool availability) 
	{
		kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemInfo.SetActive (availability);
		kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemImage.gameObject.SetActive (availability);
		kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].lockImgObj.SetActive (!availability);
		kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].unlockLevelText.gameObject.SetActive (!availability);
		if (!availability) {
			// Uses the same label format as ingredients, taking unlockLevel from the per-city
			// appliance data.
			kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].unlockLevelText.text = Localization.Get ("itemUnlockLvl") + " " + 
			UpgradeManager.applianceUpgradePerCity [Global.cityID].applianceUpgrade [applianceID].unlockLevel;
		} else {
			kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].unlockLevelText.text = string.Empty;
			switch (Global.cityID) {
			case 0:
				if (applianceID >= 3) {
					if (UpgradeManager.applianceUpgradePerCity [Global.cityID].applianceUpgrade [applianceID].upgradeLevel == 0) {
						kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemInfo.transform.GetChild (kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemInfo.transform.childCount -1).gameObject.SetActive (true);
					} else {
						kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemInfo.transform.GetChild (kitchenUpgradeDetails [0].upgradeDetailsForKitchen [applianceID].itemInfo.transform.childCount -1).gameObject.SetActive (false);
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
		}
	}

	/// <summary>
	/// Refreshes every ingredient entry from the current city's upgrade data. It also increments
	/// availableIngredients for each affordable, unlocked, not-maxed ingredient, and never resets
	/// that counter here.
	/// </summary>
	public void UpdateIngredientsUI() 
	{
		// The loop length comes from the UI array, but the same index i is used into the per-city
		// IngredientUpgrade list. That list must therefore have at least as many entries as the UI
		// array.
		for (int i = 0; i < ingredientUpgradeDetails[0].upgradeDetailsForIngredients.Length; i++) {
			ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemTransform.gameObject.SetActive (true);
			ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemLable.text = Localization.Get (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].name);
			IngredientUpgrade ingredientInfo = UpgradeManager.ingredientUpgardePerCity [Global.cityID].ingredientUpgrade [i];
			string ingredientName = ingredientInfo.ingredientName;
			int currentUpgradeLevel = ingredientInfo.upgradeLevel;
			int maxUpgradeLevel = ingredientInfo.maxUpgradeLevel;

			// check whether ingredient is maxed out or note
			if (currentUpgradeLevel < maxUpgradeLevel) {
				
				// check whether ingredient upgrade cost coins is available or not
				Vector2 pos = new Vector2();
				// Costs are read at currentUpgradeLevel + 1, which is the price of the next level.
				// For example, at level 1 the method reads upgradeCostCoins[2]. Cost arrays
				// therefore need maxUpgradeLevel + 1 entries, and a cost of 0 hides that
				// currency's label.
				if (ingredientInfo.upgradeCostCoins [currentUpgradeLevel + 1] != 0) {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].coinForUpgrade.text = ingredientInfo.upgradeCostCoins [currentUpgradeLevel + 1].ToString ();
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].coinForUpgrade.transform.parent.gameObject.SetActive (true);
					pos = new Vector2 (43.2f, -90);
				} else {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].coinForUpgrade.transform.parent.gameObject.SetActive (false);
					pos= new Vector2 (0, -90f);
				}
				// check whether ingredient upgrade cost golds is available or not
				Vector2 pos1 = new Vector2();
				if (ingredientInfo.upgradeCostGolds [currentUpgradeLevel + 1] != 0) {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].goldForUpgrade.text = ingredientInfo.upgradeCostGolds [currentUpgradeLevel + 1].ToString ();
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].goldForUpgrade.transform.parent.gameObject.SetActive (true);
					pos1 = new Vector2 (-35, -90f);
				} else {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].goldForUpgrade.transform.parent.gameObject.SetActive (false);
					pos1= new Vector2 (0, -90f);
				}
				// Shows the sprite of the level the player would upgrade to, not the current one.
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemImage.sprite = ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemSprite [currentUpgradeLevel + 1];
				// The positions are swapped on purpose: pos1 comes from the gold check but moves
				// the coin label, and pos comes from the coin check but moves the gold label. With
				// both costs present, coin goes to (-35, -90) and gold to (43.2, -90). With coins
				// only, pos1 is (0, -90), so the coin label is centred.
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].coinForUpgrade.transform.parent.GetComponent<RectTransform>().localPosition = pos1;
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].goldForUpgrade.transform.parent.GetComponent<RectTransform>().localPosition = pos;
				// Affordability is only evaluated for entries whose itemInfo is active, meaning
				// unlocked by SetIngredientsAvailabilty. Both the next-level coin cost must not
				// exceed GameManager.TC and the gold cost must not exceed GameManager.TG.
				if (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.activeSelf) {
					if (ingredientInfo.upgradeCostCoins [currentUpgradeLevel + 1] <= GameManager.TC && ingredientInfo.upgradeCostGolds [currentUpgradeLevel + 1] <= GameManager.TG) {
						if (!availabilityIndicators.indicators [1].activeSelf) {
							availabilityIndicators.indicators [1].SetActive (true);
						}
						// The second-to-last child of itemInfo marks the entry as affordable,
						// alongside the highlight and the item animation.
						ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.transform.GetChild (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.transform.childCount - 2).gameObject.SetActive (true);
						ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].highLight.SetActive (true);
						if (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator != null) {
							ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator.enabled = true;
						}
						// Each affordable ingredient adds one, and the running total is written to
						// the Text on the last child of indicator 1. Because nothing here resets
						// the counter, its starting value depends on the caller.
						availableIngredients++;
						availabilityIndicators.indicators [1].transform.GetChild (availabilityIndicators.indicators [1].transform.childCount - 1).GetComponent<Text> ().text = availableIngredients.ToString ();
					} else {
							ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.transform.GetChild (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.transform.childCount - 2).gameObject.SetActive (false);
						ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].highLight.SetActive (false);
						if (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator != null) {
							// Rebind is called before disabling so the animator is reinitialised
							// rather than left mid-animation when the highlight is removed.
							ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator.Rebind ();
							ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator.enabled = false;
						}
					}
				}
				// For cities below 7 the info string is passed through
				// Localization.LocalizeAndReplaceVal, and other cities show the raw string. The
				// info string is indexed by the current level, while costs and XP use the next
				// level.
				if (Global.cityID < 7) {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfoText.text = Localization.LocalizeAndReplaceVal (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfoString [currentUpgradeLevel]);
				} else {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfoText.text = ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfoString [currentUpgradeLevel];
				}
				// Shows the XP for the next upgrade with a plus sign. For example,
				// xpRewarded[level + 1] of 25 displays "+25".
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].xpText.text = "+" + ingredientInfo.xpRewarded [currentUpgradeLevel + 1];
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].upgradeMaxedOut.SetActive (false);
			} else {
				// A maxed-out ingredient keeps its current-level sprite, hides its cost info and
				// shows the maxed badge. Its highlight and animation are also switched off.
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemImage.sprite = ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemSprite [currentUpgradeLevel];
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemInfo.SetActive (false);
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].upgradeMaxedOut.SetActive (true);
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].highLight.SetActive (false);
				if (ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator != null) {
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator.Rebind ();
					ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].itemAnimator.enabled = false;
				}
			}

			// Update item level indicators
			for (int j = 0; j < maxUpgradeLevel; j++) {
				// Shows one slot for each of the maxUpgradeLevel levels, then fills one pip for
				// each level reached. For example, with max 3 and level 2, three slots appear and
				// the first two are filled. Pips above the current level are not switched off
				// here.
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].upgradeLevelIndicator [j].transform.parent.gameObject.SetActive (true);
			}
			for (int j = 0; j < currentUpgradeLevel; j++) {
				ingredientUpgradeDetails [0].upgradeDetailsForIngredients [i].upgradeLevelIndicator [j].SetActive (true);
			}
		}
	}
}
