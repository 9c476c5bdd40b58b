using System;
using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// Moves the current scene's parallax layers whenever the camera moves.
    /// </summary>
    public class ParallaxSystem
    {
        private ParallaxSystem() { }

        /// <summary>
        /// The camera must exist: the scene creates it when it sets up the player.
        /// </summary>
        public static ParallaxSystem Create()
        {
            ParallaxSystem parallax = new ParallaxSystem();
            CameraMovement.Instance.CameraMoved += parallax.OnCameraMoved;
            return parallax;
        }

        /// <summary>
        /// Takes the layers of the scene's current map; runs after each level load.
        /// </summary>
        public void Setup(Scene scene)
        {
            m_layers = scene.ParallaxLayers;
        }

        private void OnCameraMoved(object sender, EventArgs args)
        {
            Vector2 cameraPosition = CameraMovement.Position();
            foreach (GameObject layer in m_layers)
            {
                layer.GetComponent<ParallaxLayer>().FollowCamera(cameraPosition);
            }
        }

        private List<GameObject> m_layers = new List<GameObject>();
    }
}
