// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): analytics events are only logged.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, double parameterValue) { text = parameterName + "=" + parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static List<string> Logged = new List<string>();
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void SetUserId(string userId) { }
        public static void SetUserProperty(string name, string property) { }
        public static void LogEvent(string name) => Log(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, int parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, long parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, string parameterName, double parameterValue) => Log(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, params Parameter[] parameters) => Log(name, parameters);

        static void Log(string name, params Parameter[] parameters)
        {
            var line = name + string.Concat(parameters.Select(p => " " + p.text));
            Logged.Add(line);
            Debug.Log("Analytics: " + line);
        }
    }
}
