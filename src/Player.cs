using System;
using Stateless;

namespace StarTaker
{
    /// <summary>
    /// \file
    /// \brief Player class file.
    /// </summary>

    /// <summary>
    /// Main game player class.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Player identifier.
        /// </summary>
        public const string NAME = "Player";

        /// <summary>
        /// Player's movement states.
        /// </summary>
        public enum PlayerMovement
        {
            None,
            Left,
            Right,
            ClimbUp,
            ClimbDown,
        }

        /// <summary>
        /// Player's state machine states.
        /// </summary>
        public enum PlayerState
        {
            Idle,
            MovingLeft,
            MovingRight,
            ClimbingLadder,
        }

        /// <summary>
        /// Current player's state machine.
        /// </summary>
        private StateMachine<PlayerState, PlayerMovement> m_fsm;

        /// <summary>
        /// Current player movement state.
        /// </summary>
        private PlayerMovement m_movement;

        /// <summary>
        /// Whether the player is in the process of starting a jump.
        /// </summary>
        private bool m_isStartingJump;

        /// <summary>
        /// Whether the player is in the air.
        /// </summary>
        private bool m_isJumping;

        /// <summary>
        /// Whether the player is walking.
        /// </summary>
        private bool m_isWalking;

        public Player(Configuration.Player config)
        {
            this.AnimationFile = config.AnimationFile;
            this.JumpForce = config.JumpForce;
            this.MaxSpeed = config.MaxSpeed;
            this.MoveForce = config.MoveForce;
            this.ClimbSpeed = config.ClimbSpeed;

            // The machine starts Idle. A trigger that a state neither permits nor ignores throws;
            // the Movement setter never fires a value equal to the current one.
            m_fsm = new StateMachine<PlayerState, PlayerMovement>(PlayerState.Idle);

            // Idle's OnEntry raises MoveEnded (and ends a walk) whenever None is fired from a
            // moving or climbing state.
            this.m_fsm.Configure(PlayerState.Idle)
                .Ignore(PlayerMovement.None)
                .OnEntry(() => this.OnMoveEnded())
                .Permit(PlayerMovement.Left, PlayerState.MovingLeft)
                .Permit(PlayerMovement.Right, PlayerState.MovingRight)
                .Permit(PlayerMovement.ClimbUp, PlayerState.ClimbingLadder)
                .Permit(PlayerMovement.ClimbDown, PlayerState.ClimbingLadder);
            this.m_fsm.Configure(PlayerState.MovingLeft)
                .Ignore(PlayerMovement.Left)
                .OnEntry(() => this.OnMoveStarted())
                .Permit(PlayerMovement.Right, PlayerState.MovingRight)
                .Permit(PlayerMovement.None, PlayerState.Idle)
                .Permit(PlayerMovement.ClimbUp, PlayerState.ClimbingLadder)
                .Permit(PlayerMovement.ClimbDown, PlayerState.ClimbingLadder);
            this.m_fsm.Configure(PlayerState.MovingRight)
                .Ignore(PlayerMovement.Right)
                .OnEntry(() => this.OnMoveStarted())
                .Permit(PlayerMovement.Left, PlayerState.MovingLeft)
                .Permit(PlayerMovement.None, PlayerState.Idle)
                .Permit(PlayerMovement.ClimbUp, PlayerState.ClimbingLadder)
                .Permit(PlayerMovement.ClimbDown, PlayerState.ClimbingLadder);
            // Switching between ClimbUp and ClimbDown stays in ClimbingLadder without re-entering,
            // so no new MoveStarted is raised.
            this.m_fsm.Configure(PlayerState.ClimbingLadder)
                .Ignore(PlayerMovement.ClimbUp)
                .Ignore(PlayerMovement.ClimbDown)
                .OnEntry(() => this.OnMoveStarted())
                .Permit(PlayerMovement.None, PlayerState.Idle)
                .Permit(PlayerMovement.Right, PlayerState.MovingRight)
                .Permit(PlayerMovement.Left, PlayerState.MovingLeft);
        }

