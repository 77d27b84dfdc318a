using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's input as typed commands (wait, key, hold, click, rclick, drag, ui, show), run
/// through the engine stand-in's frames; the tests use the same commands.
/// </summary>
public static class Host
{
    /// <summary>Registers the scenes and loads the splash, as the player does at launch.</summary>
    public static void Start()
    {
        Engine.RegisterScene(0, SplashScene.Build);
        Engine.RegisterScene(1, MenuScene.Build);
        Engine.RegisterScene(2, LevelScene.Build);
        Engine.LoadScene(0);
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; returns what `show` prints, or null.</summary>
    public static string Do(string line)
    {
        var w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return null;
        switch (w[0])
        {
            case "wait": Engine.Run(F(w[1])); break;
            case "key": Hold(Key(w[1]), 0); break;
            case "hold": Hold(Key(w[1]), F(w[2])); break;
            case "click": Press(new Vector3(F(w[1]), F(w[2])), null, true); break;
            case "rclick": Press(new Vector3(F(w[1]), F(w[2])), null, false); break;
            case "drag": Press(new Vector3(F(w[1]), F(w[2])), new Vector3(F(w[3]), F(w[4])), true); break;
            case "ui": Ui(w[1], w.Length > 2 ? F(w[2]) : (float?)null); break;
            case "show": return Show();
            default: throw new ArgumentException("unknown command: " + w[0]);
        }
        return null;
    }

    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    static void Hold(KeyCode k, float seconds)
    {
        Engine.Keys.Add(k);
        Engine.Frame();
        if (seconds > Engine.FrameStep) Engine.Run(seconds - Engine.FrameStep);
        Engine.Keys.Remove(k);
        Engine.Frame();
    }

    static void Press(Vector3 at, Vector3? to, bool left)
    {
        Engine.PointAt(at);
        if (left) Engine.LeftButton = true; else Engine.RightButton = true;
        Engine.Frame();
        if (to is Vector3 end)
            for (int i = 1; i <= 12; i++) { Engine.PointAt(Vector3.Lerp(at, end, i / 12f)); Engine.Frame(); }
        Engine.LeftButton = Engine.RightButton = false;
        Engine.Frame();
    }

    /// <summary>Clicks the active button or toggle named so, or sets the slider to the value.</summary>
    static void Ui(string name, float? value)
    {
        var go = Find(name, g => g.GetComponent<Selectable>() != null)
            ?? throw new ArgumentException("no active button, toggle or slider named " + name);
        var s = go.GetComponent<Selectable>();
        if (!s.interactable) throw new ArgumentException(name + " is not interactable");
        if (s is Button b) b.onClick.Invoke();
        else if (s is Toggle t) t.isOn = !t.isOn;
        else if (s is Slider sl) sl.value = value ?? throw new ArgumentException("ui " + name + " needs a value");
        Engine.Frame();
    }

    /// <summary>The newest active object of that name (that fits the condition, if one is given).</summary>
    public static GameObject Find(string name, Func<GameObject, bool> fits = null) =>
        UnityEngine.Object.FindObjectsOfType<GameObject>().LastOrDefault(g => g.name == name && (fits == null || fits(g)));

    /// <summary>What the screen shows: active objects and their state, then what is playing.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            var p = go.transform.position;
            sb.Append(FormattableString.Invariant($"{Path(go.transform)} ({p.x:0.##}, {p.y:0.##})"));
            if (go.GetComponent<TMP_Text>() is TMP_Text t && t.text != "") sb.Append(" \"" + t.text + "\"");
            if (go.GetComponent<Toggle>() is Toggle tg) sb.Append(tg.isOn ? " [on]" : " [off]");
            if (go.GetComponent<Slider>() is Slider sl) sb.Append(FormattableString.Invariant($" [{sl.value:0.##}]"));
            if (go.GetComponent<Button>() is Button bt && !bt.interactable) sb.Append(" [locked]");
            if (go.GetComponent<Image>() is Image im && im.fillAmount < 1) sb.Append(FormattableString.Invariant($" [fill {im.fillAmount:0.##}]"));
            sb.AppendLine();
        }
        foreach (var a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            sb.AppendLine(FormattableString.Invariant($"playing {a.name}: {a.clip?.name} ({(a.mute ? "muted" : a.volume.ToString("0.##", CultureInfo.InvariantCulture))})"));
        return sb.ToString();
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
