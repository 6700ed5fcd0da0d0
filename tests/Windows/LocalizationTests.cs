/*
 * The game's strings: "KEY = value" language files (or a JSON object), the English text when the
 * current language lacks a key, the key itself when English lacks it too, and a language file
 * that can't be had keeping the language in use.
 */
using Xunit;

namespace Tests.Windows
{
    public class LocalizationTests
    {
        [Fact]
        public void LinesAndJsonAreReadAndMissingKeysFallBackToEnglishThenTheKey()
        {
            Localization.Load("English", "\uFEFFOK = OK\r\nCONTINUECOMPETITION = Continue XXXX = yes?\r\n\r\nFTUE_POPUP_INIT_TEXT = Move\\nand kick\n");
            Assert.Equal("OK", Localization.Get("OK"));
            Assert.Equal("Continue XXXX = yes?", Localization.Get("CONTINUECOMPETITION"));
            Assert.Equal("Move\nand kick", Localization.Get("FTUE_POPUP_INIT_TEXT"));

            Localization.Load("Spanish", "{\"OK\": \"Vale\", \"YES\": \"Sí\"}");
            Assert.Equal("Spanish", Localization.language);
            Assert.Equal("Vale", Localization.Get("OK"));
            Assert.Equal("Continue XXXX = yes?", Localization.Get("CONTINUECOMPETITION"));
            Assert.Equal("NEWONE", Localization.Get("NEWONE"));

            Localization.Load("French", null);
            Assert.Equal("Spanish", Localization.language);
            Assert.Equal("Sí", Localization.Get("YES"));
        }
    }
}
