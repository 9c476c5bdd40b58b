using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// Holds an image layer's offset and parallax factors on the layer's object.
    /// </summary>
    public class ParallaxLayer : MonoBehaviour
    {
        public ImageLayer Layer { get; internal set; }

        /// <summary>
        /// Places the layer at its offset plus the camera's position times (1 - its factor).
        /// </summary>
        public void FollowCamera(Vector2 cameraPosition)
        {
            transform.position = new Vector2(Layer.OffsetX + cameraPosition.x * (1f - Layer.ParallaxX),
                                             Layer.OffsetY + cameraPosition.y * (1f - Layer.ParallaxY));
        }
    }
}
