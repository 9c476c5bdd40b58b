/*
 * Builds and tears down the Unity objects that show a level. A map parent object sits under the
 * root "Scene" object and holds the parallax backgrounds, tile layers, interactive objects and
 * colliders; the player sprite is made separately. Create finds the root object and sets the
 * screen resolution. Setup(Player) creates the player sprite and the camera follow, and Setup(Map,
 * portal) builds the map and then moves that player to the starting portal, so the player is
 * expected to exist first. CleanupMap and CleanupPlayer destroy what the two setups made, and
 * Update flips the player sprite to match its movement.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using StarTaker.Configuration;
using StarTaker.Utility;

namespace StarTaker
{
    /**
     * A scene captures the current state of the current level, whether that be:
     *  - the initial state of the level;
     *  - after some player progress has been made in the level; or,
     *  - after the player has completed the level.
     */
    public class Scene
    {
        /// PROPERTIES

        public List<GameObject> ParallaxLayers
        {
            // The live list filled by Setup(Map, ...); CleanupMap replaces it with a new list
            // rather than clearing it.
            get { return m_parallaxLayerGameObjects; }
        }

        public Map Map
        {
            // Set at the start of Setup(Map, ...), before any of the map's objects are built, so
            // it holds the new map even if later steps log errors.
            get { return m_map; }
        }

        /// PUBLIC METHODS

        #region Public Methods

        /** Create a scene to render to.
         *  
         *  Parameters:
         *  
         *      - graphics: graphics settings.
         */
        public static Scene Create(StarTaker.Configuration.Graphics graphics)
        {
            // Create the (only) scene object in the game.
            var scene = new Scene();

            // Apply the screen resolution.
            UnityEngine.Screen.SetResolution(graphics.Width, graphics.Height, graphics.Fullscreen);
            // The constructor runs first and throws if the root object is missing, so in that case
            // the resolution is never changed.
            return scene;
        }

        /** Remove the map and clean up all related visuals.
         */
        public void CleanupMap()
        {
            // Destroy all map visuals and parallax layers.
            UnityEngine.Object.Destroy(m_mapGameObject);
            // Destroying the map parent also destroys its children: backgrounds, tile layers,
            // objects and colliders. One Destroy call therefore removes the whole map.
            m_mapGameObject = null;
            // The parallax objects were children of the destroyed map parent. A fresh list drops
            // the references to them, while a list obtained earlier through ParallaxLayers keeps
            // its old entries.
            m_parallaxLayerGameObjects = new List<GameObject>();
        }

        /// <summary>
        /// Undoes Setup(Player). The camera is moved under the root scene object, keeping its world
        /// position, before the player is destroyed. If the camera had been placed beneath the
        /// player object, this keeps it from being destroyed along with the player.
        /// </summary>
        public void CleanupPlayer()
        {
            // Move camera outside map parent object.
            UnityEngine.Camera.main.transform.SetParent(m_scene.transform, true);
            // Recentres the camera on x and y zero but keeps its current z.
            UnityEngine.Camera.main.transform.position = new Vector3(0f, 0f,
                UnityEngine.Camera.main.transform.position.z);

            // Destroy player visuals.
            UnityEngine.Object.Destroy(m_playerGameObject);
        }

        /// Getters

        public GameObject GetPlayerGameObject()
        {
            return m_playerGameObject;
        }

        public string GetPlayerSortingLayer()
        {
            // Setup(Player) gives the player sprite this sorting layer; map objects use the
            // Background, Environment or Foreground layers instead.
            return c_playerSortingLayer;
        }

        public GameObject GetGameObject(string name)
        {
            // GameObject.Find searches the loaded scene by name and returns null when no active
            // object matches.
            return GameObject.Find(name);
        }

        /** Create visuals for a new player, attach the main camera to it.
            *
            *  Parameters:
            *      - player: the player for whom to create visuals.
            */
        public void Setup(Player player)
        {
            // Assert.
            if (m_playerGameObject != null)
            {
                // Guards against a second player sprite and a second camera follow being created.
                throw new System.ArgumentException("Player visuals have already been initialized!");
            }

            // Create visuals.
            var playerVisualsGameObject = new GameObject(Player.NAME);
            var playerSpriteRenderer = playerVisualsGameObject.AddComponent<SpriteRenderer>();
            // GetSprite returns null for an unknown name, and a renderer with a null sprite draws
            // nothing.
            playerSpriteRenderer.sprite = SpriteManager.Instance.GetSprite("player");
            playerSpriteRenderer.sortingLayerName = c_playerSortingLayer;
            // Stored so that MovePlayerToPortal, Update and CleanupPlayer can reach the player
            // object.
            m_playerGameObject = playerVisualsGameObject;

            // Attach main camera to player.
            CameraMovement.Initialize();
            // CameraMovement is initialized here, before Setup(Map, ...) calls
            // CameraMovement.Instance to size the camera for a map.
            CameraMovement.Follow(m_playerGameObject.transform);
        }

        /** Creates a visual representation only of the given map.
            *
            * Parameters:
            *  - map: the map object.
            *  - startingPortal: the name of the portal at which to place the player when loading the level.
            */
        public void Setup(Map map, string startingPortal)
        {
            // Assert.
            if (m_mapGameObject != null)
            {
                // Maps are compared through the name of the stored parent object, which Setup
                // gives the map's own name. The same map twice is skipped. A different map is
                // built alongside the old one with only a warning.
                if (m_mapGameObject.name == map.Name)
                {
                    Debug.LogError("Attempting to initialize visuals for map '{0}' more than once; skipping operation.".FormatInvariant(map.Name));
                    return;
                }
                else
                {
                    Debug.LogWarning("Initializing visuals for a new map when the old map hasn't yet been cleaned up properly.");
                }
            }

            // Assigned before any building, whereas m_mapGameObject is stored only once building
            // is finished.
            m_map = map;

            // Setup map's parent object.
            var mapParentObject = new GameObject(map.Name);
            // Everything built below is parented under this object, named after the map, so
            // CleanupMap can remove it all at once.
            mapParentObject.transform.SetParent(m_scene.transform);

            // Setup parallax layers in the background.
            var backgroundParentObject = new GameObject(c_backgroundsRootName);
            backgroundParentObject.transform.SetParent(mapParentObject.transform, true);

            // The camera will dynamically adjust its field of view until it meets the required size of this map's width and height (in tiles).
            CameraMovement.Instance.SetupCameraForMap(map);

            // Parallax layers take negative sorting orders on the Background sorting layer, so
            // they draw behind map layers, which start at order 0 there. With three parallax
            // layers the orders are -3, -2 and -1, in list order.
            var currentSortingIndex = -map.ParallaxLayers.Count;
            foreach (var layer in map.ParallaxLayers)
            {
                var backgroundLayerObject = new GameObject(layer.Name);
                backgroundLayerObject.transform.position = new Vector2(layer.OffsetX, layer.OffsetY);
                // With worldPositionStays set to true, the offset just assigned is kept as the
                // world position.
                backgroundLayerObject.transform.SetParent(backgroundParentObject.transform, true);

                var spriteRenderer = backgroundLayerObject.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = layer.Sprite;
                spriteRenderer.sortingOrder = currentSortingIndex;
                spriteRenderer.sortingLayerName = Scene.c_backgroundSortingLayer;

                layer.AddAsComponent(backgroundLayerObject);
                // Recorded so that callers of ParallaxLayers can reach each background object.
                m_parallaxLayerGameObjects.Add(backgroundLayerObject);
                ++currentSortingIndex;
            }

            // Setup map layers and the environment.
            var sortingLayerName = c_backgroundSortingLayer;
            // Map layers before the layer named "Environment" use the Background sorting layer
            // with orders counting up from 0. The Environment layer gets its own sorting layer,
            // and the first layer after it switches to Foreground and restarts at 0. For layers A,
            // B, Environment, C, D the results are Background 0, Background 1, Environment 2,
            // Foreground 0, Foreground 1.
            var sortingLayerIndex = 0;
            foreach (var layer in map.Layers)
            {
                var layerObject = new GameObject("{0}".FormatInvariant(layer.Name));
                layerObject.transform.SetParent(mapParentObject.transform);

                // The environment layer's name is also used as its sorting layer name.
                if (layer.Name == Scene.c_environmentLayerName)
                {
                    sortingLayerName = Scene.c_environmentLayerName;
                }
                else if (sortingLayerName == Scene.c_environmentLayerName)
                {
                    // Only the first layer after Environment takes this branch, because
                    // sortingLayerName stays Foreground from then on.
                    sortingLayerName = c_foregroundSortingLayer;
                    sortingLayerIndex = 0;
                }

                var tileIndex = 0;
                foreach (var tile in layer.Tiles)
                {
                    // Tiles are numbered within each layer, so the same tile names repeat across
                    // layers.
                    var tileObject = new GameObject("Tile_{0}".FormatInvariant(tileIndex));
                    tileObject.transform.position = new Vector2(tile.X, tile.Y);
                    tileObject.transform.SetParent(layerObject.transform, true);

                    // A tile with animation frames gets an animator, a tile with only a sprite
                    // gets a plain renderer, and a tile with neither gets no renderer.
                    SetupTileSprite(tile, tileObject, sortingLayerName, sortingLayerIndex);
                    ++tileIndex;
                }
                ++sortingLayerIndex;
            }

            // Setup items in the scene, such as objects the player can interact with or obstructions in the environment.
            var mapObjectsParentObject = new GameObject("Objects");
            // Interactive objects all draw on the Environment sorting layer at order 0, whatever
            // the map's layer order.
            mapObjectsParentObject.transform.SetParent(mapParentObject.transform);
            // Triggers are built before targets, because each target looks up its trigger by name
            // with GameObject.Find.
            foreach (var item in map.Triggers)
            {
                var object_ = new GameObject(item.Name);
                object_.transform.position = new Vector2(item.X,
                    item.Y);
                object_.transform.SetParent(mapObjectsParentObject.transform, true);

                // Setup visuals.
                SetupTileSprite(item, object_, Scene.c_environmentLayerName, 0);

                // Setup collider.
                Game.Instance.Physics.SetupObjectTileCollider(item, object_, false);

                // Setup trigger type.
                Trigger trigger = null;
                // Enum.Parse throws ArgumentException when the type string names no TriggerType
                // member.
                switch ((MapObject.TriggerType)System.Enum.Parse(typeof(MapObject.TriggerType),
                    item.Type))
                {
                    case MapObject.TriggerType.Lever:
                        trigger = object_.AddComponent<LeverTrigger>();
                        break;

                    case MapObject.TriggerType.PressurePad:
                        trigger = object_.AddComponent<PressurePadTrigger>();
                        break;

                    default:
                        Debug.LogError("Unrecognized trigger type '{0}".FormatInvariant(item.Type));
                        // continue skips Init and the sound handlers for this object, but its
                        // sprite and collider stay in place.
                        continue;

                }
                trigger.Init(item.Properties);

                // Add sound effect event handlers, if any.
                if (item.Properties.ContainsKey(c_triggerOnSound))
                {
                    // The property value is passed on as the sound name. SoundSystem maps this
                    // event name to the trigger's TurnedOn event.
                    Game.Instance.Sound.AddSoundEventHandler(c_triggerOnSound, object_, item.Properties[c_triggerOnSound]);
                }

                if (item.Properties.ContainsKey(c_triggerOffSound))
                {
                    Game.Instance.Sound.AddSoundEventHandler(c_triggerOffSound, object_, item.Properties[c_triggerOffSound]);
                }
            }

            foreach (var item in map.Targets)
            {
                var object_ = new GameObject(item.Name);
                object_.transform.position = new Vector2(item.X,
                    item.Y);
                object_.transform.SetParent(mapObjectsParentObject.transform, true);

                // Setup visuals.
                SetupTileSprite(item, object_, Scene.c_environmentLayerName, 0);

                // Setup collider.
                Game.Instance.Physics.SetupObjectTileCollider(item, object_, false);

                // Get target's trigger.
                if (!item.Properties.ContainsKey(Scene.c_triggerNameProperty))
                {
                    Debug.LogError("Targets must have a custom property named '{0}'.".FormatInvariant(Scene.c_triggerNameProperty));
                    continue;
                }
                // The trigger_name value must equal the name of an active object, normally one of
                // the triggers built above.
                var triggerName = item.Properties[Scene.c_triggerNameProperty];
                var triggerObject = GameObject.Find(triggerName);
                if (triggerObject == null)
                {
                    Debug.LogError("Failed to locate target's trigger object '{0}'.".FormatInvariant(triggerName));
                    // A target whose trigger cannot be found keeps its sprite and collider but
                    // gets no target behaviour.
                    continue;
                }

                // Setup target type.
                switch ((MapObject.TargetType)System.Enum.Parse(typeof(MapObject.TargetType),
                    item.Type))
                {
                    case MapObject.TargetType.OnOff:
                        // The Trigger component is taken from the found object and handed to the
                        // target together with the target's properties.
                        OnOffTarget.AddComponent(object_, triggerObject.GetComponent<Trigger>(), item.Properties);
                        break;

                    default:
                        Debug.LogError("Unrecognized target type '{0}".FormatInvariant(item.Type));
                        continue;
                }
            }

            foreach (var item in map.MovingObjects)
            {
                var object_ = new GameObject(item.Name);
                object_.transform.position = new Vector2(item.X,
                    item.Y);
                object_.transform.SetParent(mapObjectsParentObject.transform, true);

                // Setup visuals.
                SetupTileSprite(item, object_, Scene.c_environmentLayerName, 0);

                // Setup collider.
                Game.Instance.Physics.SetupObjectTileCollider(item, object_, false);

                // Setup moving object logic.
                var movingObject = object_.AddComponent<MovingObject>();
                // Init reads the moving object's settings from its custom properties.
                movingObject.Init(item.Properties);
            }

            // Setup portals.
            GameObject startingPortalGameObject = null;
            foreach (var item in map.Portals)
            {
                // A portal missing either required property is skipped before any GameObject is
                // created for it.
                if (!item.Properties.ContainsKey(c_exitDirectionProperty))
                {
                    Debug.LogError("Portals must have a custom property named '{0}'.".FormatInvariant(c_exitDirectionProperty));
                    continue;
                }

                if (!item.Properties.ContainsKey(c_destinationProperty))
                {
                    Debug.LogError("Portals must have a custom property named '{0}'.".FormatInvariant(c_destinationProperty));
                    continue;
                }

                // Setup visuals.
                var object_ = new GameObject(item.Name);
                object_.transform.position = new Vector2(item.X, item.Y);
                object_.transform.SetParent(mapObjectsParentObject.transform, true);
                SetupTileSprite(item, object_, Scene.c_environmentLayerName, 0);

                // Setup collider.
                Game.Instance.Physics.SetupObjectTileCollider(item, object_, true);

                // Setup portal.
                Portal.Create(object_, map, item.Properties[c_exitDirectionProperty],
                    item.Properties[c_destinationProperty]);

                // Keep track of starting portal.
                if (item.Name == startingPortal)
                {
                    // If several portals have the starting name, the last one in the list is the
                    // one used.
                    startingPortalGameObject = object_;
                }
            }

            // Setup environment colliders.
            var environmentLayer = map.Layers.Where(layer => layer.Name == Scene.c_environmentLayerName)
                .FirstOrDefault();
            // FirstOrDefault returns null when no layer is named "Environment", and then no
            // colliders parent and no tile colliders are made.
            if (environmentLayer != null)
            {
                var collidersParentObject = new GameObject(c_collidersRootName);
                collidersParentObject.transform.SetParent(mapParentObject.transform, true);

                Game.Instance.Physics.SetupMapTileColliders(map, environmentLayer, collidersParentObject);
            }

            // Stored only after building. CleanupMap destroys this object, and the duplicate check
            // at the top compares against its name.
            m_mapGameObject = mapParentObject;

            // Move player to destination portal, if there is one.
            if (startingPortalGameObject != null)
            {
                // MovePlayerToPortal reads m_playerGameObject, so Setup(Player) must already have
                // run.
                MovePlayerToPortal(map, startingPortalGameObject);
            }
            else
            {
                // When no portal matches, the map stays built and the player stays where it was.
                Debug.LogError("Starting portal '{0}' was not found for level '{1}'.".FormatInvariant(startingPortal,
                    map.Name));
            }
        }

        /// <summary>
        /// Flips the sprite horizontally by negating localScale.x. Moving Left with an x scale of 1
        /// gives -1. When movement is neither Left nor Right, or already matches the facing, the
        /// scale is left unchanged.
        /// </summary>
        public void Update()
        {
            if (PlayerIsFacingOppositeDirectionOfMovement())
            {
                var originalLocalScale = m_playerGameObject.transform.localScale;
                originalLocalScale.x *= -1;
                m_playerGameObject.transform.localScale = originalLocalScale;
            }
        }

        private bool PlayerIsFacingOppositeDirectionOfMovement()
        {
            // A positive x scale counts as facing right and a negative one as facing left; a scale
            // of exactly zero matches neither.
            return (Game.Instance.Player.Movement == Player.PlayerMovement.Left && m_playerGameObject.transform.localScale.x > 0f)
                                || (Game.Instance.Player.Movement == Player.PlayerMovement.Right && m_playerGameObject.transform.localScale.x < 0f);
        }

        #endregion

        /// PRIVATE METHODS

        #region Private Methods

        private Scene() 
        {
            // Grab a reference to the main scene game object.
            m_scene = GameObject.Find(c_sceneGameObjectName);
            // Every Scene needs this root, because map parents are placed under it and
            // CleanupPlayer moves the camera onto it.
            if (m_scene == null)
            {
                throw new System.ArgumentException("Failed to locate root scene GameObject '{0}'.".FormatInvariant(c_sceneGameObjectName));
            }
        }

        private void MovePlayerToPortal(Map map, GameObject portalGameObject)
        {
            var portal = portalGameObject.GetComponent<Portal>();
            // A portal object without a Portal component leaves the player where it is.
            if (portal != null)
            {
                // Move player to portal.
                Debug.Log("Moving player to portal '{0}' at position ({1}, {2}).".FormatInvariant(portalGameObject.name, portalGameObject.transform.position.x, portalGameObject.transform.position.y));
                // The player takes the portal's full world position, z included.
                m_playerGameObject.transform.position = portalGameObject.transform.position;

                // Enable cooldown on portal. It will be diabled again when a trigger collision exit event occurs.
                portal.EnableCooldown();
            }
        }

        private static void SetupTileSprite(Tile tile, GameObject go, string sortingLayerName,
            int sortingIndex)
        {
            // Animation frames take precedence over a static sprite. A null frame list and an
            // empty one are both treated as having no animation.
            if (tile.AnimationFrames != null && tile.AnimationFrames.Count > 0)
            {
                TiledAnimator.AddTileAnimator(go, tile.AnimationFrames, sortingLayerName,
                    sortingIndex);
            }
            else if (tile.Sprite != null)
            {
                var spriteRenderer = go.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = tile.Sprite;
                spriteRenderer.sortingLayerName = sortingLayerName;
                // sortingIndex is the order within the named sorting layer, not across layers.
                spriteRenderer.sortingOrder = sortingIndex;
            }
        }

        #endregion

        /// CONSTANTS
        private const string c_sceneGameObjectName = "Scene";
        private const string c_backgroundSortingLayer = "Background";
        private const string c_environmentSortingLayer = "Environment";
        private const string c_playerSortingLayer = "Player";
        private const string c_foregroundSortingLayer = "Foreground";
        /// <summary>
        /// Holds the same string as c_environmentSortingLayer. It is used both to find the map
        /// layer by name and as a sorting layer name.
        /// </summary>
        private const string c_environmentLayerName = "Environment";
        private const string c_physicsLayer = "Solids";
        private const string c_triggerNameProperty = "trigger_name";
        private const string c_exitDirectionProperty = "exit_direction";
        private const string c_destinationProperty = "destination";
        private const string c_backgroundsRootName = "Backgrounds";
        private const string c_collidersRootName = "Colliders";

        // Event names
        private const string c_triggerOnSound = "trigger-on-sound";
        /// <summary>
        /// These two strings are also the event names SoundSystem switches on and the property keys
        /// read from triggers.
        /// </summary>
        private const string c_triggerOffSound = "trigger-off-sound";

        /// MEMBER FIELDS
        #region Member Fields

        private List<GameObject> m_parallaxLayerGameObjects = new List<GameObject>();
        private Map m_map;
        private CameraMovement m_cameraMovement;

        // Store references to game objects for easier cleanup.
        private GameObject m_mapGameObject;
        private GameObject m_playerGameObject;
        /// <summary>
        /// The root object found by the constructor. It parents each map and receives the camera in
        /// CleanupPlayer.
        /// </summary>
        private GameObject m_scene;

        #endregion
    }
}
