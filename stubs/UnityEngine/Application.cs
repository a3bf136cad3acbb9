// Stand-in for Unity's UnityEngine.Application. identifier and platform are settable stand-in values;
// OpenURL is recorded in OpenedUrls and written to the log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static partial class Application
    {
        /// <summary>Stand-in record of every URL passed to OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static string identifier { get; set; } = "com.example.game";
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static string companyName { get; set; } = "Company";

        /// <summary>The game targets Android; the Android hosts are recording stand-ins.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This is a settable fixed value, not the device's real network state that Unity reports.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "standin-" + identifier); } }
        public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "standin-cache-" + identifier); } }

        public static void OpenURL(string url)
        {
            // Nothing is opened: the URL is only recorded and logged. Unity hands it to the system
            // to open.
            OpenedUrls.Add(url);
            Debug.Log("[Application.OpenURL] " + url);
        }

        public static void Quit()
        {
            EngineDriver.Quit();
        }

        internal static void ResetStandIn()
        {
            OpenedUrls.Clear();
        }
    }
}
