// Stand-in for the Unity engine: a sound player, printed as "[Speaker]" lines.
using System;

namespace UnityEngine
{
    /// <summary>Plays a clip; Play prints one line naming the object and the clip.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>The clip to play.</summary>
        public AudioClip clip { get; set; }

        /// <summary>Whether the clip repeats.</summary>
        public bool loop { get; set; }

        /// <summary>Volume (1 by default).</summary>
        public float volume { get; set; } = 1f;

        /// <summary>True from Play until Stop.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Starts playing: prints "[Speaker] object plays clip" (with " (loop)" when looping).</summary>
        public void Play()
        {
            isPlaying = true;
            string clipName = (object)clip == null ? "none" : clip.name;
            Console.WriteLine("[Speaker] " + name + " plays " + clipName + (loop ? " (loop)" : string.Empty));
        }

        /// <summary>Stops playing.</summary>
        public void Stop()
        {
            isPlaying = false;
        }
    }
}
