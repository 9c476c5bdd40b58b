/*
 * Reads the game's settings from a JSON file under StreamingAssets/Configuration using
 * Newtonsoft.Json with DashCasePropertyNamesContractResolver. The nested Graphics, Input, Sound,
 * Player and Animation sections come from the same document. Game loads it once per initialization
 * and copies the values it needs.
 */
using Newtonsoft.Json;
using StarTaker.Utility;
using System;
using System.IO;
using UnityEngine;

namespace StarTaker.Configuration
{
    public class MainConfiguration
    {
        public Animation Animation { get; set; }
        public Graphics Graphics { get; set; }
        public Input Input { get; set; }
        public Sound Sound { get; set; }
        public Player Player { get; set; }
        public string SaveGameFile { get; set; }
        public float ScreenshotDrawMargin { get; set; }
        public float DefaultPlatformMoveSpeed { get; set; }
        public float CameraSize { get; set; }

        private MainConfiguration() { }

        public static MainConfiguration Load(string path)
        {
            try
            {
                // The path is relative to the configuration folder, so "main.json" opens
                // StreamingAssets/Configuration/main.json.
                using (FileStream configurationFile = new FileStream(Path.Combine(c_configurationFolderPath, path), FileMode.Open))
                {
                    using (StreamReader streamReader = new StreamReader(configurationFile))
                    {
                        JsonSerializer jsonSerializer = JsonSerializer.Create(new JsonSerializerSettings
                        {
                            ContractResolver = new DashCasePropertyNamesContractResolver()
                        });
                        return jsonSerializer.Deserialize<MainConfiguration>(new JsonTextReader(streamReader));
                    }
                }
            }
            catch (IOException e)
            {
                // FileNotFoundException and DirectoryNotFoundException derive from IOException, so
                // a missing file also ends up here. JSON parse errors are not IOExceptions and
                // propagate unchanged.
                throw new ArgumentException("Configuration file {0} failed to load with error '{1}'.".FormatInvariant(path, e.Message));
            }
        }

        #region Private Members
        /// <summary>
        /// Resolved once, when the class is first used.
        /// </summary>
        private static readonly string c_configurationFolderPath = Path.Combine(Application.streamingAssetsPath, "Configuration");
        #endregion
    }
}
