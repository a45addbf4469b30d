/*
 * Lays a cross of straight street tiles around a city centre, paints a wasteland strip onto the
 * world, runs DistrictPlanner.Plan on the city and prints the result. Data is loaded first, then
 * the world is built, then the tiles are added and the city is listed before planning. The
 * printout shows the city's cells north-up as letters, then the gateway cell and each placed
 * prefab.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using WorldGenerationEngineFinal;

// One city of eight street tiles in a flat forest world. The wasteland strip east of the city
// (world x from 160) stops its outskirts on that side.
WorldBuilder.LoadData(Path.Combine(AppContext.BaseDirectory, "districts.xml"));
WorldBuilder world = new WorldBuilder(256, 32);
for (int x = 160; x < 256; x++)
{
    for (int y = 0; y < 256; y++)
    {
        world.BiomeMap[x, y] = BiomeType.wasteland;
        // The coarse map has one entry per 32-unit block, so x / 32 turns world x 160 into block
        // 5; setting both maps makes the strip wasteland at either scale.
        world.biomeMap.data[x / 32, y / 32] = BiomeType.wasteland;
    }
}

Township city = new Township(0, new Vector2i(128, 128), new Rect(88, 88, 80, 80), BiomeType.forest, 1);
AddStreet(0, 0, 0, StreetTile.PrefabRotations.None);
// The arms along x get rotation One, which AddStreet turns into -90 degrees; the arms along y keep
// None.
foreach (int x in new int[] { -2, -1, 1 })
{
    AddStreet(x, 0, 1, StreetTile.PrefabRotations.One);
}
foreach (int y in new int[] { -2, -1, 1, 2 })
{
    AddStreet(0, y, 1, StreetTile.PrefabRotations.None);
}
world.Townships.Add(city);

DistrictPlanner.Plan(city);

// A letter a district; '~' marks the wasteland strip.
for (int y = 4; y >= -4; y--)
{
    string row = "";
    for (int x = -4; x <= 3; x++)
    {
        Vector2i cell = new Vector2i(x, y);
        // The conditionals nest right to left: a street prints its district's first letter, an
        // empty cell prints '~' once its world x (128 plus x tile widths) reaches 160, and any
        // other cell prints '.'.
        row += city.Streets.ContainsKey(cell) ? city.Streets[cell].District.name[0] : 128 + (x * Township.RoadTileSize) >= 160 ? '~' : '.';
    }
    Console.WriteLine(row);
}
// First throws if the plan left no gateway tile.
Console.WriteLine("gateway tile: " + city.Streets.First(street => street.Value.District.name == "gateway").Key);
foreach (var prefab in world.PlacedPrefabs)
{
    Console.WriteLine("{0} at ({1}, {2})", prefab.name, prefab.translation.x, prefab.translation.y);
}

// This local function captures city, so it only works after city is assigned; it keys the tile by
// grid cell and offsets its stamp from the centre by whole tile widths.
void AddStreet(int x, int y, int shape, StreetTile.PrefabRotations rotation)
{
    TranslationData translation = new TranslationData(city.townshipPos.x + (x * Township.RoadTileSize), city.townshipPos.y + (y * Township.RoadTileSize), 1f, (int)rotation * -90);
    Stamp stamp = new Stamp(WorldBuilder.AllStamps[Township.RoadShapes[shape]], translation, true, new Color(1, 1, 1, 1), 0.1f, false, "");
    city.Streets[new Vector2i(x, y)] = new StreetTile(stamp, rotation, Township.RoadShapeExits[shape], Township.RoadShapesDistrict[shape]);
}
