/*
 * Parses a Tiled XML map and its tilesets into lists from which the game builds a level. Load
 * joins the streaming assets folder to the given path and hands it to the private constructor. The
 * constructor reads the map size and pixel tile size, then the map properties, then every tileset
 * into the shared gid table m_tiles. Only then does it walk the map's child elements in document
 * order. Tile layers and tile objects look their tiles up in that table, so the tilesets have to
 * be read first.
 */
using StarTaker.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace StarTaker
{
    /// <summary>
    /// A Tiled map (.tmx) read from the streaming assets folder. A tile is one world unit, X grows
    /// right and Y up; the tile in column c and row r stands at (c, Height - 1 - r).
    /// </summary>
    public class Map
    {
        public string Name { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// Stays null when the map has no background_music property, because TryGetValue leaves its
        /// out value at default.
        /// </summary>
        public string BackgroundMusic { get; private set; }
        /// <summary>
        /// Each camera bound is null when its camera_* property is absent; a present value is
        /// parsed with the invariant culture.
        /// </summary>
        public float? CameraMinX { get; private set; }
        public float? CameraMaxX { get; private set; }
        public float? CameraMinY { get; private set; }

        public List<TileLayer> Layers { get; private set; }
        public List<ImageLayer> ParallaxLayers { get; private set; }
        /// <summary>
        /// These five lists are the same instances that the constructor's group dictionary holds,
        /// so its AddRange fills them directly.
        /// </summary>
        public List<MapObject> Triggers { get; private set; }
        public List<MapObject> Targets { get; private set; }
        public List<MapObject> MovingObjects { get; private set; }
        public List<MapObject> Portals { get; private set; }
        public List<MapObject> Animations { get; private set; }

        /// <summary>
        /// Set by a portal while the player is in it.
        /// </summary>
        public Portal ActivePortal { get; set; }

        /// <summary>
        /// Set by a ladder while the player is in it.
        /// </summary>
        public Ladder ActiveLadder { get; set; }

        /// <summary>
        /// The path is relative to the streaming assets folder; the paths inside the file are
        /// relative to the file that names them. A file that can't be read gives an
        /// ArgumentException.
        /// </summary>
        public static Map Load(string path)
        {
            // Only IOException is wrapped; malformed XML or a missing required attribute surfaces
            // as its own exception type.
            try
            {
                return new Map(Path.Combine(Application.streamingAssetsPath, path));
            }
            catch (IOException e)
            {
                throw new ArgumentException("Map file {0} failed to load with error '{1}'.".FormatInvariant(path, e.Message));
            }
        }

        #region Private Members
        private Map(string filePath)
        {
            XElement map = XDocument.Load(filePath).Root;
            string folder = Path.GetDirectoryName(filePath);

            Name = Path.GetFileNameWithoutExtension(filePath);
            // The explicit XAttribute casts throw when the attribute is missing, so width, height,
            // tilewidth and tileheight are all required.
            Width = (int)map.Attribute("width");
            Height = (int)map.Attribute("height");
            // The pixel size of one grid cell; object and image-layer pixel positions are divided
            // by it, so x = 48 on a 16-pixel map gives 3.
            m_tileWidth = (float)map.Attribute("tilewidth");
            m_tileHeight = (float)map.Attribute("tileheight");

            Dictionary<string, string> properties = ReadProperties(map);
            string backgroundMusic;
            properties.TryGetValue(c_backgroundMusicProperty, out backgroundMusic);
            BackgroundMusic = backgroundMusic;
            CameraMinX = properties.GetFloat(c_cameraMinXProperty);
            CameraMaxX = properties.GetFloat(c_cameraMaxXProperty);
            CameraMinY = properties.GetFloat(c_cameraMinYProperty);

            Layers = new List<TileLayer>();
            ParallaxLayers = new List<ImageLayer>();
            Triggers = new List<MapObject>();
            Targets = new List<MapObject>();
            MovingObjects = new List<MapObject>();
            Portals = new List<MapObject>();
            Animations = new List<MapObject>();
            // Maps each Tiled group name to the property's list. Groups with any other name are
            // skipped below.
            var objectGroups = new Dictionary<string, List<MapObject>>
            {
                { "Triggers", Triggers },
                { "Targets", Targets },
                { "MovingObjects", MovingObjects },
                { "Portals", Portals },
                { "Animations", Animations }
            };

            // Tilesets load before any layer because ReadTileLayer and ReadObject index m_tiles by
            // gid. A gid with no tileset throws KeyNotFoundException.
            foreach (XElement tileset in map.Elements("tileset"))
            {
                LoadTileset(tileset, folder);
            }

            // Keeps document order, so Layers and ParallaxLayers follow Tiled's stacking. Tileset
            // elements match no branch here and are skipped.
            foreach (XElement element in map.Elements())
            {
                List<MapObject> objects;
                if (element.Name == "layer")
                {
                    Layers.Add(ReadTileLayer(element));
                }
                else if (element.Name == "imagelayer")
                {
                    ParallaxLayers.Add(ReadImageLayer(element, folder));
                }
                else if (element.Name == "objectgroup" && objectGroups.TryGetValue((string)element.Attribute("name"), out objects))
                {
                    objects.AddRange(element.Elements("object").Select(ReadObject));
                }
            }
        }

        /// <summary>
        /// Makes the tile data of every gid of the tileset, which may stand in a .tsx file of its
        /// own.
        /// </summary>
        private void LoadTileset(XElement tilesetReference, string folder)
        {
            // Shifts the tileset's local ids into the map-wide gid space: with firstgid 33, local
            // id 5 becomes gid 37.
            int firstGid = (int)tilesetReference.Attribute("firstgid");
            XElement tileset = tilesetReference;
            string source = (string)tilesetReference.Attribute("source");
            if (source != null)
            {
                string tilesetPath = Path.Combine(folder, source);
                tileset = XDocument.Load(tilesetPath).Root;
                // Resets folder to the .tsx file's directory, so the image source resolves
                // relative to that file, not the map.
                folder = Path.GetDirectoryName(tilesetPath);
            }

            string name = (string)tileset.Attribute("name");
            int tileWidth = (int)tileset.Attribute("tilewidth");
            int tileHeight = (int)tileset.Attribute("tileheight");
            int columns = (int)tileset.Attribute("columns");
            int tileCount = (int)tileset.Attribute("tilecount");
            Texture2D texture = Texture2DUtility.LoadTexture(Path.Combine(folder, (string)tileset.Element("image").Attribute("source")));

            // Example: with 8 columns, 16-pixel tiles and a 64-pixel-high texture, id 10 is column
            // 2, row 1, giving rect x 32, y 64 - 2 * 16 = 32.
            for (int id = 0; id < tileCount; ++id)
            {
                // Sprite rectangles count rows from the bottom of the image.
                var rect = new Rect(id % columns * tileWidth, texture.height - (id / columns + 1) * tileHeight, tileWidth, tileHeight);
                Tile tile = new Tile();
                // Pixels per unit equals the tile width, so each sprite is one world unit wide.
                tile.Sprite = Sprite.Create(texture, rect, SpriteManager.StandardPivot, tileWidth);
                tile.Sprite.name = "{0}_{1}".FormatInvariant(name, id);
                // Every tile starts with an empty dictionary, so Properties is never null even
                // when the tile has no tile element below.
                tile.Properties = new Dictionary<string, string>();
                m_tiles[firstGid + id] = tile;
            }

            // Only tiles with extra data have a tile element; its id is local, so firstGid is
            // added again.
            foreach (XElement tileElement in tileset.Elements("tile"))
            {
                Tile tile = m_tiles[firstGid + (int)tileElement.Attribute("id")];
                tile.Properties = ReadProperties(tileElement);

                XElement collision = tileElement.Element("objectgroup");
                // Only the first shape of the collision group becomes the collider.
                if (collision != null && collision.Element("object") != null)
                {
                    tile.Collider = ReadCollider(collision.Element("object"), tileWidth, tileHeight);
                }

                XElement animation = tileElement.Element("animation");
                if (animation != null)
                {
                    // Frame tileids are local to this tileset and reuse the sprites made above,
                    // which is why every tile is created in the first loop before this one runs.
                    tile.AnimationFrames = animation.Elements("frame")
                        .Select(frame => new AnimationFrame(m_tiles[firstGid + (int)frame.Attribute("tileid")].Sprite, (int)frame.Attribute("duration")))
                        .ToList();
                }
            }
        }

        /// <summary>
        /// Rectangles keep their top-left corner with Y negated; polygon points keep Tiled's
        /// downward Y. Both are in tiles.
        /// </summary>
        private static TileCollider ReadCollider(XElement shape, float tileWidth, float tileHeight)
        {
            float x = (float)shape.Attribute("x");
            float y = (float)shape.Attribute("y");
            TileCollider collider = new TileCollider();
            collider.Properties = ReadProperties(shape);

            XElement polygon = shape.Element("polygon");
            if (polygon == null)
            {
                collider.Type = TileCollider.ColliderType.Rectangle;
                // Example: on a 16x16 tile, a rectangle at x 4, y 8, 8 wide and 4 high gives X
                // 0.25, Y -0.5, Width 0.5, Height 0.25.
                collider.X = x / tileWidth;
                collider.Y = -y / tileHeight;
                collider.Width = (float)shape.Attribute("width") / tileWidth;
                collider.Height = (float)shape.Attribute("height") / tileHeight;
            }
            else
            {
                collider.Type = TileCollider.ColliderType.Polygon;
                // Points are relative to the shape's x and y, so adding them gives the point
                // within the tile. On a 16-pixel tile, a shape at (0, 8) with point "16,4" gives
                // (1, 0.75).
                collider.Points = ((string)polygon.Attribute("points")).Split(' ').Select(point =>
                {
                    string[] coordinates = point.Split(',');
                    return new Vector2((x + float.Parse(coordinates[0], CultureInfo.InvariantCulture)) / tileWidth,
                                       (y + float.Parse(coordinates[1], CultureInfo.InvariantCulture)) / tileHeight);
                }).ToList();
            }

            return collider;
        }

        private TileLayer ReadTileLayer(XElement layer)
        {
            TileLayer tileLayer = new TileLayer();
            tileLayer.Name = (string)layer.Attribute("name");
            tileLayer.Tiles = new List<Tile>();

            // Expects CSV data. The entries keep the line breaks between rows, which int.Parse
            // accepts as surrounding white space.
            string[] cells = layer.Element("data").Value.Split(',');
            for (int cell = 0; cell < cells.Length; ++cell)
            {
                int gid = int.Parse(cells[cell], CultureInfo.InvariantCulture);
                // Gid 0 is an empty cell and gets no tile.
                if (gid != 0)
                {
                    // Example: with Width 10 and Height 5, cell 13 is column 3, row 1, placed at
                    // (3, 3). The new tile shares the tileset tile's sprite, collider and property
                    // dictionary instead of copying them.
                    tileLayer.Tiles.Add(new Tile(m_tiles[gid], cell % Width, Height - 1 - cell / Width));
                }
            }

            return tileLayer;
        }

        /// <summary>
        /// Tiled anchors a tile object at its bottom-left corner, which puts it on the grid at
        /// (x / tilewidth, Height - y / tileheight).
        /// </summary>
        private MapObject ReadObject(XElement element)
        {
            int? gid = (int?)element.Attribute("gid");
            // Objects without a gid get a bare Tile with no sprite; Name and Type are null when
            // their attributes are absent. Example: y 160 on 16-pixel tiles with Height 20 gives
            // 10.
            return new MapObject(gid.HasValue ? m_tiles[gid.Value] : new Tile(),
                                 (float)element.Attribute("x") / m_tileWidth,
                                 Height - (float)element.Attribute("y") / m_tileHeight,
                                 (string)element.Attribute("name"),
                                 (string)element.Attribute("type"),
                                 ReadProperties(element));
        }

        /// <summary>
        /// The image's top-left corner stands at the layer's offset from the map's top-left corner.
        /// </summary>
        private ImageLayer ReadImageLayer(XElement layer, string folder)
        {
            ImageLayer imageLayer = new ImageLayer();
            imageLayer.Name = (string)layer.Attribute("name");
            // Example: offsetx 32 on 16-pixel tiles gives 2 - 0.5 = 1.5. With Height 20, offsety
            // 32 gives 20 - 0.5 - 2 = 17.5.
            imageLayer.OffsetX = ((float?)layer.Attribute("offsetx") ?? 0f) / m_tileWidth - 0.5f;
            imageLayer.OffsetY = Height - 0.5f - ((float?)layer.Attribute("offsety") ?? 0f) / m_tileHeight;
            // An absent factor is 1, so FollowCamera adds nothing from the camera position.
            imageLayer.ParallaxX = (float?)layer.Attribute("parallaxx") ?? 1f;
            imageLayer.ParallaxY = (float?)layer.Attribute("parallaxy") ?? 1f;

            Texture2D texture = Texture2DUtility.LoadTexture(Path.Combine(folder, (string)layer.Element("image").Attribute("source")));
            // Pivot (0, 1) is the sprite's top-left corner, so the object's position is the
            // image's top-left. Using the tile width as pixels per unit makes one tile of pixels
            // span one unit.
            imageLayer.Sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0f, 1f), m_tileWidth);
            imageLayer.Sprite.name = texture.name;
            return imageLayer;
        }

        private static Dictionary<string, string> ReadProperties(XElement element)
        {
            XElement properties = element.Element("properties");
            // Returns an empty dictionary rather than null, so callers can always look keys up.
            if (properties == null)
            {
                return new Dictionary<string, string>();
            }

            // ToDictionary throws ArgumentException when two properties share a name.
            return properties.Elements("property").ToDictionary(property => (string)property.Attribute("name"), property => (string)property.Attribute("value"));
        }

        private const string c_backgroundMusicProperty = "background_music";
        private const string c_cameraMinXProperty = "camera_min_x";
        private const string c_cameraMaxXProperty = "camera_max_x";
        private const string c_cameraMinYProperty = "camera_min_y";

        private float m_tileWidth;
        private float m_tileHeight;

        /// <summary>
        /// Gid to tileset tile, filled by LoadTileset and read by layers and objects. A later
        /// tileset overwrites any equal gid.
        /// </summary>
        private Dictionary<int, Tile> m_tiles = new Dictionary<int, Tile>();
        #endregion
    }
}
