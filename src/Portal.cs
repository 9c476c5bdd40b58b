using System;
using System.Timers;
using StarTaker.Utility;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// \file
    /// \brief Portal class file
    /// </summary>

    /// <summary>
    /// Portal class.
    /// </summary>
    public class Portal : MonoBehaviour
    {
        /// <summary>
        /// Portals can only exit on these 4 canonical directions (up refers to exiting the destination portal moving up, not physically).
        /// </summary>
        public enum PortalExitDirection
        {
            Left,
            Right,
            Up,
            Down
        }

        /// <summary>
        /// Destination value separator (destination is made of "<level_json_file_name> + #" + "<portal_name>").
        /// </summary>
        private const char c_destinationSeparator = '#';

        /// <summary>
        /// Portal cooldown period in milliseconds.
        /// </summary>
        private const double c_cooldownTime = 1000.0;

        /// <summary>
        /// Reference to the portal's <see cref="Map"/> instance.
        /// </summary>
        private Map m_map;

        /// <summary>
        /// Name of the level file in which the destination portal is located.
        /// </summary>
        private string m_destinationLevelFile;

        /// <summary>
        /// Portal cooldown timer.
        /// </summary>
        private Timer m_cooldown = new Timer(Portal.c_cooldownTime);

        /// <summary>
        /// Flag to indicate the portal state.
        /// </summary>
        private bool m_isActive;

        /// <summary>
        /// Prevents explicit creation of <see cref="Portal"/> instances; the class expects a <see cref="GameObject"/> that already has the component attached to it.
        /// </summary>
        private Portal()
        {
            // One-shot timer: after Start it runs once for 1000 ms and then disables itself, which
            // ends the cooldown.
            this.m_cooldown.AutoReset = false;
            this.m_cooldown.Enabled = false;
        }

        /// <summary>
        /// Gets the destination direction through which the player exits the destination map when reaching the destination portal.
        /// </summary>
        public PortalExitDirection ExitDirection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the destination portal name.
        /// </summary>
        public string DestinationPortal
        {
            get;
            private set;
        }

        /// <summary>
        /// Creates and initializes a Portal object for a <see cref="Player"/> to go from one level to another when in contact with it.
        /// </summary>
        /// <param name="gameObject">Game object to attach the script to.</param>
        /// <param name="map">Current level map.</param>
        /// <param name="exitDirection">Exit direction. Must be one of 'Left', 'Right', 'Up' or 'Down'.</param>
        /// <param name="destination">
        /// Destination portal. The string's format is destination_level_json_file_name"#"destination_portal_name".
        /// </param>
        /// <returns>The <see cref="Portal"/> instance created, or null in case of a configuration problem.</returns>
        public static Portal Create(GameObject gameObject, Map map, string exitDirection, string destination)
        {
            if (map == null)
            {
                Debug.LogError("Portal's map must not be null.");
                return null;
            }

            PortalExitDirection parsedExitDirection = PortalExitDirection.Left;
            try
            {
                // Enum.Parse is case-sensitive here and also accepts numeric strings. A null
                // exitDirection throws ArgumentNullException, which this catch also handles.
                parsedExitDirection = (PortalExitDirection)Enum.Parse(typeof(PortalExitDirection), exitDirection);
            }
            catch (ArgumentException)
            {
                Debug.LogError("The given exit direction ('{0}') is not a valid direction (must be one of 'Left', 'Right', 'Up', 'Down').".FormatInvariant(exitDirection));
                return null;
            }

            // Splits at the first '#' only, so the portal name may itself contain '#'. Either part
            // may be empty; for example "a.json#" gives an empty portal name.
            int separatorIndex = destination.IndexOf(c_destinationSeparator);
            if (separatorIndex == -1)
            {
                Debug.LogError("Portal destination must be comprised of a level file and a portal name separated by '{0}'; destination '{1}' is invalid.".FormatInvariant(c_destinationSeparator, destination));
                return null;
            }

            Portal newPortal = gameObject.AddComponent<Portal>();
            newPortal.m_map = map;
            newPortal.ExitDirection = parsedExitDirection;
            newPortal.m_destinationLevelFile = destination.Substring(0, separatorIndex);
            newPortal.DestinationPortal = destination.Substring(separatorIndex + 1);

            return newPortal;
        }

        /// <summary>
        /// Activate the destination to apply the transitioning to the destination level/portal.
        /// </summary>
        /// <returns>True if the destination level was loaded; false while inactive or cooling down.</returns>
        public bool Activate()
        {
            // Activation works only while the player's trigger overlaps this portal.
            if (!m_isActive)
            {
                Debug.LogWarning("Attempting to activate an inactive portal (player is not in the portal's range).");
                return false;
            }

            // While the cooldown runs, activation is silently ignored.
            if (this.m_cooldown.Enabled)
            {
                return false;
            }

            Game.Instance.LoadLevel(m_destinationLevelFile, this.DestinationPortal);
            return true;
        }

        /// <summary>
        /// Enable the cooldown feature.
        /// </summary>
        public void EnableCooldown()
        {
            this.m_cooldown.Start();
        }

        /// <summary>
        /// Marks the portal as the map's active portal when the player is within the portal's range.
        /// </summary>
        private void OnTriggerEnter2D()
        {
            // Any trigger entering sets this, not only the player. The most recently entered
            // portal becomes the map's active one.
            m_isActive = true;
            m_map.ActivePortal = this;
        }

        /// <summary>
        /// When the player is out of the portal's range, it's no longer necessary to reference it as the destination.
        /// </summary>
        private void OnTriggerExit2D()
        {
            m_isActive = false;
            // Clears the map's reference only if it still points here, so leaving one portal does
            // not clear another that was entered later.
            if (m_map.ActivePortal == this)
            {
                m_map.ActivePortal = null;
            }
        }
    }
}
