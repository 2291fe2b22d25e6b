/*
 * SetNotifications rebuilds the schedule from scratch: it clears the list, adds a come-back notice
 * one day ahead and, when a challenge trigger time is saved, the carnival start and last-day
 * notices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Local notifications: a plain stand-in that keeps and logs what would be scheduled (time and text).
// firedChallengeNotification1/2: the carnival start / last-day notices already went out.
public class NotificationManager : MonoBehaviour
{
	public static bool firedChallengeNotification1, firedChallengeNotification2;
	public List<string> scheduled = new List<string>();

	public void SetNotifications()
	{
		CancelAllNotification();
		Schedule(DateTime.Now.AddDays(1), Localization.Get("comeBackNotification"));
		if (!string.IsNullOrEmpty(Global.ChallengeTriggerTime))
		{
			DateTime start = Convert.ToDateTime(Global.ChallengeTriggerTime);
			// The last day starts 24 hours before the challenge time runs out; with
			// challangeElapsedTime 72 it falls 48 hours after start.
			DateTime lastDay = start.AddHours(Global.challangeElapsedTime - 24);
			// The |= keeps a flag once set, and a time already past sets it, so a past notice is
			// never scheduled.
			firedChallengeNotification1 |= start <= DateTime.Now;
			firedChallengeNotification2 |= lastDay <= DateTime.Now;
			if (!firedChallengeNotification1)
			{
				Schedule(start, Localization.Get("carnivalStartNotification"));
			}
			if (!firedChallengeNotification2)
			{
				Schedule(lastDay, Localization.Get("carnivalLastDayNotification"));
			}
		}
	}

	void Schedule(DateTime time, string text)
	{
		scheduled.Add(time + " " + text);
		Debug.Log("Notification scheduled: " + time + " " + text);
	}

	public void CancelAllNotification()
	{
		scheduled.Clear();
		Debug.Log("Notifications cancelled");
	}
}
