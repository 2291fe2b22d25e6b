using System;
using UnityEngine;
using UnityEngine.UI;

// The "street locked" popup of the street map; the arrays are indexed by street.
[Serializable]
public class CityUnlockInfoObjects
{
	public GameObject cityLockedPopUp, unlockGray, unlockGreen;
	public GameObject[] bGIngredientImages, dishImages;
	public Text downloadingText, coinsForUnlock, gemsForUnlock, cityName, cityInfo1, unlockInfoText;
	public string[] downloadingTextString;
}
