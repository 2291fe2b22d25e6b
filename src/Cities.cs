/*
 * Holds one street card's name and its references to texts, objects, an animator, images and
 * localized labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// One street card of the street map.
[Serializable]
public class Cities
{
	public string name;
	public Text nameText, lockedNameText, allStarsAchievedText, totalLevelsText, truckForSaleText, coincost, gemcost, coinreward, gemreward;
	public Text complete15LevelText, challengeText, carnivalText, carnivalChallangeText1, carnivalChallangeText2, TimeText;
	public GameObject itemLocked, itemUnlocked, challangeImage, challangeButton, challangeModepopup, challangeModepopupProducts;
	public GameObject challangeModeParticipateButtonEnabled, challangeModeParticipateButtonDisabled, cityHighlight, glowButton, greyShadow, forsaleText;
	public Animator glowButtonAnimator;
	public Image lockImage, lockedCityBG;
	/// <summary>
	/// Locked and unlocked cards each have their own city and street labels.
	/// </summary>
	public LocalizedText unlockedCityName, unlockedStreetName, lockedCityName, lockedStreetName;
}
