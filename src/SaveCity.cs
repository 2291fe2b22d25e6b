/*
 * Serializable per-street save holding unlock and pop-up flags, star and level counts, and arrays
 * of upgrade and mission records.
 */
using System;

// One street in the cloud save (AllGameData.city[cityID]).
[Serializable]
public class SaveCity
{
	public bool isUnlocked, lastLevelPopUpShowedPerCity;
	public int allStarLevelsCountPerCity, unlockedLevels;
	public SaveKitchenProducts[] products;
	public SaveKitchenAppliances[] appliances;
	public SaveKitchenIngredients[] ingredients;
	public SaveExteriorUpgrades[] exteriorUpgrades;
	public SaveCityMissions[] cityMissions;
}
