/*
 * The more-apps button of the main menu: the config read from MORE_APPS_URL names the app and its icon,
 * a press (the app not installed here) opens its store address, and the next start without the
 * server shows it from the cached config and icon.
 */
using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using Tests.Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Services
{
    public class MoreAppsJobTests
    {
        private static string ShownName()
        {
            AlleRoAppButton button = UnityEngine.Object.FindObjectOfType<AlleRoAppButton>();
            return button != null && button.gameObject.activeInHierarchy ? button.GetComponentInChildren<Text>().text : null;
        }

        [Fact]
        public void TheAppIsShownOpensItsStoreAndStaysCached()
        {
            StartWorld.Begin();
            Environment.SetEnvironmentVariable("MORE_APPS_URL", new Uri(Path.Combine(GameServerTests.Serve(), "moreapps.json")).AbsoluteUri);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            StartWorld.Restart();
            Assert.Equal("Cup Challenge", ShownName());
            Assert.True(File.Exists(StartWorld.DataFile("cup_challenge.png")));

            int sent = GameAnalytics.RecordedEvents.Count;
            StringWriter log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            try
            {
                StartWorld.Tap<AlleRoAppButton>("AppPressed");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("OpenURL: market://details?id=com.example.cupchallenge", log.ToString());
            Assert.Contains(GameAnalytics.RecordedEvents.Skip(sent), e => e.EventId == "Navigation:MoreApps:cup_challenge");

            Environment.SetEnvironmentVariable("MORE_APPS_URL", null);
            StartWorld.Restart();
            Assert.Equal("Cup Challenge", ShownName());
        }
    }
}
