/*
 * The window flow chart as the window manager walks it: navigation only along connections, the
 * back key and Back returning through the history to the closest window of a lower level, the
 * flow chart's closest back window when the history has none, and windows that can't go back.
 * The manager reads its database, canvas and window views from resources written here.
 */
using System;
using System.IO;
using System.Linq;
using ElmeNex.Core.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Windows
{
    /// <summary>
    /// Each test gets its own temporary folder, used as both the data path and the resource path.
    /// It holds the manager's settings, a canvas, one view prefab shared by all windows and a
    /// database of five windows, and Dispose resets the host and deletes the folder.
    /// </summary>
    public class WindowNavigationTests : IDisposable
    {
        private readonly string path;

        public WindowNavigationTests()
        {
            path = Path.Combine(Path.GetTempPath(), "win-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            // Both variables point at the same folder, so the JSON assets written below are the
            // ones the manager loads.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", path);
            Environment.SetEnvironmentVariable("RESOURCES_PATH", path);
            File.WriteAllText(Path.Combine(path, "WindowManagerSettings.asset.json"), "{\"type\": \"WindowManagerSettings\"}");
            File.WriteAllText(Path.Combine(path, "Canvas.prefab.json"), "{\"name\": \"Canvas\", \"components\": [{\"type\": \"Canvas\"}]}");
            File.WriteAllText(Path.Combine(path, "View.prefab.json"), "{\"name\": \"View\", \"components\": [{\"type\": \"RectTransform\"}]}");
            // In this chart Main is at level 0 and leads to selection, players and score.
            // LeagueTable, at level 3, connects only back to MatchPlayers, and ScoreMenu is the
            // one window marked cantGoBack.
            string windows = string.Join(", ",
                Window("Main", 0, false, "TeamAndPlayerSelection", "MatchPlayers", "ScoreMenu"),
                Window("TeamAndPlayerSelection", 1, false, "Main", "MatchPlayers"),
                Window("MatchPlayers", 2, false, "Main", "TeamAndPlayerSelection", "LeagueTable"),
                Window("LeagueTable", 3, false, "MatchPlayers"),
                Window("ScoreMenu", 1, true, "Main"));
            File.WriteAllText(Path.Combine(path, "WindowManagerDatabase.asset.json"),
                "{\"type\": \"WindowManagerDatabase\", \"fields\": {\"canvas\": {\"asset\": \"Canvas\"}, \"WindowsData\": [" + windows + "]}}");
            Host.Reset();
        }

        public void Dispose()
        {
            Host.Reset();
            Environment.SetEnvironmentVariable("RESOURCES_PATH", null);
            Directory.Delete(path, true);
        }

        /// <summary>
        /// The bool is lowercased because bool.ToString gives "True" or "False", which are not JSON
        /// literals.
        /// </summary>
        private static string Window(string id, int level, bool cantGoBack, params string[] connections)
        {
            return "{\"windowType\": \"Navigation\", \"prefabPath\": \"View\", \"windowId\": \"" + id + "\", \"level\": " + level
                + ", \"cantGoBack\": " + cantGoBack.ToString().ToLowerInvariant()
                + ", \"connections\": [" + string.Join(", ", connections.Select(c => "\"" + c + "\"")) + "]}";
        }

        /// <summary>
        /// Init opens the first window, and one frame runs before the test navigates or inspects
        /// it.
        /// </summary>
        private static WindowManager Start(WindowId first)
        {
            WindowManager manager = Singleton<WindowManager>.Instance;
            manager.Init(first);
            Host.Frame();
            return manager;
        }

        [Fact]
        public void NavigationFollowsConnectionsAndBackRetracesTheHistory()
        {
            WindowManager manager = Start(WindowId.Main);

            manager.NavigateTo(WindowId.TeamAndPlayerSelection);
            // TeamAndPlayerSelection has no connection to LeagueTable, so this call should leave
            // the current window unchanged.
            manager.NavigateTo(WindowId.LeagueTable);
            Assert.Equal(WindowId.TeamAndPlayerSelection, manager.CurrentWindow.WindowId);

            manager.NavigateTo(WindowId.MatchPlayers);
            // From MatchPlayers the connection to LeagueTable exists, and this navigation should
            // leave a history to return through.
            manager.NavigateTo(WindowId.LeagueTable);
            Assert.Equal(WindowId.LeagueTable, manager.CurrentWindow.WindowId);
            Assert.True(manager.CurrentWindow.CanReturnToPreviousWindow);
            Assert.True(manager.CurrentWindow.GameObject.activeSelf);

            // Escape held for one frame acts as Back, going from LeagueTable to MatchPlayers by
            // way of the history.
            Host.SetKey("Escape", true);
            Host.Frame();
            Host.SetKey("Escape", false);
            Assert.Equal(WindowId.MatchPlayers, manager.CurrentWindow.WindowId);

            manager.Back();
            Assert.Equal(WindowId.TeamAndPlayerSelection, manager.CurrentWindow.WindowId);
            // The first of these two Backs reaches Main. The second has no window of lower level
            // to go to, so the history ends holding Main alone.
            manager.Back();
            manager.Back();
            Assert.Equal(WindowId.Main, manager.CurrentWindow.WindowId);
            Assert.Equal(new[] { WindowId.Main }, manager.WindowHistory);
        }

        [Fact]
        public void BackWithoutHistoryTakesTheClosestLowerWindowAndSomeWindowsCantGoBack()
        {
            WindowManager manager = Start(WindowId.MatchPlayers);
            // Started directly at MatchPlayers, there is no history. The back windows are its
            // lower-level connections, closest first: TeamAndPlayerSelection (level 1), then Main
            // (level 0); LeagueTable (level 3) is left out.
            Assert.Equal(new[] { WindowId.TeamAndPlayerSelection, WindowId.Main }, manager.CurrentWindow.GetBackWindowsId());
            Assert.False(manager.CurrentWindow.CanReturnToPreviousWindow);

            manager.Back();
            Assert.Equal(WindowId.TeamAndPlayerSelection, manager.CurrentWindow.WindowId);

            // This Back reaches Main, which is the window connected to ScoreMenu.
            manager.Back();
            manager.NavigateTo(WindowId.ScoreMenu);
            // The result starts at a value other than the expected one, so the assertion also
            // shows that OnBack fired with NavigationCantGoBack.
            WindowManager.BackResult result = WindowManager.BackResult.NavigationBack;
            manager.OnBack += (r, last, current) => result = r;
            manager.Back();
            Assert.Equal(WindowId.ScoreMenu, manager.CurrentWindow.WindowId);
            Assert.Equal(WindowManager.BackResult.NavigationCantGoBack, result);
            Assert.False(manager.CurrentWindow.CanReturnToPreviousWindow);
        }
    }
}
