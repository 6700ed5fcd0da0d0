/*
 * The game save through GameApp: new game, save, load and their fallbacks on the binary file back
 * end; the JSON and Dual back ends; and the version rule of saved containers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.App;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;
using Xunit;

namespace Tests.Framework
{
    public class SaveGameTests
    {
        [Fact]
        public void NewGameSavesAndLoadsBackWithBackupFallback()
        {
            string path = AppWorld.Begin();
            // The save back end is picked by the name "BinaryStream".
            GameApp app = AppWorld.StartApp("BinaryStream");

            bool started = false;
            // The flag is checked right after RequestNewGame, so the event must be raised
            // synchronously inside that call.
            app.OnGameNewEvent.AddListener(() => started = true);
            app.RequestNewGame();
            Assert.True(started);

            TestSlot slot = ((TestUser)app.UserMgr.GetCurrentUser).GetCurrentSlot<TestSlot>();
            // A new slot takes its values from the defaults in the Data attributes of TestSlot.
            Assert.Equal(500, slot.Money);
            Assert.Equal(TestKind.Striker, slot.Kind);

            // Every kind of member is changed, so the round trip covers crypted ints, strings,
            // enums, dates, lists, dictionaries and a child container.
            slot.Money = 1234;
            slot.Name = "Ann";
            slot.Kind = TestKind.Keeper;
            slot.When = new DateTime(2020, 5, 17, 10, 0, 0, DateTimeKind.Utc);
            slot.Scores.AddRange(new[] { 3, 1, 2 });
            slot.Teams["BRA"] = 7;
            slot.Best.Level = 9;
            // The first save creates Game.dat, and the second save leaves Game.dat.bak beside it.
            Assert.True(AppWorld.Save(app, null));
            Assert.True(File.Exists(Path.Combine(path, "Game.dat")));
            Assert.True(AppWorld.Save(app, null));
            Assert.True(File.Exists(Path.Combine(path, "Game.dat.bak")));

            // With the main file gone and Money changed in memory, Load must read the backup and
            // build a new slot object. The asserts below show that 1234 comes back and not 1.
            File.Delete(Path.Combine(path, "Game.dat"));
            slot.Money = 1;
            Assert.True(AppWorld.Load(app, null));

            TestSlot loaded = ((TestUser)app.UserMgr.GetCurrentUser).GetCurrentSlot<TestSlot>();
            Assert.NotSame(slot, loaded);
            Assert.Equal(1234, loaded.Money);
            Assert.Equal("Ann", loaded.Name);
            Assert.Equal(TestKind.Keeper, loaded.Kind);
            // The UTC time must come back equal to the one saved.
            Assert.Equal(slot.When, loaded.When);
            Assert.Equal(new[] { 3, 1, 2 }, loaded.Scores);
            Assert.Equal(7, loaded.Teams["BRA"]);
            Assert.Equal(9, loaded.Best.Level);
            Assert.True(app.AppConfig.ShouldHasSave);

            File.Delete(Path.Combine(path, "Game.dat.bak"));
            // With neither the main file nor the backup present, Load reports failure.
            Assert.False(AppWorld.Load(app, null));
        }

        [Fact]
        public void ConfigIsKeptOnTheDeviceAcrossStarts()
        {
            AppWorld.Begin();
            GameApp app = AppWorld.StartApp("BinaryStream");
            app.RequestNewGame();
            string installId = app.AppConfig.InstallID;
            Assert.False(string.IsNullOrEmpty(installId));
            Assert.True(AppWorld.Save(app, null));

            // Host.Reset drops the running app. The new app must read InstallID and ShouldHasSave
            // back from what the first app saved.
            UnityEngine.Host.Reset();
            GameApp restarted = AppWorld.StartApp("BinaryStream");
            Assert.Equal(installId, restarted.AppConfig.InstallID);
            Assert.True(restarted.AppConfig.ShouldHasSave);
        }

        [Fact]
        public void StoredVersionNewerThanTheClassIsRefused()
        {
            AppWorld.Begin();
            AppWorld.StartApp("BinaryStream");
            // The writer and the reader share this stream through the "stream" parameter.
            MemoryStream stream = new MemoryStream();
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "stream", stream } };

            DataSerializerWriter writer = DataSerializerFactory.CreateWriter("BinaryStream", parameters, null);
            // FutureTestItem writes under the same TITEM token but at a higher version than
            // TestItem declares.
            Assert.True(DataContainerFactory.Serialize(writer, "Item", "Best", new FutureTestItem()));

            // The stream is rewound so the reader starts at the written record.
            stream.Position = 0;
            DataSerializerReader reader = DataSerializerFactory.CreateReader("BinaryStream", parameters, null);
            DataContainer item = new TestItem();
            // Reading a stored version newer than the class throws FutureDataException instead of
            // loading partly.
            Assert.Throws<FutureDataException>(() => DataContainerFactory.Deserialize(reader, "Item", "Best", ref item));
        }

        [Fact]
        public void JsonAndDualBackEndsWriteTheSidesAskedAndLoadTheResolversChoice()
        {
            string path = AppWorld.Begin();
            // The Dual back end is given PickBResolver by its assembly-qualified name; that
            // resolver chooses side B when B's UseSerializer is set.
            GameApp app = AppWorld.StartApp("Dual", typeof(PickBResolver).AssemblyQualifiedName);
            app.RequestNewGame();
            TestUser user = (TestUser)app.UserMgr.GetCurrentUser;
            string binary = Path.Combine(path, "Game.dat");
            string json = Path.Combine(path, "Game.json");

            user.Nick = "local";
            // Sides(true, false) writes only the binary side, so no JSON file exists yet; side A
            // is therefore Game.dat and side B is Game.json.
            Assert.True(AppWorld.Save(app, AppWorld.Sides(true, false)));
            Assert.True(File.Exists(binary));
            Assert.False(File.Exists(json));

            user.Nick = "remote";
            Assert.True(AppWorld.Save(app, AppWorld.Sides(false, true)));
            // The JSON still holds a newline after trimming, so it is pretty-printed by default.
            // Setting PrettyPrint to false below gives a single line.
            Assert.Contains("\n", File.ReadAllText(json).Trim());
            Assert.Contains("remote", File.ReadAllText(json));

            Dictionary<string, object> oneLine = AppWorld.Sides(false, true);
            oneLine["PrettyPrint"] = false;
            Assert.True(AppWorld.Save(app, oneLine));
            Assert.DoesNotContain("\n", File.ReadAllText(json).Trim());

            user.Nick = "changed";
            // With both sides loaded, the resolver picks B, the JSON that holds "remote". Loading
            // A alone gives back the binary's "local".
            Assert.True(AppWorld.Load(app, AppWorld.Sides(true, true)));
            Assert.Equal("remote", ((TestUser)app.UserMgr.GetCurrentUser).Nick);
            Assert.True(AppWorld.Load(app, AppWorld.Sides(true, false)));
            Assert.Equal("local", ((TestUser)app.UserMgr.GetCurrentUser).Nick);
        }
    }
}
