using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game in-process the way a new start of the program would: the engine emptied, the game's
/// singletons dropped, the save folder chosen. Frames run without sleeping.
/// </summary>
public static class TestGame
{
    /// <summary>No test reaches past this machine: without a server of its own, the game's requests go to a closed loopback port.</summary>
    [ModuleInitializer]
    internal static void Init()
    {
        Engine.GameServerUrl = Engine.GameServerUrl ?? "http://127.0.0.1:1";
    }

    public static string NewDataPath()
    {
        string dir = Path.Combine(Path.GetTempPath(), "taphammers-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(dir, true);
        return dir;
    }

    public static void Restart(string dataPath)
    {
        Engine.Reset();
        Engine.PersistentDataPath = dataPath;
        SetStatic(typeof(DataManager), "_instance", null);
        DataManager.IsInit = false;
        RewardEntity.OnReward = delegate (RewardEntity et) { };
        SetStatic(typeof(Singleton<NetworkManager>), "_instance", null);
        SetStatic(typeof(Singleton<SoundManager>), "_instance", null);
        SetStatic(typeof(AdsManager), "_instance", null);
        SetStatic(typeof(OSManager), "_instance", null);
    }

    /// <summary>A new start of the program through the host's own builders, at the launch scene or a named one.</summary>
    public static Commands Start(string dataPath, string scene = null)
    {
        Restart(dataPath);
        HostApp.Setup(dataPath);
        HostApp.Start(scene);
        return HostApp.Commands;
    }

    public static void Frames(float seconds, float dt = 0.1f)
    {
        for (float t = 0; t < seconds; t += dt)
        {
            Engine.RunFrame(dt);
        }
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }
}
