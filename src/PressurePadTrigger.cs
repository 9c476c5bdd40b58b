namespace StarTaker
{
    /// <summary>
    /// A pad that is on while the player stands on it.
    /// </summary>
    public class PressurePadTrigger : Trigger
    {
        private void Update()
        {
            bool pressed = Game.Instance.Physics.GetPlatformUnderPlayerTransform() == transform;
            if (pressed != IsOn)
            {
                Switch(pressed);
            }
        }
    }
}
