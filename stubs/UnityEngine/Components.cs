// Stand-in for the Unity components that the game's scripts use: sound, animation, particles,
// renderers, camera and canvas. They keep the state the scripts set; no sound or picture is made.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public void Play() { }
        public void Pause() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AnimationState
    {
        public float time;
        public bool playing;
    }

    public class Animation : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                // Any name gives a state here, made on first use; Unity's Animation gives null for
                // a name with no clip.
                if (!states.TryGetValue(name, out AnimationState state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public void Play(string name) => this[name].playing = true;
        public void Stop(string name) => this[name].playing = false;
    }

    public enum ParticleSystemStopBehavior { StopEmitting }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => isPlaying = false;
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material own;
        /// <summary>This renderer's own material.</summary>
        public Material material => own ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour { }
}
