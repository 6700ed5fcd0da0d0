/*
 * The main menu: each mode button goes where Main's handlers say, and the Back key closes popups and
 * asks before leaving the app.
 */
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class MainMenuTests
    {
        [Theory]
        [InlineData("GoToFriendly", WindowId.MatchPlayers, Blackboard.GameMode.Friendly)]
        [InlineData("GoToLeague", WindowId.TeamAndPlayerSelection, Blackboard.GameMode.League)]
        [InlineData("GoToTournament", WindowId.TeamAndPlayerSelection, Blackboard.GameMode.Tournament)]
        [InlineData("GoToSurvival", WindowId.TeamAndPlayerSelection, Blackboard.GameMode.Survival)]
        public void ModeButtonOpensItsWindow(string handler, WindowId window, Blackboard.GameMode mode)
        {
            StartWorld.StartAtMain();
            StartWorld.Tap<Main>(handler);
            Assert.Equal(window, StartWorld.Window);
            Assert.Equal(mode, Blackboard.Instance.gameMode);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);
        }

        [Fact]
        public void ActiveLeagueOrNoCustomPlayerAskFirst()
        {
            StartWorld.StartAtMain();
            Blackboard.Instance.slot.CurrentLeague.Active = true;
            StartWorld.Tap<Main>("GoToLeague");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            Assert.Equal(WindowId.YesOrNoPopup, StartWorld.Popup);
            Assert.Equal(WindowContext.ContinueLeague, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.None, StartWorld.Popup);

            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            Assert.Equal(WindowId.InfoPopup, StartWorld.Popup);
            Assert.Equal(WindowContext.NoCustomEditor, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
        }

        [Fact]
        public void BackKeyAsksBeforeLeavingTheApp()
        {
            StartWorld.StartAtMain();
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.YesOrNoPopup, StartWorld.Popup);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.None, StartWorld.Popup);
            Assert.False(Host.QuitRequested);

            StartWorld.Press("Escape");
            StartWorld.Tap<YesOrNoPopupLogic>("AcceptQuestion");
            Assert.True(Host.QuitRequested);
        }
    }
}
