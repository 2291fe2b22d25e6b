// Stand-in for the Unity engine: Application, Time, Input, Screen, SystemInfo and Debug, answered from EngineHost.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }
public enum SystemLanguage { English = 10 }
public enum KeyCode { Escape = 27 }

public static class Application
{
	public static NetworkReachability internetReachability => EngineHost.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
	public static SystemLanguage systemLanguage => SystemLanguage.English;
	public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
	public static void LoadLevel(int index) => SceneManager.LoadScene(index);
	/// <summary>
	/// Opens nothing: the URL is only added to EngineHost.Output, where Unity would open it in a
	/// browser.
	/// </summary>
	public static void OpenURL(string url) => EngineHost.Output.Add("OpenURL: " + url);
}

public static class Time
{
	public static float timeScale { get; set; } = 1;
	public static float time => (float)EngineHost.time;
	public static float deltaTime => EngineHost.FrameTime * timeScale;
	public static float realtimeSinceStartup => (float)EngineHost.realtime;
}

public static class Input
{
	public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && EngineHost.backNow;
}

public static class Screen
{
	public static int width => 1080;
	public static int height => 1920;
}

public static class SystemInfo
{
	public static string deviceUniqueIdentifier => "5f3a9c2e71b04d68";
	public static string deviceModel => "Generic Android Phone";
	public static string operatingSystem => "Android OS 13 / API-33";
}

public static class Debug
{
	public static void Log(object message) => Write(message);
	public static void LogError(object message) => Write(message);

	/// <summary>
	/// Writes only when EngineHost.Verbose is set, unlike Unity, which always logs.
	/// </summary>
	static void Write(object message)
	{
		if (EngineHost.Verbose) Console.Error.WriteLine(message);
	}
}
