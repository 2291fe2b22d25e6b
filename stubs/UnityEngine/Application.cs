// Stand-in for the Unity engine: Application, Time, Input, Screen, SystemInfo and Debug, answered from EngineHost.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
public enum KeyCode { None = 0, Escape = 27 }

public static class Application
{
	public static NetworkReachability internetReachability => EngineHost.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
	public static SystemLanguage systemLanguage => SystemLanguage.English;
	public static RuntimePlatform platform => RuntimePlatform.Android;
	public static string version => "1.0";
	public static string persistentDataPath => Directory.GetCurrentDirectory();
	public static int targetFrameRate { get; set; } = 30;
	public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
	public static void LoadLevel(int index) => SceneManager.LoadScene(index);
	public static void OpenURL(string url) => EngineHost.Output.Add("OpenURL: " + url);

	public static void Quit()
	{
		EngineHost.Quit = true;
		EngineHost.Broadcast("OnApplicationQuit");
	}
}

public static class Time
{
	public static float timeScale { get; set; } = 1;
	public static float time => (float)EngineHost.time;
	public static float deltaTime => EngineHost.FrameTime * timeScale;
	public static float unscaledDeltaTime => EngineHost.FrameTime;
	public static float realtimeSinceStartup => (float)EngineHost.realtime;
	public static int frameCount => EngineHost.frame;
}

public static class Input
{
	public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && EngineHost.backNow;
}

public static class Screen
{
	public static int width => 1080;
	public static int height => 1920;
	public static int sleepTimeout { get; set; }
}

public static class SleepTimeout
{
	public const int NeverSleep = -1;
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
	public static void LogWarning(object message) => Write(message);
	public static void LogError(object message) => Write(message);
	public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));

	static void Write(object message)
	{
		if (EngineHost.Verbose) Console.Error.WriteLine(message);
	}
}
