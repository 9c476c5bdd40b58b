using StarTaker.Utility;
using System;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// Camera follow with clamping to the map bounds; one instance is attached to the main camera.
    /// </summary>
    public class CameraMovement : MonoBehaviour
    {
        public event EventHandler CameraMoved;

        private CameraMovement() { }

        public static CameraMovement Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Must be called before SetupCameraForMap, which relies on the extents. Example: size 5 on
        /// a 1920x1080 screen gives a half width of about 8.89.
        /// </summary>
        public static void Initialize()
        {
            Camera.main.orthographicSize = Game.Instance.CameraSize;
            m_instance = Camera.main.gameObject.AddComponent<CameraMovement>();

            // Calculate the half height of the camera (the "extent" of the camera) as well as the aspect ratio.
            // The aspect ratio allows computing the half width. This is needed to properly compute the right bound.
            m_instance.verticalExtent = m_instance.GetComponent<Camera>().orthographicSize;
            m_instance.horizontalExtent = m_instance.verticalExtent * Screen.width / Screen.height;
        }

        /// <summary>
        /// leftBound is the lowest camera x and rightBound the highest. The 0.5 offset lines the
        /// edges up with tile centres. With half width 8.89 and a 40-wide map, x stays between
        /// 8.39 and 30.61. There is no upper limit on y.
        /// </summary>
        public void SetupCameraForMap(Map map)
        {
            // The minX and minY properties should ensure all monowidth tiles are shown, including whitespace.
            // The map.Width and map.Height allows computing the exact dimensions of the map including whitespace
            // but assumes that the left and bottom bounds are at zero. It's a weaker assumption that I'm OK with.
            leftBound = horizontalExtent + (map.CameraMinX.HasValue ? map.CameraMinX.Value : 0) - 0.5f;
            rightBound = (map.CameraMaxX.HasValue ? map.CameraMaxX.Value : map.Width) - horizontalExtent - 0.5f;
            bottomBound = verticalExtent + (map.CameraMinY.HasValue ? map.CameraMinY.Value : 0) - 0.5f;
        }

        public static void Follow(Transform follow)
        {
            m_instance.m_follow = follow;
        }

        public static Vector2 Position()
        {
            return m_instance.transform.position;
        }

        #region MonoBehaviour Methods
        private void LateUpdate()
        {
            if (m_follow != null)
            {
                // Camera movement is done in LateUpdate to avoid camera jerking.
                Vector2 followPoint = m_follow.transform.position;
                // z is set to -10 so the camera stays in front of the 2D scene.
                transform.position = new Vector3(Mathf.Clamp(followPoint.x, leftBound, rightBound), Mathf.Max(followPoint.y, bottomBound), -10);
                CameraMoved.Raise(this);
            }
        }
        #endregion

        #region Private Members
        private float verticalExtent;
        private float horizontalExtent;
        private float leftBound, rightBound, bottomBound;
        private Transform m_follow;

        // This is the singleton property. It's simpler to access it this way instead of dealing with
        // GameObject.Find on the calling side.
        private static CameraMovement m_instance;
        #endregion
    }
}
