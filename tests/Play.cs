using System;
using System.IO;
using UnityEngine;
using Xunit;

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
        Host.Start();
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Do(c);
    }

    public static GameObject Find(string name) => Host.Find(name);
}
