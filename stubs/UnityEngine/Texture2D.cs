// Stand-in for the Unity engine: a 2D texture (only its size is kept).
namespace UnityEngine
{
    /// <summary>A 2D texture; only its size is kept.</summary>
    public class Texture2D : Texture
    {
        /// <summary>Creates a texture of the given size.</summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from PNG data; false if it isn't a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            if (!Png.TryReadSize(data, out int w, out int h))
            {
                return false;
            }
            width = w;
            height = h;
            return true;
        }
    }
}
