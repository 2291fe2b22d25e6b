using System;

// The upgrade shop's appliance cards.
[Serializable]
public class KitchenUpgradeDetails
{
	public UpgradeItemDetails[] upgradeDetailsForKitchen;
}
