using System;
using System.IO;
using System.Linq;
using Localization;
using UnityEngine;
using Xunit;

// The engine and the game's singletons are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does (its scene builders), in a new persistent-data folder each time,
/// and drives it as the host would: frames, scene-wired buttons and animation events.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Found from the test binaries' folder, so the tests read the project's own assets.
    /// </summary>
    public static string SrcDir
    {
        get { return Scenes.FindSrcDir(AppContext.BaseDirectory); }
    }

    /// <summary>Boots to the main menu; settings as NAME=value (e.g. UNITY_PLATFORM=Android).</summary>
    public static void Boot(params string[] settings)
    {
        EngineLoop.Reset();
        Scenes.InspectorValues.Clear();
        // Cleared so a setting from an earlier test is not inherited.
        foreach (string name in new[] { "UNITY_PLATFORM", "UNITY_EDITOR", "ADS_NO_FILL", "GPG_PLAYER", "PING_HOST" })
            Settings.Set(name, null);
        // A new folder each time, so no save or database copy from another test is found.
        string data = Path.Combine(Path.GetTempPath(), "dl-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(data);
        Settings.Set("UNITY_PERSISTENT_DATA_PATH", data);
        // as in a new process, SaveService looks its folder up again (it keeps the first one it finds)
        typeof(SaveService).GetField("_persistentDataPaths", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        // Default seed. A setting passed in can override it, because the seed is read after the
        // loop.
        Settings.Set("UNITY_RANDOM_SEED", "7");
        foreach (string setting in settings)
        {
            int eq = setting.IndexOf('=');
            // Splits at the first '=', so a value may itself contain '='.
            Settings.Set(setting.Substring(0, eq), setting.Substring(eq + 1));
        }
        // the same seed for every test, whatever ran before it
        UnityEngine.Random.InitState(int.Parse(Settings.Get("UNITY_RANDOM_SEED", "7")));
        // The labels the tests compare come from TextManager in English.
        LocalizationService.Instance.Localization = "English";
        Scenes.Boot(SrcDir);
        EngineLoop.Frames(2);
    }

    /// <summary>Boots and starts a new game from the main menu, up to the start of the first day.</summary>
    public static Game NewGame(params string[] settings)
    {
        Boot(settings);
        Call<MainMenuManager>("StartGame", false);
        EngineLoop.Frames(5);
        return GameManager.Instance.Game;
    }

    /// <summary>The live component of that type (none is created).</summary>
    public static T Live<T>() where T : Component
    {
        // Null when no component of that type is live.
        return Scenes.Live<T>().FirstOrDefault();
    }

    /// <summary>Calls a method (private too) of the live component, as a scene button or an animation event does.</summary>
    public static object Call<T>(string method, params object[] args) where T : Component
    {
        T target = UnityEngine.Object.FindObjectOfType<T>();
        // Matched by name and argument count only; with several such overloads, the first found is
        // called. First throws if none matches.
        return typeof(T).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length)
            .Invoke(target, args);
    }
}
