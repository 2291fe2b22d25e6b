using System;
using UnityEngine;

// The upgrade shop's "affordable" badges; [1] counts the ingredients (its last child holds the count).
[Serializable]
public class AvailabilityIndicators
{
	public GameObject[] indicators;
}
