/*
 * The cloud save as PlayfabHelper writes and reads it through the PlayFab stand-in: the save split
 * into Data0..DataN under the install id, read back whole, stale keys dropped, an oversized save
 * refused, and an unreadable one erased.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ElmeNex.Serializers.Playfab.Utils;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
    /// <summary>
    /// Each test builds its own signed-in helper on a fresh data folder, then checks what PlayFab
    /// holds by reading the user data straight through PlayFabClientAPI rather than through the
    /// helper.
    /// </summary>
    public class CloudSaveTests
    {
        /// <summary>
        /// The login answers asynchronously, so the helper is returned only once OnLoginEvent has
        /// fired within two seconds of host time; otherwise the assertion fails the test here,
        /// before any upload.
        /// </summary>
        private static PlayfabHelper SignedIn()
        {
            Host.Reset();
            string path = Path.Combine(Path.GetTempPath(), "svc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
            Environment.SetEnvironmentVariable("PLAYFAB_DATA_PATH", null);

            PlayfabHelper helper = new PlayfabHelper();
            bool logged = false;
            helper.OnLoginEvent.AddListener(id => logged = true);
            helper.LoginWithCustomID("player-1");
            Assert.True(Host.RunUntil(() => logged, 2));
            return helper;
        }

        /// <summary>
        /// Returns whether the completion callback ran within one second; a refused upload never
        /// calls it, so the result is false, as SaveNeedingMoreChunksThanAllowedIsNotUploaded
        /// relies on.
        /// </summary>
        private static bool Upload(PlayfabHelper helper, string save, int chunkSize, int maxValues)
        {
            bool done = false;
            // The install id is always "install-1", which is why Data0 is expected to start with
            // "install-1&1&".
            helper.SetUserData(new MemoryStream(Encoding.UTF8.GetBytes(save)), "install-1", chunkSize, maxValues, () => done = true);
            return Host.RunUntil(() => done, 1);
        }

        private static PlayfabPlayerData Download(PlayfabHelper helper)
        {
            PlayfabPlayerData data = null;
            helper.GetUserData(d => data = d);
            Assert.True(Host.RunUntil(() => data != null, 1));
            // The extra tenth of a second lets work that follows the callback finish, such as the
            // erase that UnreadableRemoteSaveIsErased checks right after with Remote().
            Host.Run(0.1f);
            return data;
        }

        private static Dictionary<string, string> Remote()
        {
            Dictionary<string, string> keys = null;
            // Each UserDataRecord is flattened to its Value; the error callback does nothing, so a
            // failed read shows as the timeout below.
            PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => keys = r.Data.ToDictionary(e => e.Key, e => e.Value.Value), e => { });
            Assert.True(Host.RunUntil(() => keys != null, 1));
            return keys;
        }

        private static string RandomSave(int length)
        {
            // The seed is the length, so equal lengths give the same string; Next's upper bound is
            // exclusive, so characters run from '!' up to '}', one UTF-8 byte each.
            System.Random random = new System.Random(length);
            return new string(Enumerable.Range(0, length).Select(i => (char)random.Next('!', '~')).ToArray());
        }

        [Fact]
        public void SaveIsSplitIntoChunksReadBackWholeAndStaleChunksDropped()
        {
            PlayfabHelper helper = SignedIn();
            string big = RandomSave(400);
            Assert.True(Upload(helper, big, 100, 10));

            Dictionary<string, string> keys = Remote();
            // 400 characters cannot fit in three values of at most 100, so at least four chunks
            // must exist.
            Assert.True(keys.Count > 3);
            // Ordering by length before text puts Data10 after Data9, so this demands exactly
            // Data0 to Data(n-1) with no gap.
            Assert.Equal(Enumerable.Range(0, keys.Count).Select(i => "Data" + i), keys.Keys.OrderBy(k => k.Length).ThenBy(k => k));
            Assert.All(keys.Values, value => Assert.InRange(value.Length, 1, 100));
            Assert.StartsWith("install-1&1&", keys["Data0"]);

            PlayfabPlayerData read = Download(helper);
            Assert.Equal(big, read.Data);
            Assert.Equal("install-1", read.InstallId);

            // A two-character save fits in Data0, so any Data1 and later left from the
            // 400-character upload must have been removed.
            Assert.True(Upload(helper, "{}", 100, 10));
            Assert.Equal(new[] { "Data0" }, Remote().Keys);
            Assert.Equal("{}", Download(helper).Data);
        }

        [Fact]
        public void SaveNeedingMoreChunksThanAllowedIsNotUploaded()
        {
            PlayfabHelper helper = SignedIn();
            Assert.True(Upload(helper, "{}", 100, 10));

            // With at most three values the 400-character save cannot fit, so the callback never
            // runs and the earlier "{}" stays the remote save.
            Assert.False(Upload(helper, RandomSave(400), 100, 3));
            Assert.Equal("{}", Download(helper).Data);
        }

        [Fact]
        public void UnreadableRemoteSaveIsErased()
        {
            PlayfabHelper helper = SignedIn();
            bool written = false;
            // Data0 is written directly, bypassing the helper, with another install id and a
            // payload that cannot be Base64 (it holds spaces and '!').
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "Data0", "install-9&1&not base64!" } } }, r => written = true, e => { });
            Assert.True(Host.RunUntil(() => written, 1));

            PlayfabPlayerData read = Download(helper);
            Assert.Null(read.Data);
            Assert.Empty(Remote());
        }
    }
}
