// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio, UnityEngine.Events): cameras,
// canvases, renderers, art, animation, particles and audio. They keep their state (what plays,
// which trigger, which snapshot) and draw and sound nothing; art is blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        /// <summary>Stand-in only: the snapshot this mixer last moved to.</summary>
        public AudioMixerSnapshot current;
    }

    public sealed class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer;
        /// <summary>
        /// Switches the mixer's current snapshot at once and ignores timeToReach, where Unity
        /// blends toward it over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.current = this; }
    }
}

namespace UnityEngine
{
    public class Texture : Object { }
    public sealed class Texture2D : Texture { public Texture2D(int width, int height) { } }
    public sealed class Sprite : Object { }
    public sealed class Font : Object { }
    public sealed class AudioClip : Object { }
    public sealed class Material : Object { public Texture mainTexture; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;

        /// <summary>The first live, enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                    if (go.IsLive && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            Vector3 p = transform.position;
            // Treats the camera as orthographic and unrotated with a fixed aspect unless set;
            // viewport (0.5, 0.5) gives the camera's own x and y, and viewport z is added to its
            // z.
            return new Vector3(p.x + (viewport.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (viewport.y - 0.5f) * 2 * orthographicSize, p.z + viewport.z);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();

        /// <summary>
        /// Uses string.GetHashCode, so these ids differ from the ones Unity's StringToHash gives.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => _parameters[id] = true;
        public void SetBool(string name, bool value) => _parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(StringToHash(name), out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => _parameters[StringToHash(name)] = value;
    }

    public sealed class Animation : Behaviour
    {
        /// <summary>Stand-in only: how many times it was played.</summary>
        public int playCount;
        public bool Play() { playCount++; return true; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, as it does for AudioSource below; nothing ends on its
        /// own, unlike Unity's particle systems and clips.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        /// <summary>Stand-in only: the clips played with PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
    }
}
