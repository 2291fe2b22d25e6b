// Stand-in for the Unity engine: GameObject, Transform and RectTransform (hierarchy, active state, components).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
	internal List<Component> comps = new List<Component>();
	internal Transform tr;
	internal bool self = true, keep;

	/// <summary>
	/// Any string is accepted, unlike Unity, which throws when the tag is not defined.
	/// </summary>
	public string tag { get; set; } = "Untagged";

	public GameObject(string name)
	{
		this.name = name;
		// Every object gets a RectTransform, where Unity gives a plain Transform to objects
		// outside the UI.
		comps.Add(tr = new RectTransform { go = this });
		EngineHost.objects.Add(this);
	}

	public GameObject gameObject => this;
	public Transform transform => tr;
	public bool activeSelf => self;
	public bool activeInHierarchy => self && (tr.parentT is null || tr.parentT.go.activeInHierarchy);

	public void SetActive(bool value)
	{
		if (self == value) return;
		bool was = activeInHierarchy;
		self = value;
		EngineHost.ActiveChanged(this, was);
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

	public Component AddComponent(Type componentType)
	{
		var c = (Component)Activator.CreateInstance(componentType, true);
		c.go = this;
		comps.Add(c);
		if (!EngineHost.building && activeInHierarchy) c.Activate();
		return c;
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
	public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
	public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

	public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.AllObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}

public class Transform : Component
{
	internal Transform parentT;
	internal List<Transform> children = new List<Transform>();

	public Vector3 localPosition { get; set; }
	public Vector3 localScale { get; set; } = Vector3.one;
	public Vector3 localEulerAngles { get; set; }

	public Vector3 position
	{
		// Only parent positions are added. Parent rotation and scale are ignored, unlike Unity.
		get => parentT is null ? localPosition : parentT.position + localPosition;
		set => localPosition = parentT is null ? value : value - parentT.position;
	}

	public Transform parent { get => parentT; set => SetParent(value); }
	public Transform root => parentT is null ? this : parentT.root;
	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	public Transform FindChild(string n) => Find(n);
	public void SetAsFirstSibling() => SetSiblingIndex(0);
	public void SetParent(Transform parent) => SetParent(parent, true);

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		if (ReferenceEquals(parent, parentT)) return;
		var pos = position;
		bool was = go.activeInHierarchy;
		parentT?.children.Remove(this);
		parentT = parent;
		parent?.children.Add(this);
		if (worldPositionStays) position = pos;
		EngineHost.ActiveChanged(go, was);
	}

	public Transform Find(string n)
	{
		var t = this;
		foreach (var part in n.Split('/'))
			if ((t = t.children.FirstOrDefault(c => c.name == part)) is null) return null;
		return t;
	}

	public void SetSiblingIndex(int index)
	{
		var l = parentT?.children;
		if (l == null) return;
		l.Remove(this);
		l.Insert(Math.Min(index, l.Count), this);
	}
}

public class RectTransform : Transform
{
	public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
}
