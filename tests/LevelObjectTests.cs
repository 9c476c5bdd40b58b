/*
 * Starts the example scene and checks three behaviours of its level objects: restoring saved state
 * without raising events, the timing of a sprite animation, and a parallax layer following the
 * camera.
 */
using StarTaker;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The level objects' rules that the jobs rest on.
    /// </summary>
    public class LevelObjectTests
    {
        [Fact]
        public void LoadingStateRestoresATriggerAndATargetWithoutRaisingEvents()
        {
            GameHost.Start();
            Trigger lever = GameObject.Find("lever").GetComponent<Trigger>();
            OnOffTarget door = GameObject.Find("door").GetComponent<OnOffTarget>();
            bool raised = false;
            // The handler only records that an event fired, so the later assert can show that
            // loading state stays silent.
            lever.TurnedOn += (sender, args) => raised = true;

            lever.LoadFromState(new StarTaker.State.Trigger { Name = "lever", State = "On" });
            door.LoadFromState(new StarTaker.State.Target { Name = "door", State = "On" });

            Assert.False(raised);
            Assert.Equal("On", lever.SaveToState().State);
            Assert.Equal("On", door.SaveToState().State);
            // Loading the On state into the door also turns its collider off.
            Assert.False(door.GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void AnAnimatorShowsTheSecondFrameAfterTheFirstFramesDuration()
        {
            GameHost.Start();
            SpriteRenderer player = GameHost.Player.GetComponent<SpriteRenderer>();

            // Each frame run here lasts 0.02 seconds. The sprite must still be the first frame
            // after 23 frames and switch on the 24th.
            GameHost.Run(23);
            Assert.Equal("player_0", player.sprite.name);
            GameHost.Run(1);
            Assert.Equal("player_1", player.sprite.name);
        }

        [Fact]
        public void AParallaxLayerMovesByItsFactorsWithTheCamera()
        {
            GameHost.Start();
            // Holding RightArrow for 100 frames (2 seconds) moves the camera far enough that
            // camera.x > 10, so a layer that never moved would fail.
            GameHost.Run(100, KeyCode.RightArrow);

            Vector2 camera = Camera.main.transform.position;
            ImageLayer sky = Game.Instance.Map.ParallaxLayers[0];
            Vector2 position = GameObject.Find("Sky").transform.position;
            Assert.True(camera.x > 10f);
            // Expected position is the layer offset plus the camera position times a factor for
            // each axis (0.5 on x, 0.2 on y), within AssertNear's 0.05 either way.
            GameHost.AssertNear(sky.OffsetX + camera.x * 0.5f, position.x);
            GameHost.AssertNear(sky.OffsetY + camera.y * 0.2f, position.y);
        }
    }
}
