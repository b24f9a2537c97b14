// Stand-in for Unity's Application: real folders beside the program, the scene loads handed to the loop, Quit as a flag.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static string streamingAssetsPath { get { return Device.StreamingAssetsPath; } }
        public static string persistentDataPath { get { return Device.PersistentDataPath; } }
        public static string temporaryCachePath { get { return Path.Combine(Device.PersistentDataPath, "Cache"); } }
        public static RuntimePlatform platform { get { return Device.Platform; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Stays false even when Device.Platform is set to Android or IPhonePlayer, for which Unity
        /// reports true.
        /// </summary>
        public static bool isMobilePlatform { get { return false; } }
        public static NetworkReachability internetReachability { get { return Device.Reachability; } }
        public static SystemLanguage systemLanguage { get { return Device.Language; } }
        /// <summary>
        /// Starts at 30, where Unity starts at -1 for the platform's default rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        public static string loadedLevelName { get { return Loop.LoadedScene; } }

        public static AsyncOperation LoadLevelAsync(string name) { return Loop.LoadSceneAsync(name); }

        public static void Quit() { Loop.QuitRequested = true; }

        /// <summary>
        /// Only records the address, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Device.OpenedUrls.Add(url); }
    }
}

namespace UnityEngine.StandIn
{
    // The device the stand-in player pretends to be; the host or a test may change it before the game starts.
    public static class Device
    {
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("OUTSET_PERSISTENT_DATA")
            ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage Language = SystemLanguage.English;
        public static readonly List<string> OpenedUrls = new List<string>();
    }
}
