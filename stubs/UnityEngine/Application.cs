// Stand-in for UnityEngine.Application: paths, platform and flags come from Settings.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>Raised at the frame after Quit(): the host ends its loop on it.</summary>
        public static event Action quitting;

        public static bool isEditor { get { return Settings.Get("UNITY_EDITOR", "0") == "1"; } }
        /// <summary>
        /// This is always true here; Unity reports false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// These are fixed values, whereas Unity reads the version and identifier from the player
        /// settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.dealerslife"; } }

        public static RuntimePlatform platform
        {
            get { return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Settings.Get("UNITY_PLATFORM", "WindowsPlayer")); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Settings.Get("UNITY_PERSISTENT_DATA_PATH",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "DealersLife"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets"); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            // This only prints the URL; Unity hands it to the system to open.
            Console.WriteLine("[OpenURL] " + url);
        }

        /// <summary>Ignored in the editor, as in Unity; otherwise the application quits at the next frame.</summary>
        public static void Quit()
        {
            Console.WriteLine("[Application] Quit" + (isEditor ? " (ignored in the editor)" : string.Empty));
            if (!isEditor)
                EngineLoop.NextFrame(() => { if (quitting != null) quitting(); });
        }

        internal static bool HasLogListeners { get { return logMessageReceived != null; } }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }
    }
}
