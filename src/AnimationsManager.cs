/*
 * Loads a character's animations from a map file in the Animations folder and plays them by name.
 * AddAnimationsManager copies each animation object's frame list into a name-keyed dictionary and
 * then attaches a TiledAnimator to the given GameObject. AnimateLoop looks a name up and hands
 * that frame list to the animator to loop.
 */
using StarTaker.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StarTaker
{
    public class AnimationsManager
    {
        public Dictionary<string, List<AnimationFrame>> Animations { get; private set; }
        public TiledAnimator Animator { get; private set; }

        private const string c_animationsFolder = "Animations";

        public AnimationsManager()
        {
            Animations = new Dictionary<string, List<AnimationFrame>>();
        }

        public static AnimationsManager AddAnimationsManager(GameObject gameObject, string animationMapFile, string sortingLayer, int sortingIndex)
        {
            AnimationsManager animationsManager = new AnimationsManager();
            Map map = Map.Load(Path.Combine(c_animationsFolder, animationMapFile));
            foreach (MapObject animationObject in map.Animations)
            {
                // Objects with no frames are logged and left out of the dictionary, so a later
                // AnimateLoop with that name throws instead of looping nothing.
                if (animationObject.AnimationFrames == null || animationObject.AnimationFrames.Count == 0)
                {
                    Debug.LogWarning("Animation object '{0}' has no animation frames. Skipping.".FormatInvariant(animationObject.Name));
                    continue;
                }
                // Dictionary.Add throws ArgumentException if two animation objects share a name.
                animationsManager.Animations.Add(animationObject.Name, animationObject.AnimationFrames);
            }

            animationsManager.Animator = TiledAnimator.AddTileAnimator(gameObject, null, sortingLayer, sortingIndex);
            return animationsManager;
        }

        public void AnimateLoop(String name)
        {
            List<AnimationFrame> frames;
            // An unknown name throws before LoopAnimation is reached, so the animator keeps
            // playing whatever it had.
            if (!Animations.TryGetValue(name, out frames) || frames == null)
            {
                throw new ArgumentException("Animation '{0}' not found in list of animations".FormatInvariant(name));
            }

            Animator.LoopAnimation(frames);
        }
    }
}
