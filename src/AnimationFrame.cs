/*
 * Pairs a sprite with a duration for one animation frame, and both are set once in the
 * constructor.
 */
using UnityEngine;

namespace StarTaker
{
    public class AnimationFrame
    {
        public AnimationFrame(Sprite sprite, int duration)
        {
            Sprite = sprite;
            Duration = duration;
        }

        public Sprite Sprite { get; private set; }
        public int Duration { get; private set; }
    }
}
