using System;

// The upgrade shop's ingredient cards.
[Serializable]
public class IngredientUpgradeDetails
{
	public UpgradeItemDetails[] upgradeDetailsForIngredients;
}
