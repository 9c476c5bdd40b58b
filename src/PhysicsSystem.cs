using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using StarTaker.Utility;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// \file
    /// \brief PhysicsSystem class file.
    /// </summary>

    /// <summary>
    /// The physics system class.
    /// </summary>
    public class PhysicsSystem
    {
        /// <summary>
        /// Player's ground-check offset.
        /// </summary>
        private const float c_groundCheckOffset = 0.6f;

        /// <summary>
        /// Player's gravity scale.
        /// </summary>
        private const float c_gravityScale = 2.0f;

        /// <summary>
        /// Map layer to use when making colliders and rayscasting.
        /// </summary>
        private const string c_physicsLayer = "Solids";

        /// <summary>
        /// Scaling factor for rendered colliders (since Clipper works only with integers).
        /// </summary>
        private const float c_scaleFactor = 100.0f;

        /// <summary>
        /// Divisor for rendered unscaled colliders (since Clipper works only with integers).
        /// </summary>
        private const float c_scaleDivisor = (1.0f / PhysicsSystem.c_scaleFactor);

        /// <summary>
        /// Tiled tile type property.
        /// </summary>
        private const string c_typeProperty = "type";

        /// <summary>
        /// Tiled tile type property value for platform tiles.
        /// </summary>
        private const string c_platformValue = "platform";

        /// <summary>
        /// Main player rigidbody2d.
        /// </summary>
        private Rigidbody2D m_playerRigidBody;

        /// <summary>
        /// Flag that determines if the player started jumping.
        /// </summary>
        private bool m_playerJumped;

        /// <summary>
        /// Reference to game's player entity.
        /// </summary>
        private Player m_player;

        /// <summary>
        /// Reference to game's player GameObject.
        /// </summary>
        private GameObject m_playerGameObject;

        /// <summary>
        /// Player's collider.
        /// </summary>
        private BoxCollider2D m_playerCollider;

        /// <summary>
        /// Player's 1/2 collider width (taking ground check into account).
        /// </summary>
        private float m_halfPlayerWidth;

        /// <summary>
        /// Reference to the platform's collider the player is currently falling through.
        /// </summary>
        private Collider2D m_dropDownPlatformCollider;

        /// <summary>
        /// Flag that determines if the game is currently in a process of one-frame delay during dropping down through a platform.
        /// </summary>
        private bool m_inProcessDropDownDelayFrame;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhysicsSystem"/> class.
        /// </summary>
        private PhysicsSystem()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PhysicsSystem"/> class.
        /// </summary>
        /// <returns>New instance of the <see cref="PhysicsSystem"/> object.</returns>
        public static PhysicsSystem Create()
        {
            return new PhysicsSystem();
        }

        /// <summary>
        /// Sets up player's physics.
        /// </summary>
        /// <param name="player">Player entity reference.</param>
        /// <param name="gameObject">Player GameObject reference.</param>
        /// <exception cref="ArgumentException"><paramref name="player"/>'s physics are already initialized.</exception>
        public void Setup(Player player, GameObject gameObject)
        {
            // Setup may run only once per instance. A second call throws before it adds duplicate
            // components or subscribes to JumpStarted twice.
            if (m_player != null)
            {
                throw new ArgumentException("Player's physics have already been initialized!");
            }

            m_player = player;
            m_player.JumpStarted += OnPlayerJumped;

            m_playerGameObject = gameObject;

            m_playerCollider = m_playerGameObject.AddComponent<BoxCollider2D>();
            m_playerCollider.offset = new Vector2(-0.05591215f, -0.03246509f);
            m_playerCollider.size = new Vector2(0.4985943f, 0.9350698f);
            // Zero friction lets the player slide along walls instead of sticking to them while
            // pushing into them. Zero bounciness stops the player rebounding on landing.
            m_playerCollider.sharedMaterial = new PhysicsMaterial2D();
            m_playerCollider.sharedMaterial.friction = 0.0f;
            m_playerCollider.sharedMaterial.bounciness = 0.0f;
            // Half the collider width is the horizontal spread of the side ground-check rays. It
            // ignores the collider's x offset.
            m_halfPlayerWidth = m_playerCollider.size.x * 0.5f;

            m_playerRigidBody = m_playerGameObject.AddComponent<Rigidbody2D>();
            m_playerRigidBody.mass = 2.0f;
            m_playerRigidBody.drag = 0.0f;
            m_playerRigidBody.angularDrag = 1.0f;
            m_playerRigidBody.gravityScale = PhysicsSystem.c_gravityScale;
            m_playerRigidBody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            // The rigidbody is kept upright, so contacts never tip the player over.
            m_playerRigidBody.freezeRotation = true;
        }

        /// <summary>
        /// Creates colliders for a MapTile Tiled layer using the Clipper library for path processing.
        /// </summary>
        /// <param name="map">Current Map.</param>
        /// <param name="layer">Tiled tile layer object.</param>
        /// <param name="collidersRoot">Map GameObject parent in the hierarchy.</param>
        public void SetupMapTileColliders(Map map, TileLayer layer, GameObject collidersRoot)
        {
            List<List<IntPoint>> paths = new List<List<IntPoint>>();
            List<List<IntPoint>> triggerPaths = new List<List<IntPoint>>();
            List<List<IntPoint>> platformPaths = new List<List<IntPoint>>();

            foreach (Tile t in layer.Tiles)
            {
                List<IntPoint> path = GetMapTileColliderPath(t);
                if (path != null)
                {
                    // A tile whose collider has properties goes to the trigger list only when
                    // trigger_type names a defined enum value that the switch handles (Ladder).
                    // Other values make no collider at all, so these tiles never fall through to
                    // solid or platform.
                    if (t.Collider != null && !t.Collider.Properties.IsNullOrEmpty())
                    {
                        string triggerTypeString;
                        if (t.Collider.Properties.TryGetValue("trigger_type", out triggerTypeString) && Enum.IsDefined(typeof(TileCollider.ColliderTriggerType), triggerTypeString))
                        {
                            TileCollider.ColliderTriggerType triggerType = (TileCollider.ColliderTriggerType)Enum.Parse(typeof(TileCollider.ColliderTriggerType), triggerTypeString);
                            switch (triggerType)
                            {
                                case TileCollider.ColliderTriggerType.Ladder:
                                    triggerPaths.Add(path);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Tiles with no collider properties are solid unless the tile's own "type"
                        // property equals "platform".
                        if (!t.Properties.IsNullOrEmpty() && t.Properties.ContainsKey(PhysicsSystem.c_typeProperty) && t.Properties[PhysicsSystem.c_typeProperty].Equals(PhysicsSystem.c_platformValue))
                        {
                            platformPaths.Add(path);
                        }
                        else
                        {
                            paths.Add(path);
                        }
                    }
                }
            }

            // Each group is unioned on its own, so overlapping or adjacent tiles merge into one
            // polygon per connected region. Solids, ladders and platforms never merge with each
            // other.
            Clipper clipper = new Clipper();
            List<List<IntPoint>> processedPaths = new List<List<IntPoint>>();

            clipper.AddPaths(paths, PolyType.ptSubject, true);
            clipper.Execute(ClipType.ctUnion, processedPaths);
            CreateCollidersFromPaths(map, processedPaths, collidersRoot, null, false);

            // Clear is needed before each reuse: the Clipper instance keeps earlier subject paths
            // and the output list is refilled by each Execute.
            clipper.Clear();
            processedPaths.Clear();

            clipper.AddPaths(triggerPaths, PolyType.ptSubject, true);
            clipper.Execute(ClipType.ctUnion, processedPaths);
            System.Action<GameObject> createTriggerColliderComponent = (GameObject go) =>
            {
                Ladder.Create(go, map);
            };
            // Ladder colliders are triggers, and each merged ladder polygon gets its own Ladder
            // component on its GameObject.
            CreateCollidersFromPaths(map, processedPaths, collidersRoot, createTriggerColliderComponent, false);

            clipper.Clear();
            processedPaths.Clear();

            clipper.AddPaths(platformPaths, PolyType.ptSubject, true);
            clipper.Execute(ClipType.ctUnion, processedPaths);
            // Platform polygons are solid (not triggers), but one-way through a
            // PlatformEffector2D.
            CreateCollidersFromPaths(map, processedPaths, collidersRoot, null, true);
        }

        /// <summary>
        /// Creates colliders from Clipper calculated paths and parents them in the <paramref name="collidersRoot"/> object.
        /// </summary>
        /// <param name="map">Current Map.</param>
        /// <param name="paths">Set of closed paths.</param>
        /// <param name="collidersRoot">Map GameObject parent in the hierarchy.</param>
        /// <param name="createTriggerColliderComponent">Trigger creation delegate, if the collider is a trigger collider (used for <see cref="GameObject"/> setup).</param>
        /// <param name="isPlatform">The collidres are platform (one-directional) colliders.</param>
        private void CreateCollidersFromPaths(Map map, List<List<IntPoint>> paths, GameObject collidersRoot, System.Action<GameObject> createTriggerColliderComponent, bool isPlatform)
        {
            int colliderCount = 0;
            foreach (List<IntPoint> path in paths)
            {
                GameObject go = new GameObject("Collider_{0}".FormatInvariant(colliderCount));
                go.transform.SetParent(collidersRoot.transform);
                // Every generated collider goes on the Solids layer, so the ground linecasts also
                // hit ladder triggers and one-way platforms.
                go.layer = LayerMask.NameToLayer(PhysicsSystem.c_physicsLayer);

                PolygonCollider2D collider = go.AddComponent<PolygonCollider2D>();
                // Points are in the GameObject's local space, which matches map space only while
                // collidersRoot sits at the origin with no scaling.
                collider.points = path.Select(CreateVectorFromScaledPoint).ToArray();

                if (createTriggerColliderComponent != null)
                {
                    collider.isTrigger = true;
                    createTriggerColliderComponent(go);
                }

                if (isPlatform)
                {
                    PlatformEffector2D effector = go.AddComponent<PlatformEffector2D>();
                    effector.useOneWay = true;
                    // The effector acts only on colliders flagged usedByEffector, so without this
                    // line the platform blocks from every side.
                    collider.usedByEffector = true;
                }

                ++colliderCount;
            }
        }

        /// <summary>
        /// Take an object Tile and create its collider on the given GameObject.
        /// </summary>
        /// <param name="tile">Tile containing the collider information.</param>
        /// <param name="go">Game object it should be attached to.</param>
        /// <param name="isTriggerCollider">Whether the tile collider should be a trigger collider.</param>
        public void SetupObjectTileCollider(Tile tile, GameObject go, bool isTriggerCollider)
        {
            // Logs and adds nothing when the tile has no collider, so go ends up without a
            // collider.
            if (tile.Collider == null)
            {
                Debug.LogError("Expecting a tile with a valid collider for object '{0}'.".FormatInvariant(go.name));
                return;
            }

            go.layer = LayerMask.NameToLayer(PhysicsSystem.c_physicsLayer);
            if (tile.Collider.Type == TileCollider.ColliderType.Rectangle)
            {
                BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
                collider.size = new Vector2(tile.Collider.Width, tile.Collider.Height);

                if (isTriggerCollider)
                {
                    collider.isTrigger = true;
                }

                // Converts a top-left-based rectangle into a centre offset relative to a tile
                // centred at its origin, with Y flipped. For example X=0, Y=0, W=1, H=1 gives
                // offset (0, 0).
                float offsetX = tile.Collider.X - 0.5f + 0.5f * tile.Collider.Width;
                float offsetY = tile.Collider.Y + 0.5f - 0.5f * tile.Collider.Height;
                // A zero offset leaves the default untouched.
                if (offsetX != 0.0f || offsetY != 0.0f)
                {
                    collider.offset = new Vector2(offsetX, offsetY);
                }
            }
            else if (tile.Collider.Type == TileCollider.ColliderType.Polygon)
            {
                PolygonCollider2D collider = go.AddComponent<PolygonCollider2D>();
                // Re-centres points on the tile's middle and flips Y: (0, 0) becomes (-0.5, 0.5).
                collider.points = tile.Collider.Points.Select((point) => new Vector2(point.x - 0.5f, 0.5f - point.y)).ToArray();

                if (isTriggerCollider)
                {
                    collider.isTrigger = true;
                }
            }
        }

        /// <summary>
        /// Determines if the player can start a jump according to floor contact or ladder grab state.
        /// </summary>
        /// <returns>true if the player can start a jump, false if they can't.</returns>
        public bool PlayerCanJump()
        {
            if (m_player.ClimbingLadder)
            {
                return true;
            }

            return PlayerIsOnFloor();
        }

        /// <summary>
        /// Determines if the player is on the floor.
        /// </summary>
        /// <returns>true if the player is in contact with the floor, false if they aren't.</returns>
        public bool PlayerIsOnFloor()
        {
            // Uses the implicit bool conversion of RaycastHit2D, which is true only when a
            // collider was hit.
            return GetPlatformUnderPlayer();
        }

        /// <summary>
        /// Sets a flag that makes the player fall down through a platform in case the player is standing on one.
        /// </summary>
        public void PlayerDropDownThroughPlatform()
        {
            RaycastHit2D platformRaycast = GetPlatformUnderPlayer();
            // Drops only through colliders that have a PlatformEffector2D; on solid ground it does
            // nothing.
            if (platformRaycast && platformRaycast.collider.gameObject.GetComponent<PlatformEffector2D>() != null)
            {
                m_dropDownPlatformCollider = platformRaycast.collider;
                // Turning the player's collider into a trigger lets it pass through every
                // collider, not just the platform. Update restores it once contact with the
                // platform ends.
                m_playerCollider.isTrigger = true;
                // Skips the touch check for one Update, because the player still touches the
                // platform on the frame the drop starts and would otherwise turn solid again at
                // once.
                m_inProcessDropDownDelayFrame = true;
            }
        }

        public Transform GetPlatformUnderPlayerTransform()
        {
            RaycastHit2D platformRaycast = GetPlatformUnderPlayer();
            return platformRaycast ? platformRaycast.transform : null;
        }

        /// <summary>
        /// The physics system step function.
        /// </summary>
        public void Update()
        {
            // Disable gravity while the player is climbing a ladder.
            m_playerRigidBody.gravityScale = m_player.ClimbingLadder ? 0.0f : PhysicsSystem.c_gravityScale;

            if (m_player.ClimbingLadder)
            {
                // On a ladder, horizontal velocity is kept only while grounded; mid-ladder it is
                // zeroed. Vertical velocity is set directly, so it overrides physics.
                float xVelocity = PlayerIsOnFloor() ? m_playerRigidBody.velocity.x : 0.0f;
                m_playerRigidBody.velocity = new Vector2(xVelocity, (GetClimbFactor() * m_player.ClimbSpeed));
            }

            // Horizontal control runs off-ladder, or on a ladder while standing on the floor.
            if (!m_player.ClimbingLadder || PlayerIsOnFloor())
            {
                // Apply horizontal movement.
                m_playerRigidBody.AddForce(Vector2.right * GetHorizontalMovementFactor() * m_player.MoveForce);

                // Rapid deceleration for x-axis if no movement is commanded.
                if (m_player.Movement == Player.PlayerMovement.None)
                {
                    float decelerationFactor = 1.0f; // 0 means no slowdown, 1 means instant stop.
                    // With factor 1 the x velocity becomes 0 at once whenever no movement is
                    // commanded.
                    float newXVelocity = m_playerRigidBody.velocity.x * (1.0f - decelerationFactor);
                    m_playerRigidBody.velocity = new Vector2(newXVelocity, m_playerRigidBody.velocity.y);
                }

                // Apply a maximum speed limit.
                if (Mathf.Abs(m_playerRigidBody.velocity.x) > m_player.MaxSpeed)
                {
                    // The clamp keeps the direction: with MaxSpeed 5, vx -7 becomes -5.
                    m_playerRigidBody.velocity = new Vector2(Mathf.Sign(m_playerRigidBody.velocity.x) * m_player.MaxSpeed, m_playerRigidBody.velocity.y);
                }
            }

            // Apply jump.
            if (m_playerJumped)
            {
                // Jumping always lets go of the ladder first, so gravity returns on the next
                // Update.
                m_player.ClimbingLadder = false;
                // Applied as a single force in one step, not as an impulse, so the jump height
                // depends on the step length and on the mass (2).
                m_playerRigidBody.AddForce(new Vector2(0.0f, m_player.JumpForce));
                // Clearing the flag here means each JumpStarted event gives exactly one jump
                // force.
                m_playerJumped = false;
            }

            if (m_inProcessDropDownDelayFrame)
            {
                m_inProcessDropDownDelayFrame = false;
            }
            else if (m_playerCollider.isTrigger)
            {
                // When a player is in a drop-down-occurring process, if he stops touching the platform collider, it's assumed he cleared the platform collider bounds and should be back to normal.
                bool isPlayerTouchingPlatform = m_dropDownPlatformCollider.IsTouching(m_playerCollider);
                // Stays a trigger until it no longer touches the stored platform collider.
                m_playerCollider.isTrigger = isPlayerTouchingPlatform;
            }
        }

        public RaycastHit2D GetPlatformUnderPlayer()
        {
            // The rays start at the player's pivot and reach 0.6 units below it.
            Vector3 groundCheckEnd = new Vector3(m_playerGameObject.transform.position.x, m_playerGameObject.transform.position.y - PhysicsSystem.c_groundCheckOffset, m_playerGameObject.transform.position.z);

            // Ground check: center.
            RaycastHit2D hit = Physics2D.Linecast(m_playerGameObject.transform.position, groundCheckEnd, 1 << LayerMask.NameToLayer(PhysicsSystem.c_physicsLayer));

            if (!hit)
            {
                // Ground check: left.
                groundCheckEnd = new Vector3(m_playerGameObject.transform.position.x - m_halfPlayerWidth, m_playerGameObject.transform.position.y - PhysicsSystem.c_groundCheckOffset, m_playerGameObject.transform.position.z);
                hit = Physics2D.Linecast(m_playerGameObject.transform.position, groundCheckEnd, 1 << LayerMask.NameToLayer(PhysicsSystem.c_physicsLayer));
            }

            if (!hit)
            {
                // Ground check: right.
                groundCheckEnd = new Vector3(m_playerGameObject.transform.position.x + m_halfPlayerWidth, m_playerGameObject.transform.position.y - PhysicsSystem.c_groundCheckOffset, m_playerGameObject.transform.position.z);
                hit = Physics2D.Linecast(m_playerGameObject.transform.position, groundCheckEnd, 1 << LayerMask.NameToLayer(PhysicsSystem.c_physicsLayer));
            }

            return hit;
        }

        /// <summary>
        /// Callback function for when a player is jumping. Sets a flag so the jump force is applied in the next physics step.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event arguments.</param>
        private void OnPlayerJumped(object sender, EventArgs args)
        {
            // Sets a flag only; the force itself is applied in Update, so a jump requested between
            // updates is not lost.
            m_playerJumped = true;
        }

        /// <summary>
        /// Gets the horizontal movement factor for the player, according to the player's movement state.
        /// </summary>
        /// <returns>Negative if moving left, positive if moving right and zero otherwise.</returns>
        private float GetHorizontalMovementFactor()
        {
            switch (m_player.Movement)
            {
                case Player.PlayerMovement.Left:
                    return -1.0f;
                case Player.PlayerMovement.Right:
                    return 1.0f;
                case Player.PlayerMovement.None:
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Gets the ladder climb factor for the player, according to the player's movement state.
        /// </summary>
        /// <returns>Negative if climbing downwards, positive if climbing upwards and zero otherwise.</returns>
        private float GetClimbFactor()
        {
            switch (m_player.Movement)
            {
                case Player.PlayerMovement.ClimbDown:
                    return -1.0f;
                case Player.PlayerMovement.ClimbUp:
                    return 1.0f;
                case Player.PlayerMovement.None:
                case Player.PlayerMovement.Left:
                case Player.PlayerMovement.Right:
                default:
                    return 0.0f;
            }
        }

        /// <summary>
        /// Creates a Clipper IntPoint from a scaled position.
        /// </summary>
        /// <param name="x">Position's x coordinate.</param>
        /// <param name="y">Position's y coordinate.</param>
        /// <returns>IntPoint object.</returns>
        private static IntPoint CreateScaledPoint(float x, float y)
        {
            // Scales by 100 and shifts by half a tile, then truncates toward zero, so precision is
            // one hundredth of a unit. For example x = 3.0 gives 250, and x = 0.256 gives -24
            // because -24.4 truncates up, not down.
            return new IntPoint((int)(PhysicsSystem.c_scaleFactor * (x - 0.5f)), (int)(PhysicsSystem.c_scaleFactor * (y - 0.5f)));
        }

        /// <summary>
        /// Creates a Vector2 object from an IntPoint.
        /// </summary>
        /// <param name="point">IntPoint object.</param>
        /// <returns>Vector2 object.</returns>
        private static Vector2 CreateVectorFromScaledPoint(IntPoint point)
        {
            // Undoes only the scaling, not the half-tile shift from CreateScaledPoint, so collider
            // points stay offset by -0.5 on both axes. For example 250 becomes 2.5.
            return new Vector2(point.X * PhysicsSystem.c_scaleDivisor, point.Y * PhysicsSystem.c_scaleDivisor);
        }

        /// <summary>
        /// Gets a path for a MapTile collider.
        /// </summary>
        /// <param name="tile">Tiled map tile.</param>
        /// <returns>List of <see cref="IntPoint"/>s representing a path (or polygon) for the tile's collider, or null if the tile doesn't define a valid collider.</returns>
        private static List<IntPoint> GetMapTileColliderPath(Tile tile)
        {
            // Returns null for tiles with no collider or an unhandled collider type, and the
            // caller skips those tiles.
            if (tile.Collider != null)
            {
                if (tile.Collider.Type == TileCollider.ColliderType.Rectangle)
                {
                    return new List<IntPoint>
                    {
                        CreateScaledPoint(tile.X + tile.Collider.X                      , tile.Y + 1.0f + tile.Collider.Y                           ),
                        CreateScaledPoint(tile.X + tile.Collider.X                      , tile.Y + 1.0f + tile.Collider.Y - tile.Collider.Height    ),
                        CreateScaledPoint(tile.X + tile.Collider.X + tile.Collider.Width, tile.Y + 1.0f + tile.Collider.Y - tile.Collider.Height    ),
                        CreateScaledPoint(tile.X + tile.Collider.X + tile.Collider.Width, tile.Y + 1.0f + tile.Collider.Y                           )
                    };
                }
                else if (tile.Collider.Type == TileCollider.ColliderType.Polygon)
                {
                    // Polygon points use the same Y flip as rectangles: a point's y is subtracted
                    // from tile.Y + 1.0.
                    return tile.Collider.Points.Select((Vector2 point) => PhysicsSystem.CreateScaledPoint(tile.X + point.x, tile.Y + 1.0f - point.y)).ToList();
                }
            }

            return null;
        }
    }
}
