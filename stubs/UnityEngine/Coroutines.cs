// Stand-in for the Unity engine: coroutine handles, yield instructions and WWW (no network here: a download ends at once with a blank texture).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour owner;
	internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
	internal object wait;
	internal double until;
	internal int frame, eofFrame;
	internal bool done;
}

public sealed class WaitForSeconds : YieldInstruction
{
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public abstract class CustomYieldInstruction : IEnumerator
{
	public abstract bool keepWaiting { get; }
	public object Current => null;
	public bool MoveNext() => keepWaiting;
	public void Reset() { }
}

public sealed class WaitUntil : CustomYieldInstruction
{
	readonly Func<bool> predicate;
	public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
	public override bool keepWaiting => !predicate();
}

public class WWW : CustomYieldInstruction, IDisposable
{
	readonly int startFrame = EngineHost.frame;
	/// <summary>
	/// The URL is ignored, and no request is made, unlike Unity.
	/// </summary>
	public WWW(string url) { }
	public bool isDone => EngineHost.frame > startFrame;
	/// <summary>
	/// A fresh blank 8x8 texture each time, unlike Unity, which returns the downloaded image.
	/// </summary>
	public Texture2D texture => new Texture2D(8, 8);
	public override bool keepWaiting => !isDone;
	public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	public void Dispose() { }
}
