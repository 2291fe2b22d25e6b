using UnityEngine;

// What the screens use of the in-app store: the coin target on the HUD and its gem animation flag; no purchase is made here.
public class InAppPurchaseScript : MonoBehaviour
{
	public static InAppPurchaseScript instance;
	public bool isGoldHUDAnim;
	public Transform coinTargetPos;

	void Awake()
	{
		instance = this;
	}
}
