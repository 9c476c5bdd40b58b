using System.Collections.Generic;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// Loops animation frames on its object's sprite renderer, each shown for its duration in ms.
    /// </summary>
    public class TiledAnimator : MonoBehaviour
    {
        /// <summary>
        /// Uses the object's sprite renderer, or adds one; frames may be null, and then nothing plays
        /// until LoopAnimation.
        /// </summary>
        public static TiledAnimator AddTileAnimator(GameObject gameObject, List<AnimationFrame> frames, string sortingLayer, int sortingIndex)
        {
            SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (spriteRenderer == null)
            {
                spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }
            spriteRenderer.sortingLayerName = sortingLayer;
            spriteRenderer.sortingOrder = sortingIndex;

            TiledAnimator animator = gameObject.AddComponent<TiledAnimator>();
            animator.m_spriteRenderer = spriteRenderer;
            if (frames != null && frames.Count > 0)
            {
                animator.LoopAnimation(frames);
            }
            return animator;
        }

        /// <summary>
        /// Starts the frames from the first.
        /// </summary>
        public void LoopAnimation(List<AnimationFrame> frames)
        {
            m_frames = frames;
            m_frameIndex = 0;
            m_frameTime = 0f;
            m_spriteRenderer.sprite = frames[0].Sprite;
        }

        private void Update()
        {
            if (m_frames == null)
            {
                return;
            }

            m_frameTime += Time.deltaTime * 1000f;
            if (m_frameTime >= m_frames[m_frameIndex].Duration)
            {
                m_frameTime -= m_frames[m_frameIndex].Duration;
                m_frameIndex = (m_frameIndex + 1) % m_frames.Count;
                m_spriteRenderer.sprite = m_frames[m_frameIndex].Sprite;
            }
        }

        private SpriteRenderer m_spriteRenderer;
        private List<AnimationFrame> m_frames;
        private int m_frameIndex;
        private float m_frameTime;
    }
}
