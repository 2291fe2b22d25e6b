/*
 * Serializable holder for the claim button of one achievement entry.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementUI
{
	public GameObject claimButtonObject;
}
