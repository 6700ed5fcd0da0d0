/*
 * The settings window: its toggles change the user's settings and the config, which are saved on
 * leaving it and hold after a restart.
 */
using ElmeNex.Core.Utils;
using Xunit;

namespace Tests.Start
{
    public class SettingsTests
    {
        [Fact]
        public void TogglesChangeTheSettingsAndAreSaved()
        {
            StartWorld.StartAtMain();
            // Several navigation inputs can be live at once, so the settings button is picked by
            // its object name.
            StartWorld.Tap<InputWindowNavigation>("Action", "Button - Settings");
            Assert.Equal(WindowId.Settings, StartWorld.Window);
            // Each of the four toggles is tapped once, and after the restart the test expects
            // music, sounds and alerts off and cloud save permitted.
            StartWorld.Tap<InputSettingMusic>("Action");
            StartWorld.Tap<InputSettingsSounds>("Action");
            StartWorld.Tap<InputSettingsAlert>("Action");
            StartWorld.Tap<InputSettingCloud>("Action");
            Assert.True(Singleton<SoundManager>.Instance.muteMusic);
            Assert.True(Singleton<SoundManager>.Instance.muteSfx);
            // Escape leaves Settings for Main. The half second run afterwards gives the save made
            // on leaving time to finish before Restart reloads the same data folder.
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);
            UnityEngine.Host.Run(0.5f);

            StartWorld.Restart();
            HeadSoccerUser user = Blackboard.Instance.user;
            Assert.False(user.MusicEnabled);
            Assert.False(user.SoundsEnabled);
            Assert.False(user.AlertsEnabled);
            Assert.True(Blackboard.Instance.config.CloudSavePermission);
            Assert.True(Singleton<SoundManager>.Instance.muteMusic);
            Assert.True(Singleton<SoundManager>.Instance.muteSfx);
        }
    }
}
