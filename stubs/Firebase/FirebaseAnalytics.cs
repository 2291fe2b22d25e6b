// Stand-in for Firebase analytics (Firebase.Analytics): events are only logged (FirebaseAnalytics.Logged, and Debug.Log).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics;

public class Parameter
{
	internal readonly string text;
	public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
	public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
}

public static class FirebaseAnalytics
{
	public static List<string> Logged = new List<string>();
	public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
	public static void LogEvent(string name, string parameterName, string parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
	public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));

	public static void LogEvent(string name, params Parameter[] parameters)
	{
		Logged.Add(name + string.Concat(parameters.Select(p => " " + p.text)));
		Debug.Log("Analytics: " + Logged.Last());
	}
}
