/*
 * Stand-in support for the Google Play Games plugin (game services): what the service keeps for a
 * player, in PlayGames/<player id>.json under Application.persistentDataPath: the player's name,
 * each achievement's progress (100 = unlocked) and the best score on each leaderboard.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
    internal sealed class PlayerRecordFile
    {
        public string Id;
        public string Name;
        public Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public Dictionary<string, long> Scores = new Dictionary<string, long>();

        private static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayGames"); }
        }

        public static PlayerRecordFile Read(string id, string name)
        {
            string path = Path.Combine(Folder, id + ".json");
            PlayerRecordFile record = File.Exists(path) ? JsonConvert.DeserializeObject<PlayerRecordFile>(File.ReadAllText(path)) : new PlayerRecordFile();
            record.Id = id;
            record.Name = name ?? record.Name;
            return record;
        }

        /// <summary>Every player who has a record on this machine.</summary>
        public static List<PlayerRecordFile> ReadAll()
        {
            return Directory.Exists(Folder)
                ? Directory.GetFiles(Folder, "*.json").Select(f => Read(Path.GetFileNameWithoutExtension(f), null)).ToList()
                : new List<PlayerRecordFile>();
        }

        public void Write()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, Id + ".json"), JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
