/*
 * Loads the test map and a shipped level through Map.Load and checks what callers read from them.
 * This covers sizes, map properties, tiles with their colliders and animations, trigger objects,
 * image layers, and the error raised for a missing file. Two tests then pass map data to
 * PhysicsSystem and look up, by name, the collider components it adds to game objects.
 */
using StarTaker;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The map loader, read as its callers read it, and the colliders that the physics makes of it.
    /// </summary>
    public class MapTests
    {
        [Fact]
        public void AMapGivesItsSizesPropertiesTilesObjectsCollidersAnimationsAndImageLayers()
        {
            GameHost.Start();
            // Start prepares the temporary copy of Assets, where tests/Data has been copied into
            // StreamingAssets/Data.
            Map map = Map.Load("Data/test.tmx");

            Assert.Equal("test", map.Name);
            Assert.Equal(3, map.Width);
            Assert.Equal(2, map.Height);
            Assert.Equal("test", map.BackgroundMusic);
            Assert.Equal(1f, map.CameraMinX);
            Assert.Equal(2.5f, map.CameraMaxX);
            // A camera bound that the map does not set reads as null, not zero.
            Assert.Null(map.CameraMinY);

            TileLayer layer = Assert.Single(map.Layers);
            Assert.Equal("Environment", layer.Name);
            // Only three cells hold tiles. They must come out in exactly this order.
            Assert.Equal(new[] { (0f, 1f), (1f, 1f), (2f, 0f) }, layer.Tiles.Select(tile => (tile.X, tile.Y)));

            TileCollider rectangle = layer.Tiles[0].Collider;
            Assert.Equal(TileCollider.ColliderType.Rectangle, rectangle.Type);
            // Tuples compare each field exactly, so these float values must come out exact, not
            // just close.
            Assert.Equal((0f, -0.5f, 1f, 0.5f), (rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
            Assert.Equal(new[] { ("test_0", 100), ("test_1", 150) }, layer.Tiles[0].AnimationFrames.Select(frame => (frame.Sprite.name, frame.Duration)));
            // A tile without animation gives null frames, not an empty list.
            Assert.Null(layer.Tiles[2].AnimationFrames);
            Assert.Equal("platform", layer.Tiles[2].Properties["type"]);

            MapObject lever = Assert.Single(map.Triggers);
            Assert.Equal(("lever", "Lever", 1f, 0f), (lever.Name, lever.Type, lever.X, lever.Y));
            Assert.Equal("click", lever.Properties["trigger-on-sound"]);
            Assert.Equal(TileCollider.ColliderType.Polygon, lever.Collider.Type);
            // Points are compared in order, so the loader must keep the polygon's point order.
            Assert.Equal(new[] { new Vector2(0.5f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) }, lever.Collider.Points);
            // This property belongs to the collider itself, kept apart from the object's own
            // Properties.
            Assert.Equal("Ladder", lever.Collider.Properties["trigger_type"]);

            ImageLayer sky = Assert.Single(map.ParallaxLayers);
            Assert.Equal(("Sky", 0.5f, 1f, 0.5f, 1f), (sky.Name, sky.OffsetX, sky.OffsetY, sky.ParallaxX, sky.ParallaxY));
            Assert.Equal("blank", sky.Sprite.name);
        }

        [Fact]
        public void AMissingMapFileIsAnArgumentErrorNamingIt()
        {
            GameHost.Start();

            // The message must contain the path exactly as it was passed in.
            ArgumentException error = Assert.Throws<ArgumentException>(() => Map.Load("Data/missing.tmx"));
            Assert.Contains("Data/missing.tmx", error.Message);
        }

        [Fact]
        public void AFullTileRectangleGivesAUnitBoxCentredOnTheObject()
        {
            GameHost.Start();
            GameObject lever = new GameObject("lever");

            // The trigger comes from the shipped level, not from the test map. The collider is
            // added to a new bare GameObject, so the box checked below can only come from this
            // call.
            PhysicsSystem.Create().SetupObjectTileCollider(Map.Load("Levels/level1.tmx").Triggers[0], lever, false);

            BoxCollider2D box = lever.GetComponent<BoxCollider2D>();
            Assert.Equal(new Vector2(1f, 1f), box.size);
            Assert.Equal(Vector2.zero, box.offset);
        }

        [Fact]
        public void TouchingTilesMergeIntoOnePolygon()
        {
            GameHost.Start();
            FrameLoop.Reset();
            Map map = Map.Load("Data/test.tmx");

            PhysicsSystem.Create().SetupMapTileColliders(map, map.Layers[0], new GameObject("Colliders"));

            // No second collider object exists, so touching tiles give one collider rather than
            // one per tile.
            Assert.Null(GameObject.Find("Collider_1"));
            Vector2[] points = GameObject.Find("Collider_0").GetComponent<PolygonCollider2D>().points;
            Assert.Equal(4, points.Length);
            // Four points make a single quadrilateral. An x range from -0.5 to 1.5 spans two tile
            // widths, covering the tiles at x 0 and x 1.
            Assert.Equal((-0.5f, 1.5f), (points.Min(point => point.x), points.Max(point => point.x)));
        }
    }
}
