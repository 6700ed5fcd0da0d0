/*
 * Saga events: the stored events file (XOR-encoded as the game keeps it) gives the events that are on
 * and have their images; entering one, a chapter's popup, a won match paying the chapter's reward in
 * the reward popup and unlocking the next chapter; and the skill kind of reward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using Xunit;
using Tests.Start;

namespace Tests.Modes
{
    /// <summary>
    /// Writes a server-style events file and event images into the data folder, then drives the
    /// saga-event flow through the real windows and popups. StartWithEvents must run first: it
    /// stores the file, makes the connectivity check answer online, and re-enters Main so the
    /// events are read again. Of the three events written, only one is both current and has images.
    /// The tests then enter that event, win a chapter, restart the game, or show a single reward
    /// through ShowReward.
    /// </summary>
    public class EventTests
    {
        /// <summary>
        /// Two chapters. Chapter 1 is unlocked, has rival ger-10 and rewards 100 Money at level 1
        /// and 2 of the speed skill at level 2. Chapter 2 is locked, has rival arg-10 and rewards 3
        /// Gold.
        /// </summary>
        private const string Chapters = "\"chapters\":[{\"number\":1,\"unlocked\":true,\"rival\":{\"player\":\"ger-10\",\"power\":\"01\"},"
            + "\"rewards\":[{\"level\":1,\"coin\":\"Money\",\"amount\":100},{\"level\":2,\"skill\":\"inventory-skill-speed\",\"amount\":2}]},"
            + "{\"number\":2,\"unlocked\":false,\"rival\":{\"player\":\"arg-10\",\"power\":\"01\"},\"rewards\":[{\"level\":1,\"coin\":\"Gold\",\"amount\":3}]}]";

        private static string Event(string key, int fromDays, int toDays)
        {
            // The dates are relative to the current UTC time, so the test results do not depend on
            // when the tests run. For example, fromDays -1 and toDays 1 give an event that started
            // a day ago and ends in a day.
            return "{\"key\":\"" + key + "\",\"name\":\"" + key + "\",\"initDate\":\"" + DateTime.UtcNow.AddDays(fromDays).ToString("yyyy-MM-ddTHH:mm:ssZ")
                + "\",\"endDate\":\"" + DateTime.UtcNow.AddDays(toDays).ToString("yyyy-MM-ddTHH:mm:ssZ") + "\",\"map\":\"map_city\",\"assets_version\":\"1.0.0\"," + Chapters + "}";
        }

        /// <summary>
        /// Stores the events file as the server download leaves it (XOR-encoded, in the data folder) with
        /// the images of the events that have them, and lets the connectivity check answer online (the
        /// machine has no internet); then leaves Main and comes back, so Main reads the events again.
        /// </summary>
        internal static void StartWithEvents()
        {
            StartWorld.StartAtMain();
            Blackboard b = Blackboard.Instance;
            // Spring and summer run from -1 to +1 days, while winter ended a day ago. Only spring
            // and winter get images below, so spring is the only event that is both on and has
            // images.
            string json = "{\"events\":[" + Event("spring", -1, 1) + "," + Event("winter", -3, -1) + "," + Event("summer", -1, 1) + "],\"timestamp\":1}";
            // Saved under the event version and locale joined by an underscore, encrypted with the
            // same XOR helper that decrypts it.
            FileUtils.Save(SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(json), b.EventVersion + "_" + b.Locale, "json", true);
            foreach (string key in new[] { "spring", "winter" })
            {
                string folder = Directory.CreateDirectory(StartWorld.DataFile("events_assets/event_" + key)).FullName;
                File.WriteAllBytes(Path.Combine(folder, key + "_background.jpg"), new byte[32]);
                File.WriteAllBytes(Path.Combine(folder, key + "_image_button.png"), new byte[32]);
            }
            // Whenever the manager reports Checking, the handler sets the status to Online through
            // reflection, because internetStatus has no public setter.
            InternetManager.Instance.InternetStatusUpdated += status =>
            {
                if (status == InternetStatus.Checking)
                {
                    typeof(InternetManager).GetProperty("internetStatus").SetValue(InternetManager.Instance, InternetStatus.Online);
                }
            };
            // A round trip from Main to the friendly screen and back makes Main read the stored
            // events again.
            StartWorld.Tap<Main>("GoToFriendly");
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);
        }

        private static void ShowReward(RewardEditorModel reward)
        {
            // The reward is passed as the only item of the popup's configuration list. Host.Run
            // lets the popup run before it is closed, and the check confirms that no popup
            // remains.
            WindowManager.Instance.NavigateTo(WindowId.EventRewardPopup, new WindowViewConfiguration(WindowContext.EventRewardPopup, new List<object> { reward }));
            Host.Run(2);
            StartWorld.Tap<ChestController>("CloseRewardPopup");
            Assert.Equal(WindowId.None, StartWorld.Popup);
        }

        [Fact]
        public void ActiveEventsChapterVictoryPaysItsRewardAndUnlocksTheNextChapter()
        {
            StartWithEvents();
            SagaEventsManager events = SagaEventsManager.Instance;
            // Winter has ended and summer has no images, so only spring is listed.
            Assert.Equal(new[] { "spring" }, events.ActiveEventsList.Select(e => e.key));

            StartWorld.Tap<InputUnityAction>("Action", "Button - MainMenu_GameMode_Events(Clone)");
            Assert.Equal(WindowId.EventLobby, StartWorld.Window);
            Assert.Equal(Blackboard.GameMode.Events, Blackboard.Instance.gameMode);
            Assert.Equal(1, events.CurrentChapter.number);

            // Point1 opens chapter 1's popup, which sets the opponent to that chapter's rival,
            // ger-10.
            StartWorld.Tap<GUIHotPoint>("goToPopup", "Point1");
            Assert.Equal(WindowId.EventChapterPopup, StartWorld.Popup);
            Assert.Equal("ger-10", Blackboard.Instance.OpponentPlayer.AdministrationID);
            StartWorld.Tap<EventChapterPopup>("GoToMatch");
            Assert.Equal(WindowId.MatchPlayers, StartWorld.Window);

            HeadSoccerSlot slot = Blackboard.Instance.slot;
            int money = slot.Money;
            StartWorld.StartMatch();
            // The reward popup opens during the end of the match, so its checks run inside
            // EndMatch's callback. Closing it adds the level-1 reward of 100 coins.
            StartWorld.EndMatch(2, 0, () =>
            {
                Assert.Equal(WindowId.EventRewardPopup, StartWorld.Popup);
                Host.Run(2);
                StartWorld.Tap<ChestController>("CloseRewardPopup");
                Assert.Equal(money + 100, slot.Money);
            });
            StartWorld.Tap<ScoreMenu>("GoToNext");
            Assert.Equal(WindowId.EventLobby, StartWorld.Window);
            Assert.Equal(2, events.CurrentChapter.number);
            // Chapter 1's level 1 counts one win and level 2 none, and the lobby moves on to
            // chapter 2.
            Assert.Equal(new[] { (1, 1), (2, 0) }, slot.EventsProgression.Single(p => p.Key == "spring").Progression.Select(p => (p.Level, p.TimesWon)));
        }

        [Fact]
        public void ARestartLoadsTheDownloadedEventsOnceTheGameIsOnline()
        {
            StartWithEvents();
            StartWorld.Restart();
            // Right after the restart no event is active, because the status has not been set to
            // Online yet.
            Assert.False(SagaEventsManager.Instance.AnyActiveEvent);

            // Setting the status directly is enough for the stored events to be read and for
            // spring to become active.
            typeof(InternetManager).GetProperty("internetStatus").SetValue(InternetManager.Instance, InternetStatus.Online);
            Assert.Equal(new[] { "spring" }, SagaEventsManager.Instance.ActiveEventsList.Select(e => e.key));
            StartWorld.Tap<InputUnityAction>("Action", "Button - MainMenu_GameMode_Events(Clone)");
            Assert.Equal(WindowId.EventLobby, StartWorld.Window);
        }

        [Fact]
        public void SkillRewardGivesFreeUpgrades()
        {
            StartWithEvents();
            Assert.False(Blackboard.Instance.FreeSkillsRemaining("Speed"));
            // rewards[1] is chapter 1's skill reward: 2 speed upgrades, which go into the skills
            // inventory.
            ShowReward(SagaEventsManager.Instance.ActiveEventsList[0].chapters[0].rewards[1]);
            Assert.Equal(2, Blackboard.Instance.slot.SkillsInventory.GetItem(new List<Tag> { new Tag("Type", "Inventory"), new Tag("Category", "Skill"), new Tag("Element", "Speed") }).Quantity());
        }
    }
}
