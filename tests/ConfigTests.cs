/*
 * Checks that the league and language survive a save and reload through the shared MainData
 * singleton. XDG_DATA_HOME points at a fresh empty folder, so no earlier Config.xml is found.
 */
using System;
using System.IO;
using POE_CurrencyInfomation.Data;
using Xunit;

namespace POE_CurrencyInfomation.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void ConfigFile_SavesLanguageAndLeagueAndLoadsThemBack()
        {
            MainData main = SingleTone<MainData>.Instance;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            main.Config = new ConfigInfo { League = "Hardcore", Language = LANGUAGE.FR };

            // With no file there yet, loading leaves the values set in memory as they were.
            main.LoadConfigFile();
            Assert.Equal(("Hardcore", LANGUAGE.FR), (main.Config.League, main.Config.Language));

            main.SaveConfigFile();
            main.Config = new ConfigInfo();
            main.LoadConfigFile();
            Assert.Equal(("Hardcore", LANGUAGE.FR), (main.Config.League, main.Config.Language));
        }
    }
}
