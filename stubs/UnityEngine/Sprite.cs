// Stand-in for the Unity engine: a sprite, a region of a texture (never drawn).
namespace UnityEngine
{
    /// <summary>A region of a texture with a pivot.</summary>
    public class Sprite : Object
    {
        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = pivot;
            this.pixelsPerUnit = pixelsPerUnit;
        }

        /// <summary>The sprite's texture.</summary>
        public Texture2D texture { get; }

        /// <summary>The region of the texture.</summary>
        public Rect rect { get; }

        /// <summary>The pivot.</summary>
        public Vector2 pivot { get; }

        /// <summary>Texture pixels per world unit.</summary>
        public float pixelsPerUnit { get; }

        /// <summary>Creates a sprite (with an empty name).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
    }
}
