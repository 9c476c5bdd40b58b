/*
 * Reads and writes the saved game state as JSON files in StreamingAssets/Configuration. The state
 * holds the current level, the starting portal and a dictionary of per-level states. Load and Save
 * use the same contract resolver, so property names written by Save are the ones Load expects.
 */
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

using StarTaker.Utility;

namespace StarTaker.State
{
    /** The entire state of a game, which is a list of all levels.
     */
    public class Game
    {
        private static readonly string c_gameSaveFolderPath = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Configuration");


        private Game() { }


        public string CurrentLevel { get; set; }

        public string StartingPortal { get; set; }

        public Dictionary<string, Level> Levels { get; set; }


        public static Game Load(string path)
        {
            // The path is relative to the configuration folder; Path.Combine returns it unchanged
            // if it is already absolute.
            string filePath = Path.Combine(c_gameSaveFolderPath, path);

            try
            {
                // FileMode.Open throws FileNotFoundException, an IOException, when the file is
                // missing, and the catch turns it into an ArgumentException carrying the file
                // name.
                using (var fileStream = new FileStream(filePath, FileMode.Open))
                using (var streamReader = new StreamReader(fileStream))
                {
                    var serializer = JsonSerializer.Create(new JsonSerializerSettings
                    {
                        ContractResolver = new DashCasePropertyNamesContractResolver()
                    });
                    return serializer.Deserialize<Game>(new JsonTextReader(streamReader));
                }
            }
            catch (IOException ex)
            {
                throw new System.ArgumentException("Game save file {0} failed to load with error '{1}'."
                    .FormatInvariant(path, ex.Message));
            }
        }

        public void Save(string path)
        {
            string filePath = Path.Combine(c_gameSaveFolderPath, path);

            try
            {
                // FileMode.Create overwrites an existing save file of the same name.
                using (var fileStream = new FileStream(filePath, FileMode.Create))
                using (var streamWriter = new StreamWriter(fileStream))
                {
                    var serializer = JsonSerializer.Create(new JsonSerializerSettings
                    {
                        ContractResolver = new DashCasePropertyNamesContractResolver()
                    });
                    serializer.Formatting = Formatting.Indented;
                    serializer.Serialize(new JsonTextWriter(streamWriter), this);
                }
            }
            catch (IOException ex)
            {
                throw new System.ArgumentException("Game save file {0} failed to save with error '{1}'."
                    .FormatInvariant(path, ex.Message));
            }
        }
    }
}
