// Stand-in for the asset-store and Unity packages the scripts call: TextMesh Pro (TMPro), DOTween
// (DG.Tweening), Cinemachine's dolly cart and path, and Text Animator's typewriter (Febucci.UI).
// Written from the game's calls, not the packages' code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace DG.Tweening
{
    /// <summary>A value moved from its start to its end over the duration, in scaled time.</summary>
    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;

        internal static Tweener Start(object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }
        internal static void UpdateAll(float dt)
        {
            foreach (var t in running.ToList())
            {
                if (!running.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && !o) { running.Remove(t); continue; }
                t.elapsed += dt;
                // Progress k grows linearly with elapsed time, so every tween here moves at an
                // even rate, unlike DOTween, whose tweens use an OutQuad ease unless told
                // otherwise; a tween lasting 1 second is at k = 0.5 after 0.5 seconds here.
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(k);
                if (k >= 1) running.Remove(t);
            }
        }
        internal static int Kill(object target) => running.RemoveAll(t => t.target == target);
        internal static void Clear() => running.Clear();
    }
    public sealed class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration)
        {
            Vector3 from = t.position;
            return Tween.Start(t, duration, k => t.position = Vector3.Lerp(from, to, k));
        }
        public static Tweener DOMoveY(this Transform t, float to, float duration)
        {
            float from = t.position.y;
            return Tween.Start(t, duration, k => { var p = t.position; p.y = Mathf.Lerp(from, to, k); t.position = p; });
        }
        public static Tweener DORotate(this Transform t, Vector3 to, float duration)
        {
            Quaternion from = t.rotation, end = Quaternion.Euler(to);
            return Tween.Start(t, duration, k => t.rotation = Quaternion.Slerp(from, end, k));
        }
        public static Tweener DOFade(this AudioSource s, float to, float duration)
        {
            float from = s.volume;
            return Tween.Start(s, duration, k => s.volume = Mathf.Lerp(from, to, k));
        }
        public static Tweener DOFade(this UnityEngine.UI.Graphic g, float to, float duration)
        {
            float from = g.color.a;
            return Tween.Start(g, duration, k => { var c = g.color; c.a = Mathf.Lerp(from, to, k); g.color = c; });
        }
        public static Tweener DOFade(this SpriteRenderer r, float to, float duration)
        {
            float from = r.color.a;
            return Tween.Start(r, duration, k => { var c = r.color; c.a = Mathf.Lerp(from, to, k); r.color = c; });
        }
        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration)
        {
            Color from = r.color;
            return Tween.Start(r, duration, k => r.color = Color.Lerp(from, to, k));
        }
        /// <summary>
        /// The complete argument is ignored, so matching tweens stop where they stand, while
        /// DOTween's DOKill(true) first sets them to their end values before killing them.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => Tween.Kill(target);
    }
}

namespace Cinemachine
{
    public abstract class CinemachinePathBase : MonoBehaviour
    {
        public abstract float PathLength { get; }
        /// <summary>The world point and direction at a distance along the path.</summary>
        public abstract (Vector3 point, Vector3 tangent) EvaluateAtDistance(float distance);
    }

    /// <summary>Straight segments between waypoints given in the path's own space.</summary>
    public class CinemachinePath : CinemachinePathBase
    {
        [Serializable] public struct Waypoint { public Vector3 position; }
        public Waypoint[] m_Waypoints = new Waypoint[0];

        Vector3 Point(int i) => transform.TransformPoint(m_Waypoints[i].position);
        public override float PathLength
        {
            get { float l = 0; for (int i = 1; i < m_Waypoints.Length; i++) l += Vector3.Distance(Point(i - 1), Point(i)); return l; }
        }
        public override (Vector3, Vector3) EvaluateAtDistance(float distance)
        {
            if (m_Waypoints.Length == 0) return (transform.position, Vector3.forward);
            if (m_Waypoints.Length == 1) return (Point(0), Vector3.forward);
            for (int i = 1; i < m_Waypoints.Length; i++)
            {
                Vector3 a = Point(i - 1), b = Point(i); float l = Vector3.Distance(a, b);
                if (distance <= l || i == m_Waypoints.Length - 1)
                    return (l > 0 ? Vector3.Lerp(a, b, distance / l) : b, (b - a).normalized);
                distance -= l;
            }
            return (Point(m_Waypoints.Length - 1), Vector3.forward);
        }
    }

    /// <summary>Moves its transform along its path at m_Speed units a second, facing the way it goes.</summary>
    public class CinemachineDollyCart : MonoBehaviour
    {
        public CinemachinePathBase m_Path;
        public float m_Speed;
        public float m_Position;

        void Update()
        {
            if (m_Path == null) return;
            m_Position = Mathf.Clamp(m_Position + m_Speed * Time.deltaTime, 0, m_Path.PathLength);
            var (point, tangent) = m_Path.EvaluateAtDistance(m_Position);
            transform.position = point;
            if (tangent != Vector3.zero) transform.rotation = Quaternion.LookRotation(tangent, Vector3.back);
        }
    }
}

namespace Febucci.UI
{
    /// <summary>Types its TMP text one letter at a time (in unscaled time), then invokes onTextShowed.</summary>
    public class TypewriterByCharacter : MonoBehaviour
    {
        public UnityEvent onTextShowed = new UnityEvent();
        public float waitForNormalChars = 0.04f;
        string full;
        int shown;
        float timer;
        bool typing;

        TMPro.TMP_Text Label => GetComponent<TMPro.TMP_Text>();

        public void ShowText(string text) { full = text; Begin(); }
        public void StartShowingText(bool restart = false)
        {
            if (full == null) full = Label != null ? Label.text : "";
            if (restart || !typing) Begin();
        }
        void Begin()
        {
            shown = 0; timer = 0; typing = true;
            if (Label != null) Label.text = "";
        }
        void Update()
        {
            if (!typing) return;
            timer += Time.unscaledDeltaTime;
            // Every character, punctuation included, waits the same waitForNormalChars, whereas
            // Text Animator's typewriter can pause longer after punctuation marks; at 0.04 a
            // 25-letter line takes about 1 second here.
            while (timer >= waitForNormalChars && shown < full.Length) { timer -= waitForNormalChars; shown++; }
            if (Label != null) Label.text = full.Substring(0, shown);
            if (shown < full.Length) return;
            typing = false;
            onTextShowed.Invoke();
        }
    }
}
