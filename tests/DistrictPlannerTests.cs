/*
 * Unit tests for DistrictPlanner.Plan. xUnit makes a new class instance for each test, so every
 * test loads district data and gets a fresh 512-unit world, then lays out forest towns of street
 * tiles keyed by grid cell. Each test plans a town and checks the result through its Streets
 * dictionary or the world's placed prefabs. The checks cover district counts and connectivity,
 * outskirts rings and the places where they are refused, gateway placement, and which prefabs get
 * placed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WorldGenerationEngineFinal;
using Xunit;

// The planner works on static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DistrictPlannerTests
{
    const int City = 0;
    const int Village = 1;
    static readonly Vector2i Middle = new Vector2i(256, 256);
    /// <summary>
    /// The gateway test reads RoadExits at this array's index for the direction, so reordering the
    /// array changes that check.
    /// </summary>
    static readonly Vector2i[] Around = { new Vector2i(0, 1), new Vector2i(1, 0), new Vector2i(0, -1), new Vector2i(-1, 0) };

    WorldBuilder world;

    public DistrictPlannerTests()
    {
        WorldBuilder.LoadData(Path.Combine(AppContext.BaseDirectory, "districts.xml"));
        world = new WorldBuilder(512, 32);
    }

    /// <summary>
    /// A forest town of straight street tiles, laid in the given order: the order in which the
    /// planner first hands out districts.
    /// </summary>
    static Township Town(int type, Vector2i position, params Vector2i[] cells)
    {
        // The rect is 16 units square, centred on position.
        Township town = new Township(type, position, new Rect(position.x - 8, position.y - 8, 16, 16), BiomeType.forest, 1);
        foreach (Vector2i cell in cells)
        {
            AddStreet(town, cell, 1);
        }
        // The town is added to the world's township list before planning; the buffer-area test
        // relies on a town with no streets being listed here.
        WorldBuilder.Instance.Townships.Add(town);
        return town;
    }

    static void AddStreet(Township town, Vector2i cell, int shape)
    {
        TranslationData translation = new TranslationData(town.townshipPos.x + (cell.x * Township.RoadTileSize), town.townshipPos.y + (cell.y * Township.RoadTileSize), 1f, 0);
        Stamp stamp = new Stamp(WorldBuilder.AllStamps[Township.RoadShapes[shape]], translation, true, new Color(1, 1, 1, 1), 0.1f, false, "");
        town.Streets[cell] = new StreetTile(stamp, StreetTile.PrefabRotations.None, Township.RoadShapeExits[shape], Township.RoadShapesDistrict[shape]);
    }

    static Vector2i[] Cells(params int[] xy)
    {
        // Reads the values as x,y pairs; the integer division drops an odd trailing value.
        return Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2i(xy[2 * i], xy[(2 * i) + 1])).ToArray();
    }

    static int Count(Township town, IEnumerable<Vector2i> cells, string district)
    {
        // Indexes Streets directly, so it throws if the planner removed any listed cell.
        return cells.Count(cell => town.Streets[cell].District.name == district);
    }

    static bool IsOnePiece(Township town, IEnumerable<Vector2i> cells, string district)
    {
        // Walks breadth-first over four-neighbours among the district's cells and returns true
        // only if it reaches them all; piece[0] throws if the district owns none of the listed
        // cells.
        List<Vector2i> piece = cells.Where(cell => town.Streets[cell].District.name == district).ToList();
        HashSet<Vector2i> reached = new HashSet<Vector2i>() { piece[0] };
        Queue<Vector2i> open = new Queue<Vector2i>(reached);
        while (open.Count > 0)
        {
            Vector2i cell = open.Dequeue();
            foreach (Vector2i next in Around.Select(d => cell + d).Where(piece.Contains))
            {
                if (reached.Add(next))
                {
                    open.Enqueue(next);
                }
            }
        }
        return reached.Count == piece.Count;
    }

    [Theory]
    [InlineData(BiomeType.forest, 3, 3, 6, 0)]
    [InlineData(BiomeType.wasteland, 2, 2, 4, 4)]
    public void Plan_GivesEveryStreetADistrictOfItsKindByWeightShare(BiomeType centre, int downtown, int commercial, int residential, int wasteland)
    {
        // Because 256 / 32 = 8, this is the coarse biome block that holds Middle. A wasteland
        // centre is expected to move four of the twelve tiles to wasteland_ruins and cut the rest
        // to 2, 2 and 4.
        world.biomeMap.data[8, 8] = centre;
        // A 4-by-3 block of twelve cells, laid row by row.
        Vector2i[] cells = Cells(1, 1, 2, 1, 3, 1, 4, 1, 1, 2, 2, 2, 3, 2, 4, 2, 1, 3, 2, 3, 3, 3, 4, 3);
        Township town = Town(City, Middle, cells);

        DistrictPlanner.Plan(town);

        Assert.Equal(downtown, Count(town, cells, "downtown"));
        Assert.Equal(commercial, Count(town, cells, "commercial"));
        Assert.Equal(residential, Count(town, cells, "residential"));
        Assert.Equal(wasteland, Count(town, cells, "wasteland_ruins"));
    }

    [Fact]
    public void Plan_JoinsASplitDistrictIntoOnePieceKeepingTheCounts()
    {
        // Laid in this order, commercial first takes the row's two ends.
        Vector2i[] cells = Cells(0, 1, 5, 1, 1, 1, 2, 1, 3, 1, 4, 1);
        Township town = Town(Village, Middle, cells);

        DistrictPlanner.Plan(town);

        Assert.Equal(2, Count(town, cells, "commercial"));
        Assert.Equal(4, Count(town, cells, "residential"));
        Assert.True(IsOnePiece(town, cells, "commercial"));
        Assert.True(IsOnePiece(town, cells, "residential"));
    }

    [Fact]
    public void Plan_KeepsTheCountsWhenASwapLandsOnTileZero()
    {
        // Downtown's stray tile (2,-1) swaps with commercial (0,0), the one commercial tile next to
        // downtown's anchor (-1,0). Its next neighbour is residential, which has (-1,1) there.
        Vector2i[] cells = Cells(-1, 0, 2, -1, 0, 0, 2, 0, -1, 1, 1, -1, 1, 0, 0, 1);
        Township town = Town(City, Middle, cells);

        DistrictPlanner.Plan(town);

        Assert.Equal(2, Count(town, cells, "downtown"));
        Assert.Equal(2, Count(town, cells, "commercial"));
        Assert.Equal(4, Count(town, cells, "residential"));
    }

    [Fact]
    public void Plan_RingsOnlyAKindThatAsksForOutskirts()
    {
        // A single tile at the origin: the city's eight surrounding cells are expected to become
        // outskirts, while the village's stay empty.
        Township city = Town(City, Middle, Vector2i.zero);
        Township village = Town(Village, new Vector2i(128, 128), Vector2i.zero);

        DistrictPlanner.Plan(city);
        DistrictPlanner.Plan(village);

        Assert.Equal(8, city.Streets.Values.Count(street => street.District.name == "outskirts"));
        Assert.All(Around, cell => Assert.Equal("outskirts", city.Streets[cell].District.name));
        Assert.DoesNotContain(village.Streets.Values, street => street.District.name == "outskirts");
    }

    [Fact]
    public void Plan_RefusesOutskirtsOnWaterRadiationAnotherBiomeOrABufferArea()
    {
        // Each blocker sits 16 units, one tile, from Middle: water to the north, radiation to the
        // east, another biome to the south, and the buffer rect (x 239..241, y 255..257) to the
        // west, covering world (240, 256).
        world.WaterMap[Middle.x, Middle.y + 16] = 1;
        world.RadMap[Middle.x + 16, Middle.y] = 1;
        world.BiomeMap[Middle.x, Middle.y - 16] = BiomeType.wasteland;
        // This village has no streets and exists only to carry the buffer area.
        Town(Village, new Vector2i(64, 64)).BufferArea = new Rect(Middle.x - 17, Middle.y - 1, 2, 2);
        Township city = Town(City, Middle, Vector2i.zero);

        DistrictPlanner.Plan(city);

        Assert.All(Around, cell => Assert.False(city.Streets.ContainsKey(cell)));
        // The four diagonal cells hit none of the blockers and must still become outskirts.
        Assert.All(Cells(1, 1, 1, -1, -1, -1, -1, 1), cell => Assert.Equal("outskirts", city.Streets[cell].District.name));
    }

    [Fact]
    public void Plan_PlacesOneGatewayOnAFreeCellTouchingOneStreetAndFacingIt()
    {
        // (1,2) touches two streets, so the first candidate taken is (1,0).
        Vector2i[] cells = Cells(1, 1, 2, 1, 2, 2);
        Township town = Town(Village, Middle, cells);

        DistrictPlanner.Plan(town);

        Vector2i gateway = town.Streets.Single(street => street.Value.District.name == "gateway").Key;
        // Finds the index in Around of the direction from the gateway to the street it touches.
        int towardsStreet = Array.FindIndex(Around, d => cells.Contains(gateway + d));
        Assert.Single(Around, d => cells.Contains(gateway + d));
        Assert.True(town.Streets[gateway].RoadExits[towardsStreet]);
    }

    [Theory]
    [InlineData(256, 11f)]
    [InlineData(0, 0f)]
    public void Plan_PlacesNoGatewayOffTheMapOrOverTenHeightUnitsFromItsStreet(int position, float streetHeight)
    {
        // In the first case the street at (256,256) stands 11 units above the flat ground around
        // it, past the ten-unit limit the test names; in the second the town sits at the map's
        // corner on flat ground.
        world.HeightMap[position, position] = streetHeight;
        Township town = Town(Village, new Vector2i(position, position), Vector2i.zero);

        DistrictPlanner.Plan(town);

        // Single passes only if no gateway or outskirts tile was added.
        Assert.Single(town.Streets);
    }

    [Fact]
    public void Plan_PlansATownAtTheMapsEdgeWithNoStreetOutsideIt()
    {
        // The centre lies on the map's west edge, so any cell west of it would fall at negative x.
        Township town = Town(City, new Vector2i(0, 256), Cells(0, 0, 0, 1));

        DistrictPlanner.Plan(town);

        Assert.Contains(town.Streets.Values, street => street.District.name == "outskirts");
        // Multiplying by 16 turns a cell into its world offset, which must stay inside the
        // 512-unit map.
        Assert.All(town.Streets.Keys, cell => Assert.InRange(cell.x * 16, 0, 511));
    }

    [Fact]
    public void Plan_DropsTilesWithoutADistrictAndPlacesPrefabsOfTheTilesDistricts()
    {
        Township village = Town(Village, Middle, Cells(0, 1, 0, 2));
        // A shape-0 tile 48 units north of Middle; the assertion below expects no prefab at its y.
        AddStreet(village, new Vector2i(0, 3), 0);
        // Registers township kind 2 with TownshipData left at its defaults.
        Township.TownshipIDs[2] = "hamlet";
        WorldBuilder.townshipDatas["hamlet"] = new TownshipData();
        Township hamlet = Town(2, new Vector2i(128, 128), Cells(0, 1, 0, 2));

        DistrictPlanner.Plan(village);

        Assert.Equal(3, world.PlacedPrefabs.Count);
        Assert.DoesNotContain(world.PlacedPrefabs, prefab => prefab.translation.y == Middle.y + 48);
        // Matches each prefab to the single tile whose stamp has the same translation and checks
        // that its name is among that tile's district prefabs; Single throws if two tiles share a
        // translation.
        Assert.All(world.PlacedPrefabs, prefab => Assert.Contains(prefab.name, village.Streets.Values.Single(street => street.Stamp.translation == prefab.translation).District.prefabs));

        DistrictPlanner.Plan(hamlet);

        // Both hamlet streets are expected to be dropped, leaving only the gateway that the
        // planner adds.
        Assert.Equal("gateway", hamlet.Streets.Values.Single().District.name);
    }
}
