/*
 * Serializable record of one mission: its title, two flags and its progress against a target.
 */
using System;

[Serializable]
public class Mission
{
	public bool isUnlocked;
	public bool isClaimed;
	public string title;
	public int currentProgress;
	public int targetProgress;
}
