using System;
using UnityEngine;

// One level button of a street's level map: its truck, stars and truck sprite.
[Serializable]
public class LevelDetails
{
	public GameObject truckObj, disabledStars;
	public GameObject[] starsAchieved;
	public Sprite truckImage;
}
