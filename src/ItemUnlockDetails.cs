using System;
using UnityEngine;
using UnityEngine.UI;

// The "new item at level n" callouts of a level map.
[Serializable]
public class ItemUnlockDetails
{
	public Image[] itemUnlockImage;
	public string[] itemSpritesName;
	public Sprite[] itemSprites;
	public Transform[] itemUnlockParent;
	public Vector2[] itemUnlockImageXYPos, itemUnlockImageHeightWidth;
}
