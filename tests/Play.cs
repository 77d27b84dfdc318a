using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example as a new run of the player (fresh engine, saved progress in a file of the
/// test's own) and feeds it the example's commands.
/// </summary>
public static class Play
{
    public static string PrefsFile { get; private set; }

    /// <summary>A new run at the splash; keepPrefs keeps what an earlier run saved.</summary>
    public static void Start(bool mobile = false, bool keepPrefs = false)
    {
        Engine.Reset();
        if (!keepPrefs || PrefsFile == null) PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        Engine.PrefsPath = PrefsFile;
        Application.isMobilePlatform = mobile;
        UnityEngine.Random.InitState(0);
        Host.Start();
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Do(c);
    }

    public static GameObject Find(string name) => Host.Find(name);

    /// <summary>A new run that opens level n, the level carried as the menu carries it.</summary>
    public static void Level(int n, bool mobile = false, int seed = 1, bool mouse = false)
    {
        Start(mobile);
        UnityEngine.Random.InitState(seed);
        if (mouse) PlayerPrefs.SetInt("TouchControls", 1);
        new GameObject("LevelSelectionControl").AddComponent<LevelSelectionControl>().level = n;
        Engine.LoadScene(2);
    }

    public static string At(Vector3 p) => p.x.ToString("0.###", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.###", CultureInfo.InvariantCulture);
    public static string S(float seconds) => seconds.ToString("0.###", CultureInfo.InvariantCulture);
    public static T One<T>() where T : Object => Object.FindObjectOfType<T>();
    public static FoodController Fruit() => Object.FindObjectsOfType<FoodController>().LastOrDefault();
    public static CrabController Crab => One<CrabController>();
    public static bool Shown(string name) => Find(name) != null;
    public static string Text(string name) => Find(name).GetComponent<TMPro.TMP_Text>().text;

    /// <summary>Keyboard: swims level with the fruit, then left until it is in reach.</summary>
    public static void SwimTo(FoodController f)
    {
        float dy = f.transform.position.y - Crab.transform.position.y;
        if (Mathf.Abs(dy) > 0.05f) Do($"hold {(dy > 0 ? "UpArrow" : "DownArrow")} {S(Mathf.Abs(dy) / Crab.swimSpeed)}");
        float dx = Crab.transform.position.x - f.transform.position.x;
        Do($"hold LeftArrow {S((dx - 1) / (Crab.swimSpeed + 1))}");
    }

    /// <summary>Keyboard: swims to the fruit and picks it up.</summary>
    public static void PickFruit(FoodController f)
    {
        SwimTo(f);
        Do("key E");
        Assert.True(f.selected);
    }

    /// <summary>Clicks the middle of slice i of the held fruit.</summary>
    public static void Slice(FoodController f, int i)
    {
        float a = (360f / f.slices * (i + 0.5f) + 270) * Mathf.Deg2Rad;
        Do("click " + At(f.transform.position + new Vector3(Mathf.Cos(a), Mathf.Sin(a)) * 0.6f));
    }

    /// <summary>Drags from the held thing so that it flies onto the target in T seconds, and lets go.</summary>
    public static void Throw(Transform held, float power, Vector3 target, float T = 0.8f)
    {
        Vector3 p = held.position;
        var v = new Vector3((target.x - p.x) / T, (target.y - p.y) / T - 0.5f * Physics2D.gravity.y * T);
        Do($"drag {At(p)} {At(p - v / power)}");
    }
}
