/*
 * Checks that the configuration and save-state loaders map dash-case JSON names onto their
 * properties, while dictionary keys taken from the data keep their exact spelling, both on first
 * load and after a save and reload.
 */
using StarTaker.Configuration;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// JSON names are dash-case; dictionary keys are names from the data and stay as written.
    /// </summary>
    public class ConfigurationTests
    {
        [Fact]
        public void SettingsAreReadFromDashCaseNames()
        {
            // Start copies the shipped Configuration folder back over the shared test folder, so
            // main.json is read as shipped.
            GameHost.Start();

            MainConfiguration config = MainConfiguration.Load("main.json");

            Assert.Equal(5f, config.Player.MaxSpeed);
            Assert.Equal("save.json", config.SaveGameFile);
            Assert.Equal("V", config.Input.ToggleScreenshotViewingModeKey);
            // The key keeps its dashes because it is a dictionary key from the data, not a
            // property name.
            Assert.Equal("jump", config.Sound.Events["player-jump-started"]);
        }

        [Fact]
        public void ASaveFileRoundTripsWithItsLevelNamesAsWritten()
        {
            GameHost.Start();
            string path = Path.Combine(Application.streamingAssetsPath, "Configuration", "round-trip.json");
            // The file goes into the same Configuration folder that Start refreshes. Its
            // mixed-case level name would show up if saving renamed keys.
            File.WriteAllText(path, "{ \"current-level\": \"LevelOne\", \"starting-portal\": \"Gate\", \"levels\": { \"LevelOne\": { \"targets\": [ { \"name\": \"Door\", \"state\": \"On\" } ], \"triggers\": [] } } }");

            StarTaker.State.Game.Load("round-trip.json").Save("round-trip.json");
            StarTaker.State.Game game = StarTaker.State.Game.Load("round-trip.json");

            // The raw text is checked as well as the reloaded object, so the key must survive on
            // disk unchanged.
            Assert.Contains("\"LevelOne\": {", File.ReadAllText(path));
            Assert.Equal("LevelOne", game.CurrentLevel);
            Assert.Equal("Gate", game.StartingPortal);
            Assert.Equal("Door", game.Levels["LevelOne"].Targets[0].Name);
        }
    }
}