        public event EventHandler MoveStarted;

        public event EventHandler MoveEnded;

        public event EventHandler JumpStarted;

        public event EventHandler JumpEnded;

        public event EventHandler WalkStarted;

        public event EventHandler WalkEnded;

        public PlayerMovement Movement
        {
            get
            {
                return m_movement;
            }
            set
            {
                if (m_movement != value)
                {
                    // Fire comes before the field is stored, so entry callbacks still read the old
                    // Movement. If Fire throws, m_movement stays unchanged.
                    this.m_fsm.Fire(value);
                    m_movement = value;
                }
            }
        }

        public PlayerState State
        {
            get
            {
                return this.m_fsm.State;
            }
        }

        public string AnimationFile
        {
            get;
            private set;
        }

        public float JumpForce
        {
            get;
            private set;
        }

        public float MaxSpeed
        {
            get;
            private set;
        }

        public float MoveForce
        {
            get;
            private set;
        }

        public float ClimbSpeed
        {
            get;
            private set;
        }

        public bool ClimbingLadder
        {
            get;
            set;
        }

        public void Jump()
        {
            this.StartJump();
        }

        public void Update()
        {
            UnityEngine.Transform platformTransform = Game.Instance.Physics.GetPlatformUnderPlayerTransform();
            // Parenting to the platform under the player makes the player follow moving platforms.
            // With nothing under the player, it detaches to the scene root.
            Game.Instance.Scene.GetPlayerGameObject().transform.parent = platformTransform ? platformTransform : null;
            bool isColliding = platformTransform != null;

            // At the start of a jump the player is still touching the ground, so mask the colliding state until they leave it.
            if (m_isStartingJump && (!isColliding))
            {
                m_isStartingJump = false;
            }

            if (!m_isStartingJump)
            {
                // State 'WalkStarted' logic.
                if (this.State == PlayerState.MovingLeft || this.State == PlayerState.MovingRight)
                {
                    if (!m_isWalking && isColliding)
                    {
                        this.StartWalk();
                    }

                    // Walking off a ledge ends the walk but does not start a jump.
                    if (m_isWalking && (!isColliding)) // Walking ended in the air. End walk state.
                    {
                        this.EndWalk();
                    }
                }
                else
                {
                    // State 'JumpEnded' logic.
                    if (m_isJumping && isColliding)
                    {
                        this.EndJump();
                    }
                }
            }
        }

        private void OnMoveStarted()
        {
            StarTaker.Utility.EventExtensions.Raise(this.MoveStarted, this);

            // If the move started while the player is grounded, it's a walk. Otherwise it's the air normal movement.
            if ((!this.ClimbingLadder) && Game.Instance.Physics.PlayerIsOnFloor())
            {
                this.StartWalk();
            }
        }

        private void OnMoveEnded()
        {
            StarTaker.Utility.EventExtensions.Raise(this.MoveEnded, this);

            // If the move ended while walking, the walk ends as well.
            if (m_isWalking)
            {
                this.EndWalk();
            }
        }

        private void StartJump()
        {
            // Transition between walking and jumping, or idle and jumping.
            if (m_isWalking)
            {
                this.EndWalk();
            }

            Utility.EventExtensions.Raise(this.JumpStarted, this);

            m_isJumping = true;
            // Masks the grounded state in Update until the player has left the floor.
            m_isStartingJump = true;
        }

        private void EndJump()
        {
            m_isJumping = false;
            Utility.EventExtensions.Raise(this.JumpEnded, this);
        }

        private void StartWalk()
        {
            // Transition between jumping and walking (landing after a jump).
            if (m_isJumping)
            {
                this.EndJump();
            }

            Utility.EventExtensions.Raise(this.WalkStarted, this);
            m_isWalking = true;
        }

        private void EndWalk()
        {
            m_isWalking = false;
            Utility.EventExtensions.Raise(this.WalkEnded, this);
        }
    }
}
