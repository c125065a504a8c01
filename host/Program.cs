// The start: plays the Unity player's part. Usage:
//   dotnet run --project host [-- [--scene NAME] [--fast] [--data DIR] [commands-file]]
// Sets the Engine settings (data path: --data, else env GAME_DATA_PATH, else the Engine default), registers the
// scene and prefab builders, loads the first scene (LaunchScene, or --scene NAME), then runs the commands of
// Commands.cs read from the file or standard input, one per line; end of input = quit (the app leaves through the background).
using System;
using System.IO;
using UnityEngine;

public static class HostApp
{
    public const string FirstScene = "LaunchScene";

    public static Commands Commands;

    // Resets the Engine, sets the data path (null: keep the default), registers every builder. Tests call this.
    public static void Setup(string dataPath, bool fast = true)
    {
        Engine.Reset();
        if (!string.IsNullOrEmpty(dataPath))
        {
            Directory.CreateDirectory(dataPath);
            Engine.PersistentDataPath = dataPath;
        }
        Scenes.Register();
        Prefabs.Register();
        Commands = new Commands(fast);
    }

    // Loads the first scene and runs one frame so that it is built and started (each behaviour gets
    // OnApplicationPause(false) from the Engine right after its Awake, as in Unity).
    public static void Start(string scene = null)
    {
        Engine.LoadScene(scene ?? FirstScene);
        Commands.Frames(1);
    }

    public static int Main(string[] args)
    {
        string scene = null, data = null, file = null;
        bool fast = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--scene": scene = args[++i]; break;
                case "--fast": fast = true; break;
                case "--data": data = args[++i]; break;
                default: file = args[i]; break;
            }
        }
        Setup(data, fast);
        Start(scene);
        TextReader input = file != null ? new StreamReader(file) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            Commands.Run(line);
            if (Commands.Quit)
            {
                break;
            }
        }
        if (!Commands.Quit)
        {
            Commands.Leave();
        }
        return 0;
    }
}
