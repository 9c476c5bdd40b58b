// Stand-in for the Unity engine: a sprite renderer (keeps its settings, draws nothing).
namespace UnityEngine
{
    /// <summary>Would draw a sprite at the object's position.</summary>
    public class SpriteRenderer : Renderer
    {
        /// <summary>The sprite.</summary>
        public Sprite sprite { get; set; }

        /// <summary>The sorting layer's name.</summary>
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>Order within the sorting layer.</summary>
        public int sortingOrder { get; set; }
    }
}
