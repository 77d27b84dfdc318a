using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders share: objects, UI controls wired to their handlers, sounds.
/// Art is never drawn: a renderer is a blank placeholder.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name, parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true) where T : Component =>
        Obj(name, parent, x, y, active).AddComponent<T>();

    public static Camera MainCamera()
    {
        var cam = Add<Camera>("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    /// <summary>A button named after the handler it calls.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick, bool active = true)
    {
        var b = Add<Button>(name, parent, 0, 0, active);
        b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, UnityAction<bool> onChange = null, bool isOn = false)
    {
        var t = Add<Toggle>(name, parent);
        t.SetIsOnWithoutNotify(isOn);
        if (onChange != null) t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var l = Add<TextMeshProUGUI>(name, parent);
        l.text = text;
        return l;
    }

    public static TextMeshPro WorldLabel(string name, Transform parent, float x = 0, float y = 0)
    {
        var l = Add<TextMeshPro>(name, parent, x, y);
        return l;
    }

    public static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0, bool active = true) =>
        Add<SpriteRenderer>(name, parent, x, y, active);

    public static AudioSource Audio(GameObject go, string clip, float length = 1, bool loop = false, bool playOnAwake = false)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = new AudioClip(clip, length);
        a.loop = loop;
        a.playOnAwake = playOnAwake;
        return a;
    }

    public static T Prefab<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        Engine.Prefab(go);
        return go.AddComponent<T>();
    }

    /// <summary>A sound effect: its volume follows the effects option.</summary>
    public static AudioSource Fx(GameObject go, string clip)
    {
        var a = Audio(go, clip);
        go.AddComponent<FX>();
        return a;
    }

    /// <summary>The effect objects the scripts find: FoodSound, BirdSound and RightSound.</summary>
    public static void Sounds()
    {
        var food = Add<FoodSound>("FoodSound");
        Fx(food.gameObject, "FoodCut");
        food.foodCut = new AudioClip("FoodCut");
        food.foodThrow = new AudioClip("FoodThrow");
        var bird = Add<BirdSound>("BirdSound");
        Fx(bird.gameObject, "BirdSingle");
        bird.birdSingleAudio = new AudioClip("BirdSingle");
        bird.birdDoubleAudio = new AudioClip("BirdDouble");
        bird.birdFull1 = new AudioClip("BirdFull1");
        bird.birdFull2 = new AudioClip("BirdFull2");
        Fx(Add<RightSound>("RightSound").gameObject, "Right");
    }

    /// <summary>Two toggles of which one is on, as in a toggle group: switching one on switches the other off.</summary>
    public static void OneOf(Toggle a, Toggle b)
    {
        a.onValueChanged.AddListener(on => { if (on) b.isOn = false; });
        b.onValueChanged.AddListener(on => { if (on) a.isOn = false; });
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would set it.</summary>
    public static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
}
