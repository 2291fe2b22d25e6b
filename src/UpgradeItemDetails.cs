/*
 * Serializable set of references for one shop card, drawn by the upgrade shop.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// One card of the upgrade shop (an ingredient, a dish or an appliance).
[Serializable]
public class UpgradeItemDetails
{
	public int id;
	public string name;
	public Transform itemTransform;
	public GameObject itemInfo;
	public Image itemImage;
	public GameObject lockImgObj;
	public Text unlockLevelText;
	public Text itemLable;
	public Text itemInfoText;
	public string[] itemInfoString;
	public Sprite[] itemSprite;
	public Text coinForUpgrade;
	/// <summary>
	/// UpdateCard hides the parent of either price text when that price is zero.
	/// </summary>
	public Text goldForUpgrade;
	public Text xpText;
	public GameObject highLight;
	public Animator itemAnimator;
	public GameObject upgradeMaxedOut;
	/// <summary>
	/// One pip per upgrade level; UpdateCard shows each pip's parent and fills it.
	/// </summary>
	public GameObject[] upgradeLevelIndicator;
	public Text gemForUnlock;
	public Text gemForRefill;
	public ParticleSystem upgradeEffect;
	public Transform xpObject;
}
