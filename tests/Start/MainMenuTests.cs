/*
 * The main menu: the Back key closes popups and asks before leaving the app, the arrows move the
 * modes carousel, and Divisions without an own player lead to the editor through the info popups,
 * one after the other.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Start
{
    public class MainMenuTests
    {
        [Fact]
        public void BackKeyAsksBeforeLeavingTheApp()
        {
            StartWorld.StartAtMain();
            // The first Escape opens the leave question, the second closes it without quitting,
            // and the third reopens it so accepting can request the quit.
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.YesOrNoPopup, StartWorld.Popup);
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.None, StartWorld.Popup);
            Assert.False(Host.QuitRequested);

            StartWorld.Press("Escape");
            StartWorld.Tap<YesOrNoPopupLogic>("AcceptQuestion");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void ArrowsMoveTheModesCarouselAndWidenItsFirstButton()
        {
            StartWorld.StartAtMain();
            // The carousel has six children, of which three are shown at a time.
            Transform modes = Object.FindObjectOfType<GameModesController>().transform;
            Button previous = modes.parent.Find("Arrow - Previous").GetComponent<Button>();
            // Next shifts the shown window by one, from children 0 to 2 to children 1 to 3, widens
            // child 1 (now the first shown) to 425 and enables the Previous arrow.
            StartWorld.Tap<GameModesController>("Next");
            Assert.Equal(new[] { false, true, true, true, false, false }, Enumerable.Range(0, 6).Select(i => modes.GetChild(i).gameObject.activeSelf));
            Assert.Equal(425f, modes.GetChild(1).GetComponent<LayoutElement>().preferredWidth);
            Assert.True(previous.interactable);

            // Previous returns to children 0 to 2, sets child 1's preferred width back to 0 and
            // disables Previous again at the carousel's start.
            StartWorld.Tap<GameModesController>("Previous");
            Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(0, 6).Select(i => modes.GetChild(i).gameObject.activeSelf));
            Assert.Equal(0f, modes.GetChild(1).GetComponent<LayoutElement>().preferredWidth);
            Assert.False(previous.interactable);
        }

        [Fact]
        public void DivisionsWithoutOwnPlayerLeadToTheEditorThroughBothInfoPopups()
        {
            StartWorld.StartAtMain();
            // With no own player, Divisions first opens an InfoPopup in the NoCustomEditor context
            // rather than the division screen.
            StartWorld.Tap<Main>("GoToDivisionOrEditor");
            Assert.Equal(WindowContext.NoCustomEditor, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
            // Closing it opens the player selection window with a second InfoPopup, this time in
            // the FirstTimeEditor context.
            StartWorld.Tap<InfoPopup>("ClosePopup");
            Assert.Equal((WindowId.PlayerEditorPlayerSelection, WindowId.InfoPopup), (StartWorld.Window, StartWorld.Popup));
            Assert.Equal(WindowContext.FirstTimeEditor, WindowManager.Instance.CurrentPopup.WindowViewConfigurator.Configuration.Context);
            // Closing the second popup brings up the editor tutorial popup, which Escape closes
            // while staying on player selection.
            StartWorld.Tap<InfoPopup>("ClosePopup");
            Assert.Equal(WindowId.PlayerEditorTutorialPopup, StartWorld.Popup);
            StartWorld.Press("Escape");
            Assert.Equal((WindowId.PlayerEditorPlayerSelection, WindowId.None), (StartWorld.Window, StartWorld.Popup));
        }
    }
}
