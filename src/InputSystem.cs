/*
 * Turns keyboard and axis input into game actions once per frame, in Normal or Screenshot mode. In
 * Normal mode the axes set the player's movement, climb ladders, use portals in their exit
 * direction or drop through platforms, and keys trigger jumps and screenshots. In Screenshot mode
 * keys step through stored screenshots, and each shown one is raised to Game as
 * ScreenshotDrawRequested with the texture as sender. Create builds it and converts the configured
 * key names to KeyCode values.
 */
using StarTaker.Utility;
using System;
using UnityEngine;

namespace StarTaker
{
    public class InputSystem
    {
        public event EventHandler ReloadRequested;
        public event EventHandler ScreenshotDrawRequested;
        public event EventHandler PortalActivated;

        /// <summary>
        /// Starts as Normal. Update toggles it between Normal and Screenshot and leaves None
        /// unchanged.
        /// </summary>
        public InputMode Mode { get; private set; }
        public KeyCode ActivateTriggerKey
        {
            get
            {
                return m_activateTriggerKey;
            }
        }

        public enum InputMode
        {
            None,
            Normal,
            Screenshot
        }

        private InputSystem() 
        {
            Mode = InputMode.Normal;
        }

        public static InputSystem Create(Configuration.Input config)
        {
            InputSystem inputSystem = new InputSystem();

            // The checks short-circuit: the first bad key name is logged, the rest are not
            // checked, and null is returned instead of a partly mapped system.
            if (!LoadKeyMappingFromConfigurationValue(config.ActivateTriggerKey, ref inputSystem.m_activateTriggerKey) ||
                !LoadKeyMappingFromConfigurationValue(config.NextScreenshotKey, ref inputSystem.m_nextScreenshotKey) ||
                !LoadKeyMappingFromConfigurationValue(config.PreviousScreenshotKey, ref inputSystem.m_previousScreenshotKey) ||
                !LoadKeyMappingFromConfigurationValue(config.ReloadKey, ref inputSystem.m_reloadKey) ||
                !LoadKeyMappingFromConfigurationValue(config.TakeScreenshotKey, ref inputSystem.m_takeScreenshotKey) ||
                !LoadKeyMappingFromConfigurationValue(config.ToggleScreenshotViewingModeKey, ref inputSystem.m_toggleScreenshotViewingModeKey))
            {
                return null;
            }

            return inputSystem;
        }

