// Stand-in for the Unity engine's built-in components (Animator, ParticleSystem, AudioSource, Camera, renderers, colliders) and inspector attributes: they keep what they are told and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
	readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
	public string lastTrigger { get; private set; }
	public string lastState { get; private set; }
	public void SetTrigger(string name) => lastTrigger = name;
	public void Rebind() => lastState = null;
	public void Play(string stateName, int layer = -1, float normalizedTime = 0) => lastState = stateName;
	public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
	public bool GetBool(string name) => parameters.GetValueOrDefault(name) != 0;
	public void SetFloat(string name, float value) => parameters[name] = value;
	public void SetInteger(string name, int value) => parameters[name] = value;
}

public class ParticleSystem : Component
{
	float mainDuration = 1;
	public bool isPlaying { get; private set; }
	public float duration => mainDuration;
	public MainModule main => new MainModule { system = this };
	public void Play() => isPlaying = true;
	public void Stop() => isPlaying = false;

	public struct MainModule
	{
		internal ParticleSystem system;
		public float duration { get => system.mainDuration; set => system.mainDuration = value; }
	}
}

public class AudioSource : Behaviour
{
	bool playing;
	double end;
	public AudioClip clip { get; set; }
	public bool mute { get; set; }
	public bool loop { get; set; }
	public float volume { get; set; } = 1;
	public bool isPlaying => playing && (loop || EngineHost.realtime < end);
	public void Play() => PlayOneShot(clip);
	public void Stop() => playing = false;

	public void PlayOneShot(AudioClip clip, float volumeScale = 1)
	{
		playing = true;
		end = EngineHost.realtime + Math.Max(clip?.length ?? 0, EngineHost.FrameTime);
	}
}

public class Camera : Behaviour
{
	public static Camera main => FindObjectOfType<Camera>();
}

public class Canvas : Behaviour
{
	public int sortingOrder { get; set; }
}

public class Renderer : Component
{
	public bool enabled { get; set; } = true;
	public int sortingOrder { get; set; }
}

public class SpriteRenderer : Renderer
{
	public Sprite sprite { get; set; }
	public Color color { get; set; } = Color.white;
}

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D
{
	public Vector2 size { get; set; } = Vector2.one;
}

public sealed class HideInInspector : Attribute { }
public sealed class SerializeField : Attribute { }
public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
