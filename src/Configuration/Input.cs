/*
 * Key names read from configuration. InputSystem parses each one into a Unity KeyCode and rejects
 * any name that is not a KeyCode member.
 */
namespace StarTaker.Configuration
{
    public class Input
    {
        public string ActivateTriggerKey { get; set; }
        public string NextScreenshotKey { get; set; }
        public string PreviousScreenshotKey { get; set; }
        public string ReloadKey { get; set; }
        public string TakeScreenshotKey { get; set; }
        public string ToggleScreenshotViewingModeKey { get; set; }
    }
}