        public void Update()
        {
            // Reload is checked in every mode before any mode handling, so it also works while
            // viewing screenshots.
            if (Input.GetKeyUp(m_reloadKey))
            {
                ReloadRequested.Raise(this);
            }

            // Set when the mode flips, so entering Screenshot mode draws the current screenshot at
            // once without waiting for a next or previous key.
            bool updateScreenshot = false;

            if (Input.GetKeyUp(m_toggleScreenshotViewingModeKey) && Mode != InputMode.None)
            {
                Mode = (Mode == InputMode.Normal) ? InputMode.Screenshot : InputMode.Normal;
                updateScreenshot = true;
            }

            switch (Mode)
            {
                case InputMode.Normal:
                    ProcessNormalInput();
                    break;
                case InputMode.Screenshot:
                    ProcessScreenshotInput(updateScreenshot);
                    break;
                case InputMode.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Indexes wrap in both directions. With no screenshots taken there is nothing to step
        /// through or draw.
        /// </summary>
        public void ProcessScreenshotInput(bool modeSwitch)
        {
            if (m_screenshotSystem.ScreenshotPaths.Count == 0)
            {
                return;
            }

            bool drawScreenshot = modeSwitch;

            // Previous wins if both keys are released in the same frame. With 3 screenshots,
            // stepping back from 0 gives 2, and stepping forward from 2 gives (2 + 1) % 3 = 0.
            if (Input.GetKeyUp(m_previousScreenshotKey))
            {
                m_currentScreenshot = (m_currentScreenshot == 0) ? m_screenshotSystem.ScreenshotPaths.Count - 1 : m_currentScreenshot - 1;
                drawScreenshot = true;
            }
            else if (Input.GetKeyUp(m_nextScreenshotKey))
            {
                m_currentScreenshot = (m_currentScreenshot + 1) % m_screenshotSystem.ScreenshotPaths.Count;
                drawScreenshot = true;
            }

            if (drawScreenshot)
            {
                // The texture is loaded from its stored path on each draw, and none is kept here.
                Texture2D screenshot = Texture2DUtility.LoadTexture(m_screenshotSystem.ScreenshotPaths[m_currentScreenshot]);
                ScreenshotDrawRequested.Raise(screenshot);
            }
        }

        /// <summary>
        /// Horizontal is handled before vertical, so a full vertical press on a ladder replaces the
        /// Left or Right movement just set with a climb. Only full deflection counts: horizontal
        /// values strictly between -1 and 1 give Movement None, and vertical ones do nothing.
        /// </summary>
        public void ProcessNormalInput()
        {
            Ladder activeLadder = Game.Instance.Map.ActiveLadder;
            Portal activePortal = Game.Instance.Map.ActivePortal;

            float horizontalAxis = Input.GetAxis(c_horizontalAxis);

            // If the player is not in the vicinity of a ladder, override the current ladder state.
            if (activeLadder == null)
            {
                Game.Instance.Player.ClimbingLadder = false;
            }

            if (horizontalAxis <= -1)
            {
                Game.Instance.Player.Movement = Player.PlayerMovement.Left;

                // Portals orient leftwards to the left.
                if (activePortal != null && activePortal.ExitDirection == Portal.PortalExitDirection.Left)
                {
                    ActivatePortal(activePortal);
                }
                
            }
            else if (horizontalAxis >= 1)
            {
                Game.Instance.Player.Movement = Player.PlayerMovement.Right;

                // Portals orient rightwards to the right.
                if (activePortal != null && activePortal.ExitDirection == Portal.PortalExitDirection.Right)
                {
                    ActivatePortal(activePortal);
                }
            }
            else
            {
                Game.Instance.Player.Movement = Player.PlayerMovement.None;
            }

            float verticalAxis = Input.GetAxis(c_verticalAxis);
            // Down goes to a nearby ladder first, then to a downward portal, and only then drops
            // through the platform, which happens only while standing on the floor.
            if (verticalAxis <= -1)
            {
                if (activeLadder != null)
                {
                    Game.Instance.Player.Movement = Player.PlayerMovement.ClimbDown;
                }
                else if (activePortal != null && activePortal.ExitDirection == Portal.PortalExitDirection.Down)
                {
                    ActivatePortal(activePortal);
                }
                else if (Game.Instance.Physics.PlayerIsOnFloor())
                {
                    Game.Instance.Physics.PlayerDropDownThroughPlatform();
                }
            }
            else if (verticalAxis >= 1)
            {
                // Only climbing up sets ClimbingLadder. Climbing down leaves the flag alone, and
                // it is cleared above once no ladder is nearby.
                if (activeLadder != null)
                {
                    Game.Instance.Player.ClimbingLadder = true;

                    Game.Instance.Player.Movement = Player.PlayerMovement.ClimbUp;
                }
                else if (activePortal != null && activePortal.ExitDirection == Portal.PortalExitDirection.Up)
                {
                    ActivatePortal(activePortal);
                }
            }

            // GetButtonDown is true only on the frame the button is pressed, so holding it does
            // not repeat the jump.
            if (Game.Instance.Physics.PlayerCanJump() && Input.GetButtonDown(c_jumpButton))
            {
                Game.Instance.Player.Jump();
            }

            // Screenshots are taken only in Normal mode, on key release.
            if (Input.GetKeyUp(m_takeScreenshotKey))
            {
                m_screenshotSystem.TakeScreenshot();
            }
        }

        /// <summary>
        /// The portal is activated first; only if it loaded the destination level does Game then
        /// save the destination portal from the event.
        /// </summary>
        private void ActivatePortal(Portal portal)
        {
            if (portal.Activate())
            {
                // The portal itself is the sender, because Game casts the sender back to Portal to
                // read its destination.
                PortalActivated.Raise(portal);
            }
        }

        #region Private Members
        /// <summary>
        /// Enum.IsDefined with a string matches member names exactly, so a numeric string such as
        /// "32" is rejected. On failure the ref target keeps its old value, and a null name makes
        /// Enum.IsDefined throw ArgumentNullException.
        /// </summary>
        private static bool LoadKeyMappingFromConfigurationValue(string configurationValue, ref KeyCode keyMapping)
        {
            if (!Enum.IsDefined(typeof(KeyCode), configurationValue))
            {
                Debug.LogError("'{0}' is not a valid KeyCode value.".FormatInvariant(configurationValue));
                return false;
            }

            keyMapping = (KeyCode)Enum.Parse(typeof(KeyCode), configurationValue);
            return true;
        }

        private const string c_horizontalAxis = "Horizontal";
        private const string c_verticalAxis = "Vertical";
        private const string c_jumpButton = "Jump";

        private KeyCode m_activateTriggerKey;
        private KeyCode m_nextScreenshotKey;
        private KeyCode m_previousScreenshotKey;
        private KeyCode m_reloadKey;
        private KeyCode m_takeScreenshotKey;
        private KeyCode m_toggleScreenshotViewingModeKey;

        /// <summary>
        /// Each InputSystem gets its own ScreenshotSystem from field initialization, and browsing
        /// starts at index 0.
        /// </summary>
        private ScreenshotSystem m_screenshotSystem = ScreenshotSystem.Create();

        private int m_currentScreenshot = 0;
        #endregion
    }
}
