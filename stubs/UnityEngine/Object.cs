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
	internal Object Copy() => (Object)MemberwiseClone();
	public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
	public static bool operator !=(Object a, Object b) => !(a == b);
	public static implicit operator bool(Object o) => Alive(o);
	public override bool Equals(object o) => o is Object x ? this == x : o == null && !Alive(this);
	public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
	public override string ToString() => name + " (" + GetType().FullName + ")";

	public static void Destroy(Object obj) => EngineHost.Destroy(obj);
	public static void Destroy(Object obj, float t) => EngineHost.After(t, null, null, () => EngineHost.Destroy(obj));
	public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).go).tr.root.go.keep = true;
	public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.AllObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.Prepend<Object>(g)).OfType<T>().ToArray();
	public static Object Instantiate(Object original) => EngineHost.Clone(original, null);
	public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Clone(original, null);
	public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineHost.Clone(original, parent);

	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
	{
		var o = (T)EngineHost.Clone(original, parent);
		((o as GameObject)?.tr ?? (o as Component).transform).position = position;
		return o;
	}
}

public class Component : Object
{
	internal GameObject go;
	internal bool awoken, enabledCalled, started;
	internal bool? loops;

	public GameObject gameObject => go;
	public Transform transform => go?.tr;
	public string tag { get => go.tag; set => go.tag = value; }
	internal virtual bool On => true;
	public T GetComponent<T>() => go.GetComponent<T>();
	public Component GetComponent(Type type) => go.GetComponent(type);
	public T[] GetComponents<T>() => go.GetComponents<T>();
	public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
	public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	public bool CompareTag(string tag) => go.tag == tag;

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
	public bool isActiveAndEnabled => en && !(go is null) && go.activeInHierarchy;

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
	public Coroutine StartCoroutine(string methodName) => StartCoroutine(EngineHost.Call(this, methodName) as IEnumerator);
	public void StopCoroutine(Coroutine routine) { if (!(routine is null)) routine.done = true; }
	public void StopCoroutine(IEnumerator routine) { foreach (var r in EngineHost.routines) if (ReferenceEquals(r.root, routine)) r.done = true; }
	public void StopAllCoroutines() => EngineHost.Kill(this);
	public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
	public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.After(time, this, methodName, () => CallByName(methodName), repeatRate);
	public void CancelInvoke() => EngineHost.timed.RemoveAll(t => ReferenceEquals(t.owner, this));
	public void CancelInvoke(string methodName) => EngineHost.timed.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
	public bool IsInvoking(string methodName) => EngineHost.timed.Any(t => ReferenceEquals(t.owner, this) && t.name == methodName);
	public static void print(object message) => Debug.Log(message);

	void CallByName(string methodName)
	{
		if (EngineHost.Method(GetType(), methodName, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
		else EngineHost.Call(this, methodName);
	}
}
