using System;

namespace StarTaker.Utility
{
    /// <summary>
    /// Raising events without checking for handlers at each call.
    /// </summary>
    public static class EventExtensions
    {
        /// <summary>
        /// Raises the event with the given sender and empty arguments, when it has handlers.
        /// </summary>
        public static void Raise(this EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }
}
