using System;
using UnityEngine.UI;

// One column (device or cloud) of the cloud-sync conflict popup.
[Serializable]
public class ResetData
{
	public Image parentBg, xpImage, coinsImage, gemsImage, xpProgressBar, coinsProgressBar, gemsProgressBar;
	public Text xp, coins, gems, time;
}
