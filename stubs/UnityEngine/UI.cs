// Stand-in for UnityEngine.Events, UnityEngine.UI, UnityEngine.SceneManagement and UnityEngine.Video:
// written from the game's calls, not Unity's code. A click is the host's (Engine) or a test's call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
        internal override UnityEventBase Copy() { var e = (UnityEvent)MemberwiseClone(); e.listeners = listeners.ToList(); return e; }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (var l in listeners.ToList()) l(arg); }
        internal override UnityEventBase Copy() { var e = (UnityEvent<T0>)MemberwiseClone(); e.listeners = listeners.ToList(); return e; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public void SetIsOnWithoutNotify(bool value) => on = value;
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float current;
        public float value
        {
            get => current;
            // The stub has no wholeNumbers option, so values are clamped but never rounded, unlike
            // Unity's Slider when wholeNumbers is set.
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) => Engine.pendingScene = index;
        public static AsyncOperation LoadSceneAsync(int index) => Engine.loading = new AsyncOperation { scene = index };
    }

    /// <summary>Progress rises over some frames to 0.9; the scene then loads at the end of the frame
    /// once allowSceneActivation is true.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;
        internal bool Advance()
        {
            if (progress < 0.9f) { progress = Math.Min(0.9f, progress + 0.15f); return false; }
            return allowSceneActivation;
        }
        internal void Finish() { progress = 1; isDone = true; }
    }
}

namespace UnityEngine.Video
{
    /// <summary>Plays for the clip's length (given by the scene; no file is read), then raises loopPointReached.</summary>
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public string url;
        public double length = 5;
        public double time { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0; }
        void Update()
        {
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime;
            if (time < length) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
