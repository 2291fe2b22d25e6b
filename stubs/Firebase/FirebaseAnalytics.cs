// Stand-in for Firebase analytics (Firebase.Analytics): events are only logged (Debug.Log).
using UnityEngine;

namespace Firebase.Analytics;

public static class FirebaseAnalytics
{
	public static void LogEvent(string name) => Debug.Log("Analytics: " + name);
}
