using System;
using UnityEngine;

// Every purchase goes through the billing stand-in (Billing.Store), which answers unpaid unless a
// test says otherwise; only a paid answer grants the product.
public class InAppPurchaseScript : MonoBehaviour
{
	public static InAppPurchaseScript instance;
	public bool isGoldHUDAnim;
	public Transform coinTargetPos;
	public string[] productIds = { "coins_pack", "gems_pack", "starter_pack" };
	public int[] productCoins = { 5000, 0, 10000 };
	public int[] productGems = { 0, 50, 100 };

	void Awake()
	{
		instance = this;
	}

	public void BuyProduct(string productId)
	{
		int i = Array.IndexOf(productIds, productId);
		Billing.Store.Purchase(productId, paid =>
		{
			if (!paid)
			{
				MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("purchaseFailed"), true, 0);
				return;
			}
			GameManager.TC += productCoins[i];
			GameManager.TG += productGems[i];
			PitchSystem.PurchasedIAP_ID = productId;
			PitchSystem.IsPurchasedStarterPack |= productId == "starter_pack";
			isGoldHUDAnim = true;
			MainMenuState.instance.UpdateTreasury();
		});
	}
}
