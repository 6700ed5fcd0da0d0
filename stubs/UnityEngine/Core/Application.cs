/* Stand-in for UnityEngine.Application: an Android player whose data folder is GAME_DATA_PATH (read on
 * every call) or a folder in the user's home; OpenURL logs the address; Quit asks the host to stop. */
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(persistentDataPath, "cache")).FullName; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory; }
        }

        /// <summary>The address of a web player's page; there is none here.</summary>
        public static string absoluteURL
        {
            get { return string.Empty; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string productName
        {
            get { return "Football"; }
        }

        public static string identifier
        {
            get { return "com.example.football"; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        /// <summary>The game's server is a folder on this machine, reached as over a local network.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public enum SystemLanguage
    {
        English = 10
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
