using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WorldGenerationEngineFinal
{
    public class Township
    {
        /// <summary>
        /// A town's Type to its kind's name, such as "city": the name that
        /// WorldBuilder.townshipDatas and the districts' township tags use.
        /// </summary>
        public static Dictionary<int, string> TownshipIDs = new Dictionary<int, string>();
        /// <summary>
        /// World units a street tile.
        /// </summary>
        public static int RoadTileSize = 16;
        /// <summary>
        /// Stamp names of the road shapes: 0 crossroads, 1 straight road, 2 outskirts road,
        /// 3 gateway.
        /// </summary>
        public static string[] RoadShapes = new string[] { "road_crossroads", "road_straight", "road_outskirts", "road_gateway" };
        /// <summary>
        /// Exits (up, right, down, left) of each shape before it is turned. The gateway's one exit
        /// points down.
        /// </summary>
        public static bool[][] RoadShapeExits = new bool[][]
        {
            new bool[] { true, true, true, true },
            new bool[] { true, false, true, false },
            new bool[] { true, true, true, true },
            new bool[] { false, false, true, false }
        };
        /// <summary>
        /// Whether the tiles of each shape take a district's prefab; crossroads do not.
        /// </summary>
        public static bool[] RoadShapesDistrict = new bool[] { false, true, true, true };

        public int Type;
        public GameRandom rand;
        /// <summary>
        /// World position of street tile (0,0).
        /// </summary>
        public Vector2i townshipPos;
        public Rect Area;
        /// <summary>
        /// The room that the world layout keeps clear around the town; empty until a caller sets it.
        /// </summary>
        public Rect BufferArea;
        public BiomeType BiomeType;
        public Dictionary<Vector2i, StreetTile> Streets = new Dictionary<Vector2i, StreetTile>();

        public Township(int type, Vector2i townshipPos, Rect area, BiomeType biomeType, int seed)
        {
            Type = type;
            this.townshipPos = townshipPos;
            Area = area;
            BiomeType = biomeType;
            rand = GameRandomManager.Instance.CreateGameRandom(seed);
        }

        /// <summary>
        /// Drops the street tiles left without a district.
        /// </summary>
        public void CleanupStreets()
        {
            foreach (Vector2i position in Streets.Keys.ToList())
            {
                if (Streets[position].District == null)
                {
                    Streets.Remove(position);
                }
            }
        }

        /// <summary>
        /// Places one of its district's prefabs, picked with rand, on each tile whose shape takes
        /// a district.
        /// </summary>
        public void SpawnPrefabs()
        {
            foreach (StreetTile tile in Streets.Values)
            {
                if (tile.TakesDistrict && tile.District.prefabs.Count > 0)
                {
                    string prefab = tile.District.prefabs[rand.RandomRange(0, tile.District.prefabs.Count)];
                    WorldBuilder.Instance.PlacedPrefabs.Add((prefab, tile.Stamp.translation));
                }
            }
        }
    }
}
