using System.Collections.Generic;
using System.Xml.Linq;

namespace WorldGenerationEngineFinal
{
    /// <summary>
    /// The world that towns are planned in: its maps, its towns and the prefabs placed so far.
    /// </summary>
    public class WorldBuilder
    {
        /// <summary>
        /// Biomes at a cell a world tile.
        /// </summary>
        public class BiomeTileMap
        {
            public BiomeType[,] data;
        }

        public static WorldBuilder Instance;
        /// <summary>
        /// A township kind's name to what the kind asks of the planner.
        /// </summary>
        public static Dictionary<string, TownshipData> townshipDatas = new Dictionary<string, TownshipData>();
        public static Dictionary<string, RawStamp> AllStamps = new Dictionary<string, RawStamp>();

        public int WorldSize;
        public int WorldTileSize;
        /// <summary>
        /// Biomes at a cell a world unit.
        /// </summary>
        public BiomeType[,] BiomeMap;
        public BiomeTileMap biomeMap = new BiomeTileMap();
        public float[,] HeightMap;
        /// <summary>
        /// Above 0 where there is radiation.
        /// </summary>
        public float[,] RadMap;
        /// <summary>
        /// Above 0 where there is water.
        /// </summary>
        public float[,] WaterMap;
        public List<Township> Townships = new List<Township>();
        public List<(string name, TranslationData translation)> PlacedPrefabs = new List<(string name, TranslationData translation)>();

        public WorldBuilder(int worldSize, int worldTileSize)
        {
            Instance = this;
            WorldSize = worldSize;
            WorldTileSize = worldTileSize;
            BiomeMap = new BiomeType[worldSize, worldSize];
            biomeMap.data = new BiomeType[worldSize / worldTileSize, worldSize / worldTileSize];
            HeightMap = new float[worldSize, worldSize];
            RadMap = new float[worldSize, worldSize];
            WaterMap = new float[worldSize, worldSize];
        }

        /// <summary>
        /// Reads the data file: township kinds (a town's Type is its kind's place in the file)
        /// and districts. It also makes a stamp for each road shape.
        /// </summary>
        public static void LoadData(string path)
        {
            XElement root = XDocument.Load(path).Root;
            int type = 0;
            foreach (XElement township in root.Element("townships").Elements("township"))
            {
                string name = township.Attribute("name").Value;
                Township.TownshipIDs[type++] = name;
                townshipDatas[name] = new TownshipData()
                {
                    GenerateOutskirts = (bool)township.Attribute("outskirts"),
                    OutskirtDistrict = (string)township.Attribute("outskirt_district")
                };
            }
            foreach (string shape in Township.RoadShapes)
            {
                AllStamps[shape] = new RawStamp(shape);
            }
            foreach (XElement district in root.Element("districts").Elements("district"))
            {
                string name = district.Attribute("name").Value;
                DistrictPlanner.Properties[name] = new DynamicProperties(district);
                DistrictPlanner.Districts[name] = new District(name, DistrictPlanner.Properties[name]);
            }
        }
    }
}
