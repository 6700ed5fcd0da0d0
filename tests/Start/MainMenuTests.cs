/*
 * The main menu: the Back key closes popups and asks before leaving the app.
 */
using UnityEngine;
using Xunit;

namespace Tests.Start
{
    public class MainMenuTests
    {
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
