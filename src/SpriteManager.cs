/*
 * Loads every Sprite under the Resources path "Sprites/" once, when the static instance is
 * created, and serves them by name through Instance. An unknown name returns null.
 */
using System.Collections.Generic;

using UnityEngine;

namespace StarTaker
{
    public class SpriteManager
    {
        public static readonly Vector2 StandardPivot = new Vector2(0.5f, 0.5f);

        public static SpriteManager Instance
        {
            get { return m_instance; }
        }

        private SpriteManager()
        {
            // Load all sprites from Unity project.
            var sprites = Resources.LoadAll<Sprite>(c_spritePath);
            
            // Add all sprites to local cache.
            foreach (var sprite in sprites)
            {
                // Dictionary.Add throws if two loaded sprites share a name.
                m_sprites.Add(sprite.name, sprite);
            }
        }

        public Sprite GetSprite(string name)
        {
            return m_sprites.ContainsKey(name) ? m_sprites[name] : null;
        }

        private Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

        private static string c_spritePath = @"Sprites/";

        private static SpriteManager m_instance = new SpriteManager();
    }
}
