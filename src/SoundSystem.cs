using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using StarTaker;
using StarTaker.Configuration;
using StarTaker.Utility;

namespace StarTaker
{
    public class SoundSystem
    {
        /// PUBLIC METHODS

        #region Public Methods

        /** Creates a sound system, and loads all music and sounds as well as their associations with game events.
         */
        public static SoundSystem Create(StarTaker.Configuration.Sound config)
        {
            var soundSystem = new SoundSystem();
            soundSystem.m_musicVolume = config.MusicVolume;

            // Load all music.
            foreach (var kv in config.Music)
            {
                var audioClip = LoadAudioClip(Path.Combine(m_musicFolderPath, kv.Value), true);
                if (audioClip == null)
                {
                    Debug.LogWarning("Failed to load music track '{0}' from 'Music' folder.".FormatInvariant(kv.Value));
                }
                else
                {
                    // Dictionary.Add throws on a duplicate key, but config keys are unique as
                    // dictionary keys already.
                    soundSystem.m_music.Add(kv.Key, audioClip);
                }
            }

            // Load all sound effects.
            foreach (var kv in config.Sounds)
            {
                var audioClip = LoadAudioClip(Path.Combine(m_soundsFolderPath, kv.Value), false);
                if (audioClip == null)
                {
                    Debug.LogWarning("Failed to load sound '{0}' from 'Sounds' folder.".FormatInvariant(kv.Value));
                }
                else
                {
                    soundSystem.m_sounds.Add(kv.Key, audioClip);
                }
            }

            // Associate sound effect events with their game objects and sounds.
            foreach (var kv in config.Events)
            {
                // Find and check correctness of event name.
                var eventName = kv.Key;
                // Only event names starting with the player prefix can be bound here, because they
                // attach to the player object; trigger sounds are bound per object by the Scene.
                if (!eventName.StartsWith(c_playerPrefix))
                {
                    Debug.LogWarning("Unrecognized sound event '{0}'.".FormatInvariant(eventName));
                    continue;
                }

                // Find and check validity of sound name.
                var soundName = kv.Value;
                if (!soundSystem.m_sounds.ContainsKey(soundName))
                {
                    Debug.LogWarning("No sound found with name '{0}'.".FormatInvariant(soundName));
                    continue;
                }

                // Add handler for event.
                soundSystem.AddSoundEventHandler(eventName, Game.Instance.Scene.GetPlayerGameObject(), soundName);
            }

            // Setup music track playback.
            soundSystem.m_musicGameObject = new GameObject("Music");
            var musicAudioSource = soundSystem.m_musicGameObject.AddComponent<AudioSource>();
            // A looping source is created here, but no clip plays until PlayMusic is called.
            musicAudioSource.loop = true;

            return soundSystem;
        }

        public void AddSoundEventHandler(string eventName, GameObject gameObject, string sound)
        {
            // Unknown event names are ignored without a message. Handlers are never removed, so
            // each call adds another subscription.
            switch (eventName)
            {
                case c_playerJumpStartedEvent:
                    Game.Instance.Player.JumpStarted += (sender, args) => PlaySoundEffect(gameObject, sound);
                    break;

                case c_playerJumpEndedEvent:
                    Game.Instance.Player.JumpEnded += (sender, args) => PlaySoundEffect(gameObject, sound);
                    break;

                // One config entry covers both walk events: the loop starts on walk start and
                // stops on walk end.
                case c_playerWalkEvent:
                    Game.Instance.Player.WalkStarted += (sender, args) =>
                        OnPlayerWalkStarted(gameObject, sound, sender, args);

                    Game.Instance.Player.WalkEnded += (sender, args) =>
                        OnPlayerWalkEnded(gameObject, sound, sender, args);
                    break;

                case c_triggerOnEvent:
                    var triggerOn = gameObject.GetComponent<Trigger>();
                    if (triggerOn == null)
                    {
                        Debug.LogError("Failed to add trigger-on sound event; game object '{0}' has no trigger component."
                            .FormatInvariant(gameObject.name));
                        break;
                    }

                    triggerOn.TurnedOn += (sender, args) => PlaySoundEffect(gameObject, sound);
                    break;

                case c_triggerOffEvent:
                    var triggerOff = gameObject.GetComponent<Trigger>();
                    if (triggerOff == null)
                    {
                        Debug.LogError("Failed to add trigger-off sound event; game object '{0}' has no trigger component."
                            .FormatInvariant(gameObject.name));
                        break;
                    }

                    triggerOff.TurnedOff += (sender, args) => PlaySoundEffect(gameObject, sound);
                    break;

                default:
                    break;
            }
        }

