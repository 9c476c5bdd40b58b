/*
 * Window size and fullscreen settings read from the main configuration.
 */
namespace StarTaker.Configuration
{
    public class Graphics
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public bool Fullscreen { get; set; }
    }
}
