/*
 * Acts as the Unity entry point and the hub that other systems reach through the static Instance.
 * At Start it loads the main configuration and builds the player, scene, input, sound, physics,
 * parallax and animation systems. Update drives input, scene and player each frame, FixedUpdate
 * drives physics, and OnGUI overlays a screenshot while in screenshot mode. Levels are loaded from
 * the Levels folder, and their trigger and target states are restored from the save file and
 * written back whenever a trigger changes or a portal fires. A reload request tears everything
 * down and runs the same initialization again.
 */
using StarTaker.State;
using StarTaker.Utility;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace StarTaker
{
    public class Game : MonoBehaviour
    {
        public static Game Instance
        {
            get
            {
                return m_instance;
            }
        }

        public InputSystem Input
        {
            get
            {
                return m_input;
            }
        }

        public Map Map
        {
            get
            {
                return m_map;
            }
        }

        public PhysicsSystem Physics
        {
            get
            {
                return m_physics;
            }
        }

        public Player Player
        {
            get
            {
                return m_player;
            }
        }

        public Scene Scene
        {
            get
            {
                return m_scene;
            }
        }

        public SoundSystem Sound
        {
            get
            {
                return m_sound;
            }
        }

        public float DefaultPlatformMoveSpeed
        {
            get
            {
                return m_defaultPlatformMoveSpeed;
            }
        }

        public float CameraSize
        {
            get
            {
                return m_cameraSize;
            }
        }

        /// <summary>
        /// Listeners are detached while m_map still describes the old level, and the old map is
        /// cleared before the new one is loaded and placed at the given portal. Parallax is set up
        /// from the finished scene. Trigger listeners are attached last, once the new objects
        /// exist.
        /// </summary>
        public void LoadLevel(string levelFile, string portal)
        {
            CleanupLevelListeners();

            m_scene.CleanupMap();
            // The file name is combined under the Levels folder, so "cave.tmx" becomes
            // Levels/cave.tmx.
            m_map = Map.Load(Path.Combine(c_levelFolder, levelFile));
            m_scene.Setup(m_map, portal);
            m_parallax.Setup(m_scene);

            // Nothing here stops the previous track when the new map names none.
            if (!m_map.BackgroundMusic.IsNullOrEmpty())
            {
                m_sound.PlayMusic(m_map.BackgroundMusic);
            }

            SetupLevelListeners();
        }

        #region MonoBehaviour Methods
        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// Input is read before the scene and player update, so movement set by InputSystem this
        /// frame is already in place when Player.Update runs.
        /// </summary>
        void Update()
        {
            m_input.Update();
            m_scene.Update();
            m_player.Update();
        }

        void FixedUpdate()
        {
            m_physics.Update();
        }

        /// <summary>
        /// Unity can call OnGUI more than once per frame, and the dim box and screenshot are
        /// redrawn on each call.
        /// </summary>
        void OnGUI()
        {
            if (m_input.Mode == InputSystem.InputMode.Screenshot)
            {
                DimScreen();
                GUI.DrawTexture(m_screenshotDrawRect, m_currentScreenshotTexture);
            }
        }
        #endregion

        #region Private Members   
        /// <summary>
        /// Unity creates MonoBehaviour instances itself, and this records the instance as the
        /// singleton before Start runs.
        /// </summary>
        private Game()
        {
            m_instance = this;
        }

        /// <summary>
        /// Also rerun on reload. The player GameObject must exist from scene.Setup(player) before
        /// physics and animation fetch it. m_scene must be assigned before AnimationSystem.Setup
        /// reads Game.Instance.Scene. LoadGameState comes last because loading a level uses the
        /// scene, parallax and sound.
        /// </summary>
        private void Initialize()
        {
            m_config = Configuration.MainConfiguration.Load(c_mainConfigurationFile);
            m_screenshotDrawMargin = m_config.ScreenshotDrawMargin;
            m_defaultPlatformMoveSpeed = m_config.DefaultPlatformMoveSpeed;
            m_cameraSize = m_config.CameraSize;
            m_saveGameFile = m_config.SaveGameFile;

            m_animation = AnimationSystem.Create(m_config.Animation);
            m_player = new Player(m_config.Player);
            m_scene = Scene.Create(m_config.Graphics);
            m_scene.Setup(m_player);
            m_input = InputSystem.Create(m_config.Input);
            m_sound = SoundSystem.Create(m_config.Sound);
            m_physics = PhysicsSystem.Create();
            m_parallax = ParallaxSystem.Create();
       
            m_physics.Setup(m_player, m_scene.GetPlayerGameObject());
            m_animation.Setup(m_player, m_scene.GetPlayerGameObject());

            m_input.ReloadRequested += OnReloadRequested;
            m_input.ScreenshotDrawRequested += OnScreenshotDrawRequested;
            m_input.PortalActivated += OnPortalActivated;

            // The screenshot rect insets the screen by the margin on every side, so a 1920x1080
            // screen with margin 40 gives a rect at (40, 40) sized 1840x1000. Both rects keep the
            // screen size from initialization.
            m_screenRect = new Rect(0, 0, Screen.width, Screen.height);
            m_screenshotDrawRect = new Rect(m_screenshotDrawMargin,
                                            m_screenshotDrawMargin,
                                            Screen.width - 2 * m_screenshotDrawMargin,
                                            Screen.height - 2 * m_screenshotDrawMargin);

            LoadGameState();
        }

        /// <summary>
        /// Undoes SetupLevelListeners for the current map so handlers are not attached twice. It
        /// does nothing before the first level load, and it passes over triggers with no scene
        /// object or no Trigger component, just as attaching does.
        /// </summary>
        private void CleanupLevelListeners()
        {
            if (m_map == null)
            {
                return;
            }

            foreach (MapObject trigger in m_map.Triggers)
            {
                GameObject targetObject = m_scene.GetGameObject(trigger.Name);

                if (targetObject == null)
                {
                    continue;
                }

                Trigger triggerComponent = targetObject.GetComponent<Trigger>();

                if (triggerComponent == null)
                {
                    continue;
                }

                triggerComponent.TurnedOff -= OnTriggerStateChanged;
                triggerComponent.TurnedOn -= OnTriggerStateChanged;
            }
        }

        /// <summary>
        /// Hooks OnTriggerStateChanged to both the on and off events of each trigger present in the
        /// scene.
        /// </summary>
        private void SetupLevelListeners()
        {        
            foreach (MapObject trigger in m_map.Triggers)
            {
                GameObject targetObject = m_scene.GetGameObject(trigger.Name);

                if (targetObject == null)
                {
                    continue;
                }

                Trigger triggerComponent = targetObject.GetComponent<Trigger>();

                if (triggerComponent == null)
                {
                    continue;
                }

                triggerComponent.TurnedOff += OnTriggerStateChanged;
                triggerComponent.TurnedOn += OnTriggerStateChanged;
            }     
        }

        /// <summary>
        /// Covers the whole screen with a black box behind the screenshot. The previous background
        /// colour is restored so later GUI controls are not tinted.
        /// </summary>
        private void DimScreen()
        {
            Color oldColor = GUI.backgroundColor;
            GUI.backgroundColor = Color.black;
            GUI.Box(m_screenRect, GUIContent.none);
            GUI.backgroundColor = oldColor;
        }

        /// <summary>
        /// The destination portal becomes the starting portal written to the save, so the next load
        /// spawns the player there. A sender that is not a Portal is logged and nothing is saved.
        /// </summary>
        private void OnPortalActivated(object sender, EventArgs args)
        {
            Portal portal = sender as Portal;

            if (portal != null)
            {
                m_lastUsedPortal = portal.DestinationPortal;
                SaveGameState();
            }
            else
            {
                Debug.LogError("Expected a portal object as the sender for the portal-activated event.");
            }
        }

        /// <summary>
        /// This runs inside the old InputSystem's Update. Its handlers are removed because
        /// Initialize replaces it with a new InputSystem and subscribes again.
        /// </summary>
        private void OnReloadRequested(object sender, EventArgs args)
        {
            m_scene.CleanupMap();
            m_scene.CleanupPlayer();
            m_sound.Cleanup();
            m_input.ReloadRequested -= OnReloadRequested;
            m_input.ScreenshotDrawRequested -= OnScreenshotDrawRequested;
            m_input.PortalActivated -= OnPortalActivated;

            Initialize();
        }

        /// <summary>
        /// InputSystem passes the loaded texture as the sender. Anything else leaves the previously
        /// shown texture in place.
        /// </summary>
        private void OnScreenshotDrawRequested(object sender, EventArgs args)
        {
            Texture2D screenshot = sender as Texture2D;

            if (screenshot != null)
            {
                m_currentScreenshotTexture = screenshot;
            }
        }

        /// <summary>
        /// Any trigger turning on or off writes the whole game state, including every target and
        /// trigger of the current level.
        /// </summary>
        private void OnTriggerStateChanged(object sender, EventArgs args)
        {
            SaveGameState();
        }

        /// <summary>
        /// Reads the save, loads its current level with .tmx appended (CurrentLevel "cave" loads
        /// "cave.tmx") at its starting portal, then pushes saved state into the level's objects.
        /// Targets and triggers are matched by name. A map object with no saved entry is logged and
        /// skipped, and one with no scene object or component is left as it is.
        /// </summary>
        private void LoadGameState()
        {
            m_gameState = State.Game.Load(m_saveGameFile);
            m_lastUsedPortal = m_gameState.StartingPortal;
            LoadLevel(m_gameState.CurrentLevel + c_mapFileExtension, m_gameState.StartingPortal);

            State.Level levelState = m_gameState.Levels[m_map.Name];

            foreach (MapObject targetMapObject in m_map.Targets)
            {
                // If the save lists one name twice, FirstOrDefault takes the first entry.
                State.Target targetState = levelState.Targets.FirstOrDefault(target => target.Name == targetMapObject.Name);

                if (targetState == null)
                {
                    Debug.LogError("No save game state found for target '{0}' in level '{1}'.".FormatInvariant(targetMapObject.Name, m_map.Name));
                    continue;
                }

                GameObject targetObject = m_scene.GetGameObject(targetMapObject.Name);

                if (targetObject != null)
                {
                    OnOffTarget onOffTarget = targetObject.GetComponent<OnOffTarget>();

                    if (onOffTarget != null)
                    {
                        onOffTarget.LoadFromState(targetState);
                    }
                }
            }

            foreach (MapObject triggerMapObject in m_map.Triggers)
            {
                State.Trigger triggerState = levelState.Triggers.FirstOrDefault(trigger => trigger.Name == triggerMapObject.Name);

                if (triggerState == null)
                {
                    Debug.LogError("No save game state found for trigger '{0}' in level '{1}'.".FormatInvariant(triggerMapObject.Name, m_map.Name));
                    continue;
                }

                GameObject triggerObject = m_scene.GetGameObject(triggerMapObject.Name);

                if (triggerObject != null)
                {
                    Trigger triggerComponent = triggerObject.GetComponent<Trigger>();

                    if (triggerComponent != null)
                    {
                        triggerComponent.LoadFromState(triggerState);
                    }
                }
            }
        }

        /// <summary>
        /// Records the current level and last used portal and creates the level entry if it is
        /// missing. It then upserts one state per target and trigger by name before writing the
        /// file.
        /// </summary>
        private void SaveGameState()
        {
            m_gameState.CurrentLevel = m_map.Name;
            m_gameState.StartingPortal = m_lastUsedPortal;
            if (!m_gameState.Levels.ContainsKey(m_map.Name))
            {
                m_gameState.Levels[m_map.Name] = new State.Level();
            }

            State.Level levelState = m_gameState.Levels[m_map.Name];

            foreach (MapObject targetMapObject in m_map.Targets)
            {
                GameObject targetObject = m_scene.GetGameObject(targetMapObject.Name);

                if (targetObject != null)
                {
                    OnOffTarget onOffTarget = targetObject.GetComponent<OnOffTarget>();

                    if (onOffTarget != null)
                    {
                        // FindIndex returns -1 for a new name, in which case the state is
                        // appended. Otherwise the existing entry is replaced in place, so repeated
                        // saves add no second entry for a name.
                        int index = levelState.Targets.FindIndex(t => t.Name == targetMapObject.Name);
                        if (index == -1)
                        {
                            levelState.Targets.Add(onOffTarget.SaveToState());
                        }
                        else
                        {
                            levelState.Targets[index] = onOffTarget.SaveToState();
                        }
                    }
                }
            }

            foreach (MapObject triggerMapObject in m_map.Triggers)
            {
                GameObject triggerObject = m_scene.GetGameObject(triggerMapObject.Name);

                if (triggerObject != null)
                {
                    Trigger triggerComponent = triggerObject.GetComponent<Trigger>();

                    if (triggerComponent != null)
                    {
                        int index = levelState.Triggers.FindIndex(t => t.Name == triggerMapObject.Name);
                        if (index == -1)
                        {
                            levelState.Triggers.Add(triggerComponent.SaveToState());
                        }
                        else
                        {
                            levelState.Triggers[index] = triggerComponent.SaveToState();
                        }
                    }
                }
            }        

            // The file is written on every trigger change and every handled portal activation.
            m_gameState.Save(m_saveGameFile);
        }

        private static Game m_instance;

        private Map m_map;
        private Player m_player;
        private AnimationSystem m_animation;
        private Scene m_scene;
        private InputSystem m_input;
        private SoundSystem m_sound;
        private PhysicsSystem m_physics;
        private ParallaxSystem m_parallax;

        private Configuration.MainConfiguration m_config;

        private const string c_mainConfigurationFile = "main.json";
        private const string c_levelFolder = "Levels";
        private const string c_mapFileExtension = ".tmx";


        private string m_saveGameFile;

        /// <summary>
        /// In-memory save data, loaded on each initialization and updated by SaveGameState before
        /// each write.
        /// </summary>
        private State.Game m_gameState;

        private Rect m_screenRect;
        private Rect m_screenshotDrawRect;

        /// <summary>
        /// The last texture received from InputSystem. OnGUI draws it, and it is replaced rather
        /// than cleared as the player steps through screenshots.
        /// </summary>
        private Texture2D m_currentScreenshotTexture;

        private float m_screenshotDrawMargin;

        private float m_defaultPlatformMoveSpeed;
        private float m_cameraSize;

        /// <summary>
        /// The portal where the player starts on the next load. It begins as the save's
        /// StartingPortal and changes only when a portal is activated.
        /// </summary>
        private string m_lastUsedPortal;

        #endregion
    }
}
