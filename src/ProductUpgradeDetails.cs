using System;

// The upgrade shop's dish cards.
[Serializable]
public class ProductUpgradeDetails
{
	public UpgradeItemDetails[] upgradeDetailsForProduct;
}
