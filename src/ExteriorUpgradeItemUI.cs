using System;
using UnityEngine;
using UnityEngine.UI;

// One item card of the exterior upgrade screen; the buy button carries the next level's prices.
[Serializable]
public class ExteriorUpgradeItemUI
{
	public Text nameText;
	public Text levelText;
	public GameObject buyButton;
	public Text coinText;
	public Text gemText;
	public GameObject maxedOut;
}
