/*
 * The language: a start loads the user's language from its strings file in the data folder, else
 * the device's language (the machine's culture) or English; the settings' language list switches it.
 */
using System.Globalization;
using System.IO;
using Xunit;

namespace Tests.Start
{
    public class LanguageTests
    {
        [Fact]
        public void StartAndSettingsLoadTheUsersLanguageOrEnglish()
        {
            // With no strings file in the data folder and the test machine's culture, the user
            // starts in English.
            StartWorld.StartAtMain();
            Assert.Equal("English", Blackboard.Instance.user.Language);
            Assert.Equal("English", Localization.language);

            // Settings, then Languages, are reached through their buttons, as a player would.
            StartWorld.Tap<InputWindowNavigation>("Action", "Button - Settings");
            StartWorld.Tap<InputWindowNavigation>("Action", "Button - Languages");
            Assert.Equal(WindowId.Languages, StartWorld.Window);
            StartWorld.Tap<InputLanguageSetting>("Action", "Spanish");
            Assert.Equal(WindowId.Settings, StartWorld.Window);
            Assert.Equal("Spanish", Blackboard.Instance.user.Language);
            Assert.Equal("Español", Localization.Get("SELECTEDLANG"));
            // This key is expected to keep its English text even while Spanish is selected.
            Assert.Equal("Pick your team", Localization.Get("PICKYOURTEAM"));
            StartWorld.Press("Escape");
            Assert.Equal(WindowId.Main, StartWorld.Window);

            // The file holds only SELECTEDLANG, and the saved Spanish choice carries across the
            // restart, so this value replaces the built-in Spanish one.
            File.WriteAllText(StartWorld.DataFile("Spanish.json"), "{\"SELECTEDLANG\": \"Castellano\"}");
            StartWorld.Restart();
            Assert.Equal("Spanish", Localization.language);
            Assert.Equal("Castellano", Localization.Get("SELECTEDLANG"));

            // Without the file the restart falls back to English, and the user's saved language is
            // changed to English as well.
            File.Delete(StartWorld.DataFile("Spanish.json"));
            StartWorld.Restart();
            Assert.Equal("English", Blackboard.Instance.user.Language);
            Assert.Equal("English", Localization.language);
        }

        [Fact]
        public void AMachineInSpanishStartsInSpanish()
        {
            CultureInfo machine = CultureInfo.CurrentUICulture;
            // The start reads CurrentUICulture for the device's language; it is restored in
            // finally so later tests do not start in Spanish.
            CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("es-ES");
            try
            {
                StartWorld.StartAtMain();
                Assert.Equal("Spanish", Blackboard.Instance.user.Language);
                Assert.Equal("Español", Localization.Get("SELECTEDLANG"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = machine;
            }
        }
    }
}
