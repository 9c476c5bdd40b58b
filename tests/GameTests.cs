/*
 * Drives the whole game through GameHost and checks what it leaves behind. Each test starts from a
 * save, either the default one or the small inline level2 save at the end, and runs a number of
 * frames with keys held. It then checks scene objects found by name, the player's state and
 * sprite, the log lines gathered in GameHost.Output, and the save file on disk. Sounds show up in
 * that log as "[Speaker] ... plays ..." lines, and drawing shows up as "DrawTexture" lines, which
 * LastDrawing reads. Every test but the last calls GameHost.Start before reading Game.Instance or
 * the scene; the last calls InputSystem.Create directly.
 */
using StarTaker;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job of the game, driven by held keys from the saved start.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void StartLoadsTheSavedLevelAtItsPortalWithMusicAndTheIdleAnimation()
        {
            GameHost.Start();

            Assert.Equal("level1", Game.Instance.Map.Name);
            // Casting both positions to Vector2 compares only x and y, so a difference in z
            // between the portal and the player cannot fail the check.
            Assert.Equal((Vector2)GameObject.Find("start").transform.position, (Vector2)GameHost.Player.transform.position);
            Assert.Contains("[Speaker] Music plays level1", GameHost.Output);
            Assert.Equal("player_0", GameHost.Player.GetComponent<SpriteRenderer>().sprite.name);
            // The camera stays within the map: its left edge at the first tile's left edge.
            GameHost.AssertNear(5f * 800f / 600f - 0.5f, Camera.main.transform.position.x);
        }

        [Fact]
        public void WalkingMovesTheRunningPlayerTheWayItFacesAndTheCameraFollows()
        {
            GameHost.Start();
            // Sixty frames of holding right must leave the player between x 6 and 8, which bounds
            // the walking speed without fixing it exactly.
            GameHost.Run(60, KeyCode.RightArrow);

            Transform player = GameHost.Player.transform;
            Assert.InRange(player.position.x, 6f, 8f);
            Assert.Equal(Player.PlayerState.MovingRight, Game.Instance.Player.State);
            // Either running frame may be showing, depending on where the animation cycle stands
            // after sixty frames.
            Assert.Contains(GameHost.Player.GetComponent<SpriteRenderer>().sprite.name, new[] { "player_2", "player_3" });
            // Facing is read from the sign of the x scale: it is positive after moving right, and
            // two frames of left are enough to make it negative.
            Assert.True(player.localScale.x > 0f);
            // Exact equality means the camera's x matches the player's on this very frame, with no
            // lag.
            Assert.Equal(player.position.x, Camera.main.transform.position.x);

            GameHost.Run(2, KeyCode.LeftArrow);
            Assert.True(player.localScale.x < 0f);
        }

        [Fact]
        public void JumpingRisesOverTwoTilesAndLandsWithTheJumpSounds()
        {
            GameHost.Start();
            GameHost.Run(1, KeyCode.Space);
            // Each of the sixty keyless frames after the Space frame reports the player's height,
            // and Max keeps the highest one as the peak.
            float peak = Enumerable.Range(0, 60).Max(frame =>
            {
                GameHost.Run(1);
                return GameHost.Player.transform.position.y;
            });

            // The peak must clear y 3 while the player rests at y 1 after landing, so the jump
            // rises more than two units.
            Assert.True(peak > 3f);
            GameHost.AssertNear(1f, GameHost.Player.transform.position.y);
            Assert.Contains("[Speaker] Player plays jump", GameHost.Output);
            Assert.Contains("[Speaker] Player plays land", GameHost.Output);
        }

        [Fact]
        public void TheLadderTakesThePlayerUpToThePlatform()
        {
            GameHost.Start();
            GameHost.Run(40, KeyCode.RightArrow);
            // Five keyless frames separate the walk to the ladder from the climb.
            GameHost.Run(5);
            GameHost.Run(40, KeyCode.UpArrow);
            Assert.Equal(Player.PlayerState.ClimbingLadder, Game.Instance.Player.State);
            Assert.True(GameHost.Player.transform.position.y > 2f);

            GameHost.Run(35, KeyCode.UpArrow);
            // Holding right together with up steps off the top of the ladder onto the platform,
            // whose top the last check puts at y 4.
            GameHost.Run(30, KeyCode.UpArrow, KeyCode.RightArrow);
            GameHost.Run(10);

            Assert.InRange(GameHost.Player.transform.position.x, 6f, 8.5f);
            GameHost.AssertNear(4f, GameHost.Player.transform.position.y);
        }

        [Fact]
        public void DownDropsThePlayerThroughTheOneWayPlatformToTheGround()
        {
            GameHost.Start();
            // The player is placed 0.2 above the platform's top, and fifteen frames let it fall
            // onto it.
            GameHost.Player.transform.position = new Vector3(7f, 4.2f, 0f);
            GameHost.Run(15);
            GameHost.AssertNear(4f, GameHost.Player.transform.position.y);

            // Three frames of Down are enough to pass through the one-way platform; forty more
            // frames let the player fall to the ground at y 1.
            GameHost.Run(3, KeyCode.DownArrow);
            GameHost.Run(40);
            GameHost.AssertNear(1f, GameHost.Player.transform.position.y);
        }

        [Fact]
        public void TheLeverOpensAndClosesTheDoorWithItsSoundsAndIsSaved()
        {
            GameHost.Start();
            GameHost.Run(100, KeyCode.RightArrow);
            GameHost.Run(1, KeyCode.E);
            GameHost.Run(1);

            GameObject door = GameObject.Find("door");
            Assert.False(door.GetComponent<Collider2D>().enabled);
            Assert.False(door.GetComponent<SpriteRenderer>().enabled);
            Assert.Contains("[Speaker] lever plays switch_on", GameHost.Output);
            string save = File.ReadAllText(GameHost.SaveFile);
            // Carriage returns are stripped so the expected newline-and-indent layout matches
            // either line ending. The pattern ties the state to the entry named lever, not just to
            // any "On".
            Assert.Contains("\"name\": \"lever\",\n          \"state\": \"On\"", save.Replace("\r", ""));
            // "On" for the door goes with its collider and sprite both being off, so in the save
            // an open door is stored as On.
            Assert.Contains("\"name\": \"door\",\n          \"state\": \"On\"", save.Replace("\r", ""));

            GameHost.Run(1, KeyCode.E);
            GameHost.Run(1);
            Assert.True(door.GetComponent<Collider2D>().enabled);
            Assert.Contains("[Speaker] lever plays switch_off", GameHost.Output);
            Assert.Contains("\"name\": \"lever\",\n          \"state\": \"Off\"", File.ReadAllText(GameHost.SaveFile).Replace("\r", ""));
        }

        [Fact]
        public void ThePressurePadShowsTheBridgeWhileThePlayerStandsOnItAndIsSaved()
        {
            // This save starts in level2 at west_door, with empty target and trigger lists.
            GameHost.Start(c_level2Save);
            GameHost.Run(50, KeyCode.RightArrow);
            GameHost.Run(5);

            GameObject bridge = GameObject.Find("bridge");
            Assert.True(bridge.GetComponent<Collider2D>().enabled);
            Assert.Contains("[Speaker] pad plays switch_on", GameHost.Output);
            Assert.Contains("\"name\": \"bridge\",\n          \"state\": \"On\"", File.ReadAllText(GameHost.SaveFile).Replace("\r", ""));

            // Twenty more frames to the right carry the player off the pad, which hides the bridge
            // again and saves the pad as Off.
            GameHost.Run(20, KeyCode.RightArrow);
            Assert.False(bridge.GetComponent<Collider2D>().enabled);
            Assert.Contains("[Speaker] pad plays switch_off", GameHost.Output);
            Assert.Contains("\"name\": \"pad\",\n          \"state\": \"Off\"", File.ReadAllText(GameHost.SaveFile).Replace("\r", ""));
        }

        [Fact]
        public void TheMovingPlatformCarriesThePlayerAndTurnsBackAtItsEnd()
        {
            GameHost.Start(c_level2Save);
            Transform lift = GameObject.Find("lift").transform;
            // The player is dropped 1.2 above the lift and lands during fifteen frames; the x
            // offset from the lift is recorded after landing.
            GameHost.Player.transform.position = lift.position + new Vector3(0f, 1.2f, 0f);
            GameHost.Run(15);
            float offset = GameHost.Player.transform.position.x - lift.position.x;

            // Ninety frames track the lift's x: the highest value must be exactly 18, and ending
            // below it shows the lift turned back. The unchanged offset shows the player was
            // carried along.
            float farthest = Enumerable.Range(0, 90).Max(frame =>
            {
                GameHost.Run(1);
                return lift.position.x;
            });

            Assert.Equal(18f, farthest);
            Assert.True(lift.position.x < 18f);
            GameHost.AssertNear(offset, GameHost.Player.transform.position.x - lift.position.x);
            GameHost.AssertNear(3f, GameHost.Player.transform.position.y);
        }

        /// <summary>
        /// The other level has no save entry yet, so saving there adds one.
        /// </summary>
        [Fact]
        public void ThePortalLoadsTheOtherLevelAtItsDestinationAndIsSaved()
        {
            GameHost.Start();
            // The player is placed at x 25, and thirty frames of walking right take it into the
            // portal to the other level.
            GameHost.Player.transform.position = new Vector3(25f, 1f, 0f);
            GameHost.Run(30, KeyCode.RightArrow);

            Assert.Equal("level2", Game.Instance.Map.Name);
            Assert.Equal(1f, GameObject.Find("west_door").transform.position.x);
            Assert.InRange(GameHost.Player.transform.position.x, 1f, 4f);
            string save = File.ReadAllText(GameHost.SaveFile);
            Assert.Contains("\"current-level\": \"level2\"", save);
            Assert.Contains("\"starting-portal\": \"west_door\"", save);
            Assert.Contains("\"level2\": {", save);
        }

        /// <summary>
        /// The cooldown is wall-clock time, so the frames come straight after the start.
        /// </summary>
        [Fact]
        public void APortalKeyDuringTheCooldownLoadsNothingAndSavesNothing()
        {
            GameHost.Start();
            GameHost.Run(3, KeyCode.LeftArrow);
            // The R press comes within five frames of the start, inside the cooldown, so neither a
            // load nor a save may follow it.
            GameHost.Run(1, KeyCode.R);
            GameHost.Run(1);

            Assert.Equal("level1", Game.Instance.Map.Name);
            Assert.Equal((Vector2)GameObject.Find("start").transform.position, (Vector2)GameHost.Player.transform.position);
            string save = File.ReadAllText(GameHost.SaveFile);
            Assert.Contains("\"current-level\": \"level1\"", save);
            Assert.Contains("\"starting-portal\": \"start\"", save);
        }

        [Fact]
        public void ScreenshotsAreWrittenAndViewedOneAfterAnother()
        {
            GameHost.Start();
            // Entering viewing mode, stepping next and previous, and leaving again must not log an
            // exception. The two V presses return the input to Normal mode.
            foreach (KeyCode key in new[] { KeyCode.V, KeyCode.N, KeyCode.B, KeyCode.V })
            {
                GameHost.Run(1, key);
                GameHost.Run(1);
            }
            Assert.DoesNotContain("[Exception]", GameHost.Output);
            Assert.Equal(InputSystem.InputMode.Normal, Game.Instance.Input.Mode);

            GameHost.Run(1, KeyCode.P);
            // The frame holding KeyCode.None lets go of P, so the second P counts as a new press
            // and writes screenshot_1 beside screenshot_0.
            GameHost.Run(1, KeyCode.None);
            GameHost.Run(1, KeyCode.P);
            GameHost.Run(1);
            string folder = Path.Combine(Application.streamingAssetsPath, "Screenshots");
            Assert.True(File.Exists(Path.Combine(folder, "screenshot_0.png")));
            Assert.True(File.Exists(Path.Combine(folder, "screenshot_1.png")));

            GameHost.Run(1, KeyCode.V);
            GameHost.Run(1);
            Assert.Equal(InputSystem.InputMode.Screenshot, Game.Instance.Input.Mode);
            // The drawn rectangle is the 800 by 600 screen inset by 20 on every side: 800 − 40 =
            // 760 and 600 − 40 = 560.
            Assert.EndsWith("DrawTexture screenshot_0 (20, 20, 760, 560)", LastDrawing());

            GameHost.Run(1, KeyCode.N);
            GameHost.Run(1);
            // N moves on to screenshot_1, and B then goes back to screenshot_0.
            Assert.EndsWith("DrawTexture screenshot_1 (20, 20, 760, 560)", LastDrawing());

            GameHost.Run(1, KeyCode.B);
            GameHost.Run(1);
            Assert.EndsWith("DrawTexture screenshot_0 (20, 20, 760, 560)", LastDrawing());
        }

        [Fact]
        public void AScreenshotTakesTheNextFreeNameAndOverwritesNoFile()
        {
            GameHost.Start();
            string folder = Path.Combine(Application.streamingAssetsPath, "Screenshots");
            // With screenshot_1 already taken, two shots must leave its text unchanged and produce
            // screenshot_2, so naming skips numbers that are already in use.
            File.WriteAllText(Path.Combine(folder, "screenshot_1.png"), "kept");

            for (int shot = 0; shot < 2; ++shot)
            {
                GameHost.Run(1, KeyCode.P);
                GameHost.Run(1);
            }

            Assert.Equal("kept", File.ReadAllText(Path.Combine(folder, "screenshot_1.png")));
            Assert.True(File.Exists(Path.Combine(folder, "screenshot_2.png")));
        }

        [Fact]
        public void ReloadStartsOverFromTheSaveFile()
        {
            GameHost.Start();
            GameHost.Run(30, KeyCode.RightArrow);
            // The save on disk is edited behind the game, turning every "Off" into "On". Pressing
            // R then reloads from this file, so the lever reads on, the door is open, and the
            // player is back at the start.
            File.WriteAllText(GameHost.SaveFile, File.ReadAllText(GameHost.SaveFile).Replace("\"Off\"", "\"On\""));

            GameHost.Run(1, KeyCode.R);
            GameHost.Run(1);

            Assert.Equal((Vector2)GameObject.Find("start").transform.position, (Vector2)GameHost.Player.transform.position);
            Assert.True(GameObject.Find("lever").GetComponent<Trigger>().IsOn);
            Assert.False(GameObject.Find("door").GetComponent<Collider2D>().enabled);
        }

        [Fact]
        public void AKeyNameThatIsNoKeyCodeIsReportedAndGivesNoInputSystem()
        {
            var output = new StringWriter();
            // Console output is redirected so the error that Create reports can be read back.
            System.Console.SetOut(output);
            var config = new StarTaker.Configuration.Input
            {
                ActivateTriggerKey = "E",
                NextScreenshotKey = "Banana",
                PreviousScreenshotKey = "B",
                ReloadKey = "R",
                TakeScreenshotKey = "P",
                ToggleScreenshotViewingModeKey = "V"
            };

            // A single name that is not a key code, here "Banana", makes Create return null.
            Assert.Null(InputSystem.Create(config));
            Assert.Contains("[Error] 'Banana' is not a valid KeyCode value.", output.ToString());
        }

        private static string LastDrawing()
        {
            // Output is split on newlines with trailing carriage returns trimmed, and the last
            // line containing DrawTexture is returned. Last throws if no line has drawn anything.
            return GameHost.Output.Split('\n').Select(line => line.TrimEnd('\r')).Last(line => line.Contains("DrawTexture"));
        }

        /// <summary>
        /// Holds only the level2 entry, with its current level and starting portal, so tests that
        /// use it start there with no saved trigger states.
        /// </summary>
        private const string c_level2Save = "{ \"current-level\": \"level2\", \"starting-portal\": \"west_door\", \"levels\": { \"level2\": { \"targets\": [], \"triggers\": [] } } }";
    }
}
