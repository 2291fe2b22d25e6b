using UnityEngine;

// The exterior upgrade screen: the street's exterior items (UpgradeManager.exteriorUpgradePerCity)
// with their level and the next level's prices. A purchase raises the level at once; the items'
// timer fields are not used here.
public class ExteriorUpgradeState : MenuState
{
	public GameObject exteriorUpgradeScreen;
	public ExteriorUpgradeItemUI[] exteriorUpgradeItems;

	void Awake()
	{
		stateID = StateID.ExteriorUpgradeState;
	}

	public override void OnEnter()
	{
		exteriorUpgradeScreen.SetActive(true);
		UpdateItems();
		// The statistics panel's hint about exterior upgrades ends here, as in the shop.
		OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.statsInteriorUpgradeInfo);
	}

	public override void OnExit()
	{
		exteriorUpgradeScreen.SetActive(false);
	}

	// The shortage popup closes first.
	public override void OnBack()
	{
		if (MainMenuState.instance.textPopUp.activeSelf) {
			MainMenuState.instance.DisableTextPopUp();
		} else {
			OnClickClose();
		}
	}

	// As the shop's back: to the street map if the screen was opened from there, else to the level map.
	public void OnClickClose()
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		if (MenuSystem.instance.previousStateID == StateID.CitySelectionState) {
			MenuSystem.instance.CloudStateTransition(0);
		} else {
			MenuSystem.instance.changeState(StateID.LevelSelectionState);
		}
	}

	// An item's buy button. As in the shop, coins are checked before gems and both are paid only
	// when both suffice.
	public void OnExteriorBuyClick(int id)
	{
		InteriorUpgrade item = UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[id];
		int coins = item.upgradeCostCoins[item.upgradeLevel + 1];
		int gems = item.upgradeCostGolds[item.upgradeLevel + 1];
		if (GameManager.TC < coins) {
			ShowShortage("notEnoughCoins", 0, item.name);
		} else if (GameManager.TG < gems) {
			ShowShortage("notEnoughGems", 1, item.name);
		} else {
			GameManager.TC -= coins;
			GameManager.TG -= gems;
			item.upgradeLevel++;
			UpgradeManager.SaveObject();
			MainMenuState.instance.UpdateTreasury();
			SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
			UpdateItems();
		}
	}

	// The shop's shortage popup; storeID picks the store tab (0 coins, 1 gems).
	void ShowShortage(string key, int storeID, string itemName)
	{
		MainMenuState.instance.DisplayTextPopUp(true, Localization.Get(key), true, 0);
		CitySelectionState.instance.storeOkButton.SetActive(true);
		CitySelectionState.instance.storeID = storeID;
		Global.ctaSource = itemName + "_";
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);
	}

	// Each card: name, level, and the next level's prices on the buy button; a maxed item shows its mark instead.
	void UpdateItems()
	{
		InteriorUpgrade[] items = UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade;
		for (int i = 0; i < items.Length; i++) {
			ExteriorUpgradeItemUI card = exteriorUpgradeItems[i];
			bool maxed = items[i].upgradeLevel >= items[i].maxUpgradeLevel;
			card.nameText.text = Localization.Get(items[i].name);
			card.levelText.text = Localization.Get("level") + " " + items[i].upgradeLevel;
			card.buyButton.SetActive(!maxed);
			card.maxedOut.SetActive(maxed);
			if (!maxed) {
				card.coinText.text = items[i].upgradeCostCoins[items[i].upgradeLevel + 1].ToString();
				card.gemText.text = items[i].upgradeCostGolds[items[i].upgradeLevel + 1].ToString();
			}
		}
	}
}