        /** Cleanup game objects created for sound source attachment.
         */
        public void Cleanup()
        {
            // Destroy game object for music playback.
            UnityEngine.Object.Destroy(m_musicGameObject);
        }

        /** Play a music track through the main Music audio source,
            *  provided the track with the given name has been loaded. 
            *  
            *  Trying to play an already playing track will have no effect.
            *  
            * Parameters:
            *
            *      - music: the name of the track to play.
            */
        public void PlayMusic(string music)
        {
            if (!m_music.ContainsKey(music))
            {
                Debug.LogWarning("Attempting to play music track '{0}', which has not been loaded (did you forget to specify it in the configuration file?).".FormatInvariant(music));
                return;
            }

            var audioSource = m_musicGameObject.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Debug.LogError("Failed to get audio source from main Music game object!");
                return;
            }

            // If the track is already playing, don't play it.
            if (audioSource.clip == m_music[music])
            {
                return;
            }

            audioSource.clip = m_music[music];
            audioSource.volume = m_musicVolume;
            audioSource.Play();
        }

        /** Play a sound effect through a new audio source.
            *  
            * Parameters:
            *
            *      - sound: the name of the sound effect to play.
            *      - loop: whether or not to loop the audio clip.
            */
        public void PlaySoundEffect(GameObject gameObject, string sound, bool loop = false)
        {
            if (!m_sounds.ContainsKey(sound))
            {
                Debug.LogWarning("Attempting to play sound '{0}', which has not been loaded (did you forget to specify it in the configuration file?).".FormatInvariant(sound));
                return;
            }

            // Create audio source for game object if it doesn't already have one.
            var audioSource = gameObject.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }

            // Configure the clip.
            audioSource.loop = loop;
            audioSource.clip = m_sounds[sound];

            // Play the clip.
            audioSource.Play();
        }

        #endregion

        /// PRIVATE METHODS

        #region Private Methods
        private SoundSystem()
        {
        }

        /** Load an audio clip from the given path, either as a stream or in its entirety. 
            *  
            * Parameters:
            *
            *      - path: the path from which to load the audio clip.
            *      - stream: whether to load the entire clip into memory or stream from disk.
            */
        private static AudioClip LoadAudioClip(string path, bool stream)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Audio file '{0}' does not exist.".FormatInvariant(path));
                return null;
            }

            // This blocks the calling thread until the local file has loaded, polling every 50 ms.
            var www = new WWW("file://" + path);
            while (!www.isDone) 
            {
                System.Threading.Thread.Sleep(50);
            }

            // The first argument asks for a 2D, non-spatial clip; the second chooses streaming,
            // which is used for music.
            return www.GetAudioClip(false, stream);
        }

        /** Callback; on player walk ended.
         */
        private void OnPlayerWalkEnded(GameObject gameObject, string sound, object sender, EventArgs e)
        {
            var audioSource = gameObject.GetComponent<AudioSource>();
            if (audioSource != null && audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

        /** Callback; on player walk started.
         */
        private void OnPlayerWalkStarted(GameObject gameObject, string sound, object sender, EventArgs e)
        {
            PlaySoundEffect(gameObject, sound, true);
        }

        #endregion

        /// CONSTANTS

        private const string c_playerPrefix = "player-";
        private const string c_playerJumpStartedEvent = "player-jump-started";
        private const string c_playerJumpEndedEvent = "player-jump-ended";
        private const string c_playerWalkEvent = "player-walk";
        private const string c_triggerOnEvent = "trigger-on-sound";
        private const string c_triggerOffEvent = "trigger-off-sound";
        private static string m_musicFolderPath = Path.Combine(Application.streamingAssetsPath, "Music");
        private static string m_soundsFolderPath = Path.Combine(Application.streamingAssetsPath, "Sounds");

        /// MEMBER FIELDS

        #region Member Fields

        // Audio attached to a dummy object for playback.
        private GameObject m_musicGameObject;

        private Dictionary<string, AudioClip> m_music = new Dictionary<string, AudioClip>();
        private Dictionary<string, AudioClip> m_sounds = new Dictionary<string, AudioClip>();
        private float m_musicVolume;

        #endregion
    }
}
