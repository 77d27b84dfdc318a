// Stand-in for Unity's renderers, animator, audio and particles (UnityEngine): nothing is drawn or heard;
// state is kept and readable, sounds are recorded in Engine.Played. Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; foreach (var p in source.floats) floats[p.Key] = p.Value; }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field: renderers given the same Material share it until cloned, unlike Unity,
        /// whose material getter gives each renderer its own copy.
        /// </summary>
        public Material material = new Material();
        public string sortingLayerName = "Default";
        internal override void OnCloned() { material = new Material(material); }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipX;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        internal bool looping;
        public struct MainModule
        {
            internal ParticleSystem system;
            public bool loop { get => system.looping; set => system.looping = value; }
        }
        public MainModule main => new MainModule { system = this };
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class AnimationClip : Object { }
    public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }
    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime, length;
        public bool IsName(string n) => name == n;
    }

    /// <summary>Keeps its parameters; plays the state the scene gives it (AddState, the first is the
    /// default) and calls its clip's animation events on the object's scripts at their times.</summary>
    public sealed class Animator : Behaviour
    {
        internal sealed class State { public string name; public float length; public bool loop; public (float time, string function)[] events; }
        List<State> states = new List<State>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        State current;
        float stateTime;
        public float speed = 1;

        public Animator AddState(string name, float length = 1, bool loop = true, params (float time, string function)[] events)
        {
            var s = new State { name = name, length = length, loop = loop, events = events };
            states.Add(s);
            if (current == null) current = s;
            return this;
        }
        internal override void OnCloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            current = current == null ? null : states.First(s => s.name == current.name);
            stateTime = 0;
        }

        public void Play(string state) { current = states.FirstOrDefault(s => s.name == state) ?? current; stateTime = 0; }
        /// <summary>
        /// A trigger stays set until ResetTrigger, unlike Unity, which clears it when a transition
        /// uses it.
        /// </summary>
        public void SetTrigger(string n) => parameters[n] = true;
        public void ResetTrigger(string n) => parameters[n] = false;
        public void SetBool(string n, bool v) => parameters[n] = v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;

        /// <summary>
        /// normalizedTime stays below 1 on a looping state because stateTime wraps; in Unity its
        /// whole part counts the loops.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { name = current?.name, length = current?.length ?? 0, normalizedTime = current == null ? 0 : stateTime / current.length };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) =>
            current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = current.name }, weight = 1 } };

        void Update()
        {
            if (current == null || current.length <= 0) return;
            float from = stateTime, to = stateTime + Time.deltaTime * speed;
            if (current.loop)
            {
                while (to >= current.length) { Fire(from, current.length); from = 0; to -= current.length; }
                Fire(from, to);
            }
            else if (from <= current.length) Fire(from, to >= current.length ? float.MaxValue : to);
            stateTime = to;
        }
        void Fire(float from, float to)
        {
            foreach (var e in current.events)
                if (e.time >= from && e.time < to) Engine.Send(gameObject, e.function, null);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length;
        /// <summary>The scene names the clip and gives its length; no file is read.</summary>
        public AudioClip(string name, float length = 1) { this.name = name; this.length = length; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake;
        bool playing, awakePlayed;
        float played;

        public bool isPlaying => playing && (loop || clip == null || played < clip.length);
        void OnEnable() { if (playOnAwake && !awakePlayed) { awakePlayed = true; Play(); } }
        void Update() { if (playing) played += Time.unscaledDeltaTime * Math.Abs(pitch); }
        internal override void OnCloned() { playing = awakePlayed = false; played = 0; }

        public void Play() { playing = true; played = 0; Record(clip, volume); }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1);
        public void PlayOneShot(AudioClip c, float volumeScale) => Record(c, volume * volumeScale);
        void Record(AudioClip c, float v) => Engine.Played.Add($"{name}: {c?.name ?? "(no clip)"} ({(mute ? "muted" : v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture))})");
    }
}
