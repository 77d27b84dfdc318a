using System;
using UnityEngine;

/// <summary>
/// The host's part of a Unity player: registers the three scenes, starts at the splash (scene 0) and
/// plays the commands read from standard input (see Host) until it ends or the game quits.
/// Options: --mobile (a phone: touches), --prefs FILE (where the saved progress is kept), --seed N.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--mobile") Application.isMobilePlatform = true;
            else if (args[i] == "--prefs" && i + 1 < args.Length) Engine.PrefsPath = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[++i]));
        }
        Host.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { string shown = Host.Do(line); if (shown != null) Console.Write(shown); }
            catch (Exception e) { Console.WriteLine("? " + e.Message); }
        }
        return 0;
    }
}
