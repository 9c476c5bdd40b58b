using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// An image layer of a map, drawn behind the tiles and moved by the parallax system.
    /// </summary>
    public class ImageLayer
    {
        public string Name { get; internal set; }

        /// <summary>
        /// Where the image's top-left corner stands, in world units.
        /// </summary>
        public float OffsetX { get; internal set; }
        public float OffsetY { get; internal set; }

        public Sprite Sprite { get; internal set; }

        /// <summary>
        /// How much the layer moves with the map: 0 stays with the camera, 1 moves with the map.
        /// </summary>
        public float ParallaxX { get; internal set; }
        public float ParallaxY { get; internal set; }

        /// <summary>
        /// Adds the component that the parallax system moves to the layer's object.
        /// </summary>
        public void AddAsComponent(GameObject gameObject)
        {
            gameObject.AddComponent<ParallaxLayer>().Layer = this;
        }
    }
}
