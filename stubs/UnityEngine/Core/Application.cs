// Engine stand-in (written for this project): Application, SystemInfo and Screen of a headless Android device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This is always Android and always reachable by local network, while Unity reports the
        /// actual platform and network state.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // Where the game keeps its files; the setting UNITY_PERSISTENT_DATA_PATH names the folder.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("[device] open URL " + url); }
        public static void Quit() { Console.WriteLine("[device] application quits"); PlayerLoop.Quit(); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                uint h = 2166136261;
                foreach (char ch in Environment.MachineName) h = (h ^ ch) * 16777619;
                return h.ToString("x8") + "00000000000000000000000000000000".Substring(8);
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed sizes, while Unity reports the actual display's pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }
}
