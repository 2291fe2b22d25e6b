// Stand-in for the Unity engine's built-in components (Animator, ParticleSystem, AudioSource, Camera, renderers, colliders) and inspector attributes: they keep what they are told and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public string lastTrigger { get; private set; }
        public string lastState { get; private set; }
        public float speed { get; set; } = 1;
        public void SetTrigger(string name) => lastTrigger = name;
        public void ResetTrigger(string name) { if (lastTrigger == name) lastTrigger = null; }
        public void Rebind() => lastState = null;
        public void Play(string stateName) => lastState = stateName;
        public void Play(string stateName, int layer, float normalizedTime = 0) => lastState = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => (int)GetFloat(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? v : 0;
    }

    public class ParticleSystem : Component
    {
        float mainDuration = 1;
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public float duration => mainDuration;
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() { }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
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
        public float pitch { get; set; } = 1;
        public bool playOnAwake { get; set; }
        public bool isPlaying => playing && (loop || EngineHost.realtime < end);
        public void Play() => Started(clip);
        public void PlayOneShot(AudioClip clip) => Started(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Started(clip);
        public void Stop() => playing = false;
        public void Pause() => playing = false;

        void Started(AudioClip c)
        {
            playing = true;
            end = EngineHost.realtime + Math.Max(c?.length ?? 0, EngineHost.FrameTime);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5;
        public Color backgroundColor { get; set; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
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
        public bool flipX { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public Vector2 offset { get; set; }
    }

    public sealed class HideInInspector : Attribute { }
    public sealed class SerializeField : Attribute { }
    public sealed class TextAreaAttribute : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height = 8) { }
    }
}
