// Stand-in for the Unity engine's player loop: scenes, frames, life cycle, coroutines and Invoke, plus the control surface for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class EngineHost
{
	public static string PrefsPath;
	public static bool Offline, Verbose;
	public static Action<string> BuildScene;
	public static List<string> Output = new List<string>();
	public static List<string> Errors = new List<string>();
	public static List<string> Scenes = new List<string> { "Splash", "MainMenu", "City1", "City2", "City3", "City4", "City5", "City6", "City7" };
	/// <summary>
	/// Every frame lasts exactly this long, 1/30 s, where Unity measures the real length of each
	/// frame.
	/// </summary>
	public const float FrameTime = 1f / 30;

	internal static List<GameObject> objects = new List<GameObject>();
	internal static List<Coroutine> routines = new List<Coroutine>();
	internal static List<Timed> timed = new List<Timed>();
	internal static bool building, back, backNow, inEof;
	internal static double time, realtime;
	internal static int frame;
	internal static string scene = "", pending;
	static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

	internal class Timed { public double due; public MonoBehaviour owner; public string name; public Action act; }

	public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed).ToList();

	public static void LoadSceneNow(string name)
	{
		pending = null;
		foreach (var g in objects.ToArray())
			if (!g.destroyed && g.tr.parentT is null && !g.keep) Destroy(g);
		objects.RemoveAll(g => g.destroyed);
		scene = name;
		building = true;
		try { BuildScene?.Invoke(name); } finally { building = false; }
		foreach (var g in objects.ToArray())
			if (!g.destroyed && g.activeInHierarchy)
				foreach (var c in g.comps.ToArray()) c.Activate();
	}

	/// <summary>
	/// Only Start and Update are sent to behaviours here. Unity also sends LateUpdate and
	/// FixedUpdate, which this loop never calls.
	/// </summary>
	public static void Frame()
	{
		frame++;
		backNow = back;
		back = false;
		var live = new List<Component>();
		foreach (var g in objects)
		{
			bool? active = g.destroyed ? false : null;
			foreach (var c in g.comps)
				if ((c.loops ??= Method(c.GetType(), "Start", 0) != null || Method(c.GetType(), "Update", 0) != null) && (active ??= g.activeInHierarchy)) live.Add(c);
		}
		foreach (var c in live)
			if (c.enabledCalled && !c.started)
			{
				c.started = true;
				if (Call(c, "Start") is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
			}
		// As the engine does, a behaviour enabled during this pass gets its first Update next frame.
		foreach (var c in live.Where(c => c.enabledCalled && c.started).ToList()) if (c.enabledCalled) Call(c, "Update");
		foreach (var t in timed.ToArray())
		{
			if (t.due > time + 1e-6 || !timed.Contains(t)) continue;
			timed.Remove(t);
			if (t.owner?.destroyed != true) t.act();
		}
		foreach (var r in routines.ToArray()) if (!r.done && r.frame != frame && Ready(r)) Step(r);
		inEof = true;
		foreach (var r in routines.ToArray()) if (!r.done && r.wait is WaitForEndOfFrame && r.eofFrame <= frame) Step(r);
		inEof = false;
		routines.RemoveAll(r => r.done);
		objects.RemoveAll(g => g.destroyed);
		time += FrameTime * Time.timeScale;
		realtime += FrameTime;
		backNow = false;
		if (pending != null) LoadSceneNow(pending);
	}

	public static void Run(float seconds)
	{
		for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i > 0; i--) Frame();
	}

	public static void PressBack() => back = true;

	public static void Reset()
	{
		foreach (var g in objects)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
		}
		objects.Clear();
		routines.Clear();
		timed.Clear();
		time = realtime = 0;
		frame = 0;
		Time.timeScale = 1;
		pending = null;
		scene = "";
		back = backNow = building = false;
		Output.Clear();
		Errors.Clear();
		PlayerPrefs.Load();
		Random.InitState(1);
		Social.Active = null;
		Facebook.Unity.FB.LogOut();
		GooglePlayGames.PlayGamesPlatform.Reset();
	}

	internal static MethodInfo Method(Type t, string name, int n)
	{
		if (!methods.TryGetValue((t, name, n), out var m))
		{
			for (var k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == n);
			methods[(t, name, n)] = m;
		}
		return m;
	}

	internal static object Call(object target, string name, params object[] args)
	{
		try { return Method(target.GetType(), name, args.Length)?.Invoke(target, args); }
		catch (TargetInvocationException e) { Fail(e.InnerException); return null; }
	}

	internal static void Fail(Exception e)
	{
		Errors.Add(e.ToString());
		Console.Error.WriteLine(Verbose ? e.ToString() : e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
	}

	internal static void After(float delay, MonoBehaviour owner, string name, Action act) =>
		timed.Add(new Timed { due = time + delay, owner = owner, name = name, act = act });

	internal static void ActiveChanged(GameObject g, bool was)
	{
		bool now = g.activeInHierarchy;
		if (was == now || building) return;
		if (now) Activate(g); else Deactivate(g);
	}

	static void Activate(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) c.Activate();
		foreach (var ch in g.tr.children.ToArray()) if (ch.go.self) Activate(ch.go);
	}

	static void Deactivate(GameObject g)
	{
		foreach (var c in g.comps.ToArray()) { c.Disable(); Kill(c); }
		foreach (var ch in g.tr.children.ToArray()) if (ch.go.self) Deactivate(ch.go);
	}

	/// <summary>
	/// Acts at once: OnDestroy runs and the object is marked destroyed straight away, whereas
	/// Unity's Object.Destroy waits until after the current Update loop.
	/// </summary>
	internal static void Destroy(Object o)
	{
		if (!Object.Alive(o)) return;
		if (o is GameObject g)
		{
			if (g.activeInHierarchy) Deactivate(g);
			g.tr.parentT?.children.Remove(g.tr);
			DestroyTree(g);
		}
		else if (o is Component c && !(c.go is null) && !(c is Transform))
		{
			c.Disable();
			Kill(c);
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			c.go.comps.Remove(c);
		}
		else o.destroyed = true;
	}

	static void DestroyTree(GameObject g)
	{
		foreach (var ch in g.tr.children.ToArray()) DestroyTree(ch.go);
		foreach (var c in g.comps)
		{
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			Kill(c);
		}
		g.destroyed = true;
	}

	internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
	{
		if (routine == null || owner.go is null || !owner.go.activeInHierarchy)
		{
			Debug.LogError("Coroutine couldn't be started because the game object is inactive");
			return null;
		}
		var r = new Coroutine { owner = owner };
		r.stack.Push(routine);
		routines.Add(r);
		Step(r);
		return r;
	}

	internal static void Kill(Component owner)
	{
		foreach (var r in routines) if (ReferenceEquals(r.owner, owner)) r.done = true;
	}

	static bool Ready(Coroutine r)
	{
		if (r.owner.destroyed || !r.owner.go.activeInHierarchy) return !(r.done = true);
		return r.wait is WaitForSeconds ? time + 1e-6 >= r.until : r.wait is Coroutine k ? k.done : !(r.wait is WaitForEndOfFrame);
	}

	static void Step(Coroutine r)
	{
		r.frame = frame;
		while (!r.done)
		{
			var top = r.stack.Peek();
			bool more;
			try { more = top.MoveNext(); }
			catch (Exception e) { Fail(e); r.done = true; return; }
			if (!more)
			{
				r.stack.Pop();
				r.done = r.stack.Count == 0;
				continue;
			}
			var y = top.Current;
			if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
			r.wait = y;
			if (y is WaitForSeconds w) r.until = time + w.seconds;
			r.eofFrame = inEof ? frame + 1 : frame;
			return;
		}
	}
}
