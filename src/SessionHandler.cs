using System;
using UnityEngine;

// Server time (from the game's server stand-in) and the player's session start times. The last
// session's start is kept under "sessionStartTime", and per weekday under "sessionStartTime"+weekday.
public class SessionHandler : MonoBehaviour
{
	public static SessionHandler instance;
	public static bool isServerTimeFetched;
	static DateTime serverTime;
	static float serverTimeFetchedAt;
	static DateTime sessionStartTime = DateTime.Now;
	public SessionData previousWeekDaySessionData = new SessionData();

	// Server time moves on with the game's clock; before any fetch it is the device's.
	public DateTime currentTimeFromServer
	{
		get { return isServerTimeFetched ? serverTime.AddSeconds(Time.realtimeSinceStartup - serverTimeFetchedAt) : DateTime.Now; }
	}

	void Awake()
	{
		instance = this;
		previousWeekDaySessionData.sessionStartTime = PlayerPrefs.GetString("sessionStartTime", string.Empty);
		if (MenuSystem.CheckInternetConnection())
		{
			GetServerTime();
		}
	}

	// Global.ServerTime is "now" for the screens: it follows the server time once that is fetched.
	void Update()
	{
		if (isServerTimeFetched)
		{
			Global.ServerTime = currentTimeFromServer.ToString();
		}
	}

	void OnApplicationQuit()
	{
		SaveSessionData();
	}

	public void GetServerTime()
	{
		serverTime = GameServer.Server.Now();
		serverTimeFetchedAt = Time.realtimeSinceStartup;
		Global.ServerTime = serverTime.ToString();
		isServerTimeFetched = true;
	}

	public void SaveSessionData()
	{
		PlayerPrefs.SetString("sessionStartTime", sessionStartTime.ToString());
		PlayerPrefs.SetString("sessionStartTime" + (int)sessionStartTime.DayOfWeek, sessionStartTime.ToString());
	}

	// Seconds from now to the best time to reach the player on that day: the hour they started a
	// session on that weekday, else the hour of this session.
	public float CalculateOptimalTime(DateTime day)
	{
		string start = PlayerPrefs.GetString("sessionStartTime" + (int)day.DayOfWeek, sessionStartTime.ToString());
		DateTime optimal = day.Date + Convert.ToDateTime(start).TimeOfDay;
		return (float)(optimal - DateTime.Now).TotalSeconds;
	}
}
