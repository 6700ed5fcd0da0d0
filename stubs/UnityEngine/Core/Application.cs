/* Stand-in for UnityEngine.Application: an Android player whose data folder is GAME_DATA_PATH (read on
 * every call) or a folder in the user's home and whose language is this machine's culture; OpenURL
 * logs the address; Quit asks the host to stop. */
using System;
using System.Globalization;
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

        /// <summary>
        /// The language of this machine's culture (CurrentUICulture); no culture (the C locale) is
        /// English, a language not named below Unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                SystemLanguage language;
                if (culture.Name.Length == 0)
                {
                    return SystemLanguage.English;
                }
                return Enum.TryParse(CultureInfo.GetCultureInfo(culture.TwoLetterISOLanguageName).EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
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
        English = 10,
        Arabic,
        Chinese,
        French,
        German,
        Hebrew,
        Italian,
        Japanese,
        Korean,
        Portuguese,
        Russian,
        Spanish,
        Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }
}
