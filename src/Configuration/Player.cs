/*
 * Player settings from the main configuration: the animation map file plus the movement and jump
 * tuning values.
 */
namespace StarTaker.Configuration
{
    public class Player
    {
        public string AnimationFile { get; set; }
        public float JumpForce { get; set; }
        public float MaxSpeed { get; set; }
        public float MoveForce { get; set; }
        public float ClimbSpeed { get; set; }
    }
}
