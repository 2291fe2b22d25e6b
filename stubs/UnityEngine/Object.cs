// Stand-in for the Unity engine: Object (the engine's null semantics), Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine;

public class Object
{
	internal bool destroyed;
	string ownName = "";

	public string name
	{
		get => this is Component c && !(c.go is null) ? c.go.name : ownName;
		set { if (this is Component c && !(c.go is null)) c.go.name = value; else ownName = value; }
	}

	internal static bool Alive(Object o) => !(o is null) && !o.destroyed;
	/// <summary>
	/// Two different destroyed objects compare equal in this stub, unlike Unity, which compares
	/// them by instance ID and finds them different; a destroyed object still equals null, as in
	/// Unity.
	/// </summary>
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => Alive(o);
	public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
	public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
	public override string ToString() => name + " (" + GetType().FullName + ")";

	public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).go).tr.root.go.keep = true;
	public static T FindObjectOfType<T>() where T : Object => EngineHost.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().FirstOrDefault();
}

public class Component : Object
{
	internal GameObject go;
	internal bool awoken, enabledCalled, started;
	internal bool? loops;

	public GameObject gameObject => go;
	public Transform transform => go?.tr;
	internal virtual bool On => true;
	public T GetComponent<T>() => go.GetComponent<T>();
	public T[] GetComponents<T>() => go.GetComponents<T>();

	internal void Activate()
	{
		if (destroyed || go is null || !go.activeInHierarchy) return;
		if (!awoken)
		{
			awoken = true;
			EngineHost.Call(this, "Awake");
		}
		if (On && !enabledCalled && !destroyed && go.activeInHierarchy)
		{
			enabledCalled = true;
			EngineHost.Call(this, "OnEnable");
		}
	}

	internal void Disable()
	{
		if (!enabledCalled) return;
		enabledCalled = false;
		EngineHost.Call(this, "OnDisable");
	}
}

public class Behaviour : Component
{
	bool en = true;
	internal override bool On => en;

	public bool enabled
	{
		get => en;
		set
		{
			if (en == value) return;
			en = value;
			if (go is null || EngineHost.building || !go.activeInHierarchy) return;
			if (value) Activate(); else Disable();
		}
	}
}

public class MonoBehaviour : Behaviour
{
	public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.Start(this, routine);
	public void Invoke(string methodName, float time) => EngineHost.After(time, this, methodName, () => CallByName(methodName));
	public void CancelInvoke(string methodName) => EngineHost.timed.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
	public static void print(object message) => Debug.Log(message);

	void CallByName(string methodName)
	{
		if (EngineHost.Method(GetType(), methodName, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
		else EngineHost.Call(this, methodName);
	}
}
