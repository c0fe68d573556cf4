/*
 * Switches the localization singleton between English and Spanish and checks that the same key
 * resolves to each culture's text.
 */
using System;
using System.Globalization;
using System.IO;
using GalsaVo.Util;
using Xunit;

namespace GalsaVo.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void SwitchingLanguageChangesTheTextsOfTheStartPage()
        {
            // The storage folder points at a new empty temp directory, so this test does not start
            // from files another test wrote.
            Environment.SetEnvironmentVariable("GALSAVO_STORAGE_DIR", Directory.CreateTempSubdirectory().FullName);
            var texts = LocalizationResourceManager.Instance;

            texts.SetCulture(new CultureInfo("en"));
            Assert.Equal("Home", texts["Home"]);

            texts.SetCulture(new CultureInfo("es"));
            Assert.Equal("Inicio", texts["Home"]);
        }
    }
}
