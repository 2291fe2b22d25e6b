// Stand-in for the Unity engine's built-in components (Animator, ParticleSystem, AudioSource, Camera, Collider2D) and inspector attributes: they keep what they are told and draw nothing.
using System;

namespace UnityEngine;

public class Animator : Behaviour
{
	/// <summary>
	/// Does nothing here, while Unity sets the trigger on the animator.
	/// </summary>
	public void SetTrigger(string name) { }
	public void Rebind() { }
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
	/// <summary>
	/// No sound plays. A clip counts as playing until its length has passed in real time.
	/// </summary>
	public bool isPlaying => playing && (loop || EngineHost.realtime < end);
	public void Stop() => playing = false;

	public void Play()
	{
		playing = true;
		end = EngineHost.realtime + Math.Max(clip?.length ?? 0, EngineHost.FrameTime);
	}
}

public class Camera : Behaviour { }

public class Collider2D : Behaviour { }

public sealed class HideInInspector : Attribute { }
public sealed class SerializeField : Attribute { }
