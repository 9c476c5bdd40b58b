/*
 * Sound settings from the main configuration: the music volume and three string-to-string lookup
 * tables.
 */
using System.Collections.Generic;

namespace StarTaker.Configuration
{
    public class Sound
    {
        public float MusicVolume { get; set; }
        public Dictionary<string, string> Music;
        public Dictionary<string, string> Sounds;

        public Dictionary<string, string> Events;
    }
}
