// Stand-in for Unity's Application, Time, Screen and Debug: plain, only what the game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        tvOS = 31
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string persistentDataPath
        {
            get { return Engine.PersistentDataPath; }
        }

        public static string identifier
        {
            get { return Engine.Identifier; }
        }

        public static string version
        {
            get { return Engine.Version; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 640;

        public static int height { get; set; } = 1136;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.Out.WriteLine(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + exception);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // As in Unity the switch happens at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            Engine.QueueScene(sceneName);
        }
    }
}
