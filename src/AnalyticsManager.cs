/*
 * Awake publishes the component as instance, and SendAnalyticsEvent logs an event named exactly as
 * the enum member. Renaming a member therefore changes the event name that is sent.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Members are spelled as the events are named; ToString keeps their mixed case.
	/// </summary>
	public enum AnalyticsEventName
	{
		gplay_login, android_write_permission_dismissed, android_get_account_permission_dismissed,
		ftue_slot_slotMachine_first_time_shown, ftue_slot_slotMachine_hint_in_level_selection_shown,
		location_stat_screen_shown, challenge_completed, challenge_bought_in,
		Seg_challenge_eligible_city1, Seg_challenge_eligible_city2, Seg_challenge_eligible_city3, Seg_challenge_eligible_city4,
		Seg_challenge_eligible_city5, Seg_challenge_eligible_city6, Seg_challenge_eligible_city7,
		Seg_city_completed_1, Seg_city_completed_2, Seg_city_completed_3, Seg_city_completed_4,
		Seg_city_completed_5, Seg_city_completed_6, Seg_city_completed_7,
		settings_screen_shown, ftue_l1_level1_cleared, ftue_l1_second_level_clear, challenge_level_attempt, level_attempt,
		ftue_l1_nonLinear_retry_first_level, ftue_L1_nonLinear_go_home_at_level1_end
	}

	public static AnalyticsManager instance;

	void Awake()
	{
		instance = this;
	}

	public void SendAnalyticsEvent(AnalyticsEventName eventName)
	{
		Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName.ToString());
	}
}
