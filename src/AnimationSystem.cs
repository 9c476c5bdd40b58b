/*
 * Switches the player's looping animation to follow movement. Setup builds an AnimationsManager on
 * the player's GameObject from the player's animation file, starts the Idle loop and subscribes to
 * the player's move events. After that, MoveStarted switches to the Run loop and MoveEnded
 * switches back to Idle. Create returns an instance that has no manager and no subscriptions until
 * Setup is called.
 */
using System;

namespace StarTaker
{
    public class AnimationSystem
    {
        private AnimationsManager m_playerAnimationsManager;

        private AnimationSystem() { }

        private const string c_playerRunAnimation =  "Run";
        private const string c_playerIdleAnimation = "Idle";

        public static AnimationSystem Create(Configuration.Animation config)
        {
            return new AnimationSystem();
        }

        public void Setup(Player player, UnityEngine.GameObject gameObject)
        {
            // Game.Instance.Scene must already be assigned, because the sorting layer is read from
            // it. The sorting index is 0.
            m_playerAnimationsManager = AnimationsManager.AddAnimationsManager(gameObject, player.AnimationFile, Game.Instance.Scene.GetPlayerSortingLayer(), 0);
            m_playerAnimationsManager.AnimateLoop(c_playerIdleAnimation);

            player.MoveStarted += OnPlayerMoveStarted;
            player.MoveEnded += OnPlayerMoveEnded;
        }

        private void OnPlayerMoveEnded(object sender, EventArgs e)
        {
            m_playerAnimationsManager.AnimateLoop(c_playerIdleAnimation);
        }

        private void OnPlayerMoveStarted(object sender, EventArgs e)
        {
            m_playerAnimationsManager.AnimateLoop(c_playerRunAnimation);
        }
    }
}
