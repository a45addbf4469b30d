/*
 * Plans the districts of one township's street grid, then adds outskirt and gateway road tiles
 * before its prefabs are spawned. Plan picks the districts allowed for the township type and biome
 * and shares the streets out in proportion to their weights. It then repeatedly groups the street
 * tiles into same-district patches and swaps tiles to pull stray patches toward each district's
 * largest patch. After that it marks downtown's most central tile, can ring the grid with outskirt
 * tiles, and places at most one gateway tile at an open edge before handing off to the township's
 * cleanup and spawning. Tile checks read the shared WorldBuilder maps and every township's buffer
 * area.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace WorldGenerationEngineFinal
{
    /// <summary>
    /// Works only on the township passed in and on the shared WorldBuilder state. Its own fields
    /// are static catalogues and direction tables.
    /// </summary>
    public static class DistrictPlanner
    {
        public static Dictionary<string, DynamicProperties> Properties = new Dictionary<string, DynamicProperties>();
        /// <summary>
        /// Catalogue of districts keyed by name. Plan reads its weights and township tags, and
        /// assigns entries from it directly to outskirt and "gateway" tiles.
        /// </summary>
        public static Dictionary<string, District> Districts = new Dictionary<string, District>();

        /// <summary>
        /// Squared Euclidean distance in integer grid units, with no square root. For example,
        /// (4,6) and (1,2) differ by (3,4), giving 9 + 16 = 25.
        /// </summary>
        static int distanceSqr(Vector2i pointA, Vector2i pointB)
        {
            var diff = pointA - pointB;
            return (diff.x * diff.x) + (diff.y * diff.y);
        }

        /// <summary>
        /// The four orthogonal steps in the order north, east, south, west. Index (i + 2) % 4 is
        /// therefore always the opposite step, which findSwapPosition relies on.
        /// </summary>
        static Vector2i[] directions = new Vector2i[] 
        { 
            new Vector2i(0,1),
            new Vector2i(1,0),
            new Vector2i(0,-1),
            new Vector2i(-1,0)
        };

        /// <summary>
        /// The eight neighbour steps, clockwise from north. They are used for the outskirt ring and
        /// for the edge and corner probes in isTilePositionValid.
        /// </summary>
        static Vector2i[] directions8way = new Vector2i[]
        {
            new Vector2i(0,1),
            new Vector2i(1,1),
            new Vector2i(1,0),
            new Vector2i(1,-1),
            new Vector2i(0,-1),
            new Vector2i(-1,-1),
            new Vector2i(-1,0),
            new Vector2i(-1,1)
        };

        /// <summary>
        /// One patch of street tiles found during a labelling pass, together with the district they
        /// carry.
        /// </summary>
        private class SortingGroup
        {
            public District Value;
            public List<Vector2i> Positions = new List<Vector2i>();
        }

        /// <summary>
        /// The steps run in a fixed order: pick districts, assign quotas, regroup and swap, mark
        /// downtown, add outskirts, add one gate, then clean up and spawn. Later steps read the
        /// District values left by earlier ones.
        /// </summary>
        public static void Plan(Township _township)
        {
            MicroStopwatch stopwatch = new MicroStopwatch(true);

            // Holds copies of the matching catalogue entries. Quota counters and normalised
            // weights are written to these copies, not to the catalogue objects.
            Dictionary<string, District> districtList = new Dictionary<string, District>();

            float totalWeight = 0.0f;

            // The township centre is divided by WorldTileSize and truncated to index the coarse
            // biome map. Only the biome under the centre decides whether wasteland districts are
            // allowed.
            int x_position = (int)(_township.Area.center.x / WorldBuilder.Instance.WorldTileSize);
            int y_position = (int)(_township.Area.center.y / WorldBuilder.Instance.WorldTileSize);

            bool isWastelandArea = WorldBuilder.Instance.biomeMap.data[x_position, y_position] == BiomeType.wasteland;


            List<Vector2i> streetPositions = _township.Streets.Keys.ToList();
            foreach (string _name in Districts.Keys)
            {
                // Any district whose name contains "wasteland" is skipped unless the centre tile
                // is wasteland biome.
                if (!isWastelandArea && _name.Contains("wasteland"))
                {
                    continue;
                }

                // A district qualifies when its township tag set shares any flag with the tag
                // parsed from the lower-cased township type ID.
                if (Districts[_name].townships.Test_AnySet(POITags.Parse(Township.TownshipIDs[_township.Type].ToString().ToLower())))
                {
                    // Zero-weight districts are left out here, so they never take part in the
                    // weight total.
                    if (Districts[_name].weight == 0)
                        continue;

                    districtList.Add(_name, new District(Districts[_name]));
                    totalWeight += Districts[_name].weight;
                }

            }
            // Weights are normalised to sum to 1. For example, weights 2, 1 and 1 become 0.5, 0.25
            // and 0.25. With no qualifying districts the loop does nothing.
            foreach(string key in districtList.Keys)
            {
                districtList[key].weight = districtList[key].weight / totalWeight;
            }

            // Streets are handed out in key order, each to the first district in dictionary order
            // that still has quota left. Counters carry over between the two passes.
            for (int i = 0; i < 2; i++)
            {
                for (int streetIndex = 0; streetIndex < streetPositions.Count; streetIndex++)
                {
                    if (_township.Streets[streetPositions[streetIndex]].District == null)
                    {
                        foreach (string key in districtList.Keys)
                        {
                            // The quota is at least one street. Because counter < quota lets a
                            // counter reach the quota rounded up, the quotas together always cover
                            // every street. For example, 7 streets with weights 0.5 and 0.5 give
                            // quotas of 3.5, and each district takes 4.
                            float quota = Mathf.Max(_township.Streets.Count * districtList[key].weight, 1f);
                            if (districtList[key].counter < quota)
                            {
                                districtList[key].counter++;
                                _township.Streets[streetPositions[streetIndex]].District = districtList[key];
                                _township.Streets[streetPositions[streetIndex]].Stamp.customColor = districtList[key].preview_color;
                                break;

                            }

                        }

                    }
                }
            }

            // This loop runs up to 100 rounds of labelling and swapping. It stops early once there
            // are no more patches than districts.
            List<SortingGroup> sortingGroupList = new List<SortingGroup>();
            Dictionary<Vector2i, int> index = new Dictionary<Vector2i, int>();
            for (int j = 0; j < 100; j++)
            {
                sortingGroupList.Clear();
                index.Clear();
                // Patches are labelled in a single pass. A tile joins the patch of the last
                // already-labelled orthogonal neighbour with the same district, in N, E, S, W
                // order; otherwise it opens a new patch. Labels are never merged afterwards.
                foreach (Vector2i point in _township.Streets.Keys)
                {
                    District current = _township.Streets[point].District;
                    int fromIndex = sortingGroupList.Count;
                    for (int i = 0; i < directions.Length; i++)
                    {
                        if (_township.Streets.ContainsKey(point + directions[i]))
                        {
                            Vector2i neighborPoint = point + directions[i];
                            if (_township.Streets[neighborPoint].District == current && index.ContainsKey(neighborPoint))
                            {
                                fromIndex = index[neighborPoint];
                            }
                        }
                    }
                    index[point] = fromIndex;
                    if (fromIndex == sortingGroupList.Count)
                    {
                        sortingGroupList.Add(new SortingGroup() { Value = current });
                    }
                    sortingGroupList[fromIndex].Positions.Add(point);
                }
                // The grid counts as settled when the patch count is no greater than the district
                // count, for example 3 patches for 3 districts.
                if (sortingGroupList.Count <= districtList.Count)
                {
                    break;
                }

                // Each district's anchor is its largest patch. Only districts that own at least
                // one patch get an anchor, which matches the condition of the loop below.
                Dictionary<string, SortingGroup> anchorGroups = new Dictionary<string, SortingGroup>();
                foreach (string key in districtList.Keys)
                {
                    if (sortingGroupList.Where(grp => grp.Value == districtList[key]).OrderByDescending(grp => grp.Positions.Count).ToList().Count != 0)
                        anchorGroups.Add(key, sortingGroupList.Where(grp => grp.Value == districtList[key]).OrderByDescending(grp => grp.Positions.Count).First());
                }


                foreach (string key in districtList.Keys)
                {
                    if (sortingGroupList.Where(grp => grp.Value == districtList[key]).OrderByDescending(grp => grp.Positions.Count).ToList().Count != 0)
                    {
                        // For each smaller patch, every tile that still has this district looks
                        // for an orthogonal neighbour of another district. It then tries to trade
                        // places with a tile of that other district next to the anchor.
                        List<SortingGroup> groupList = sortingGroupList.Where(grp => grp.Value == districtList[key]).OrderByDescending(grp => grp.Positions.Count).ToList();
                        SortingGroup sourceGroup = anchorGroups[key];
                        for (int i = 0; i < groupList.Count; i++)
                        {
                            if (sourceGroup != groupList[i])
                            {
                                for (int j1 = 0; j1 < groupList[i].Positions.Count; j1++)
                                {
                                    Vector2i point1 = groupList[i].Positions[j1];
                                    // An earlier swap in this round may already have given this
                                    // tile away. This check stops such a tile from being moved a
                                    // second time.
                                    if (_township.Streets[point1].District == districtList[key])
                                    {
                                        for (int direction = 0; direction < directions.Length; direction++)
                                        {
                                            Vector2i directionPoint = point1 + directions[direction];
                                            District nextToDistrict = null;
                                            Vector2i swapPos = new Vector2i(-10000, -10000);
                                            // A neighbouring tile of a different district starts a
                                            // search. The first anchor tile that has a neighbour
                                            // of that district, in shuffled order, gives up that
                                            // neighbour, and the stray tile takes the neighbour's
                                            // district in exchange.
                                            if (_township.Streets.ContainsKey(directionPoint) && _township.Streets[directionPoint].District != districtList[key])
                                            {
                                                nextToDistrict = _township.Streets[directionPoint].District;
                                                // The anchor tiles are replaced by a new list and
                                                // shuffled in place, together with a copy of the
                                                // directions. Both use the same seed from the hash
                                                // of the neighbour position, so the same position
                                                // gives the same order.
                                                sourceGroup.Positions = sourceGroup.Positions.ToList();
                                                Shuffle(directionPoint.ToString().GetHashCode(), ref sourceGroup.Positions);
                                                List<Vector2i> localDirections = directions.ToList();
                                                Shuffle(directionPoint.ToString().GetHashCode(), ref localDirections);
                                                foreach (var pointA in sourceGroup.Positions)
                                                {
                                                    foreach (var pointB in localDirections)
                                                    {
                                                        var posPoint = pointA + pointB;
                                                        if (_township.Streets.ContainsKey(posPoint) && _township.Streets[posPoint].District == nextToDistrict)
                                                        {
                                                            // The swap keeps each district's tile count
                                                            // unchanged. The tile next to the anchor joins this
                                                            // district, and the stray tile takes the other
                                                            // district. Colours follow only when a stamp exists.
                                                            _township.Streets[posPoint].District = districtList[key];
                                                            if (_township.Streets[posPoint].Stamp != null)
                                                                _township.Streets[posPoint].Stamp.customColor = districtList[key].preview_color;
                                                            _township.Streets[point1].District = nextToDistrict;
                                                            if (_township.Streets[point1].Stamp != null)
                                                                _township.Streets[point1].Stamp.customColor = nextToDistrict.preview_color;
                                                            swapPos = posPoint;
                                                            break;
                                                        }

                                                    }
                                                    // An unset swap position is (-10000, -10000), a cell
                                                    // no town reaches, so a swap at any tile ends the search.
                                                    if (swapPos != new Vector2i(-10000, -10000))
                                                    {
                                                        break;
                                                    }
                                                }

                                                // Adding the gained tile to the anchor lets later
                                                // stray tiles trade next to it too. Stopping at the
                                                // first success moves this stray tile once.
                                                if (swapPos != new Vector2i(-10000, -10000))
                                                {
                                                    sourceGroup.Positions.Add(swapPos);
                                                    break;
                                                }

                                            }

                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The first downtown patch in label order, which may not be the largest, is used to
            // pick downtown's centre.
            if (districtList.ContainsKey("downtown"))
            {
                SortingGroup downtownGroup = sortingGroupList.Where(grp => grp.Value == districtList["downtown"]).FirstOrDefault();

                if (downtownGroup != null)
                {
                    Vector2i averagePos = Vector2i.zero;
                    int count = 0;
                    for (int i = 0; i < downtownGroup.Positions.Count; i++)
                    {
                        averagePos += downtownGroup.Positions[i];
                        count++;
                    }

                    // The average position uses integer division, and every patch holds at least
                    // one tile, so count is never zero. For example, (0,0), (1,0) and (2,1) sum to
                    // (3,1) and give (1,0).
                    averagePos /= count;

                    Vector2i nearestPos = Vector2i.zero;
                    float distance = float.MaxValue;
                    for (int i = 0; i < downtownGroup.Positions.Count; i++)
                    {
                        float dist = UnityEngine.Vector2.Distance(new UnityEngine.Vector2(averagePos.x, averagePos.y), new UnityEngine.Vector2(downtownGroup.Positions[i].x, downtownGroup.Positions[i].y));
                        if (dist < distance)
                        {
                            distance = dist;
                            nearestPos = downtownGroup.Positions[i];
                        }
                    }

                    // The downtown tile nearest that average keeps downtown. The patch positions
                    // come from the last labelling pass, which ran before that round's swaps.
                    if (_township.Streets.ContainsKey(nearestPos))
                        _township.Streets[nearestPos].District = downtownGroup.Value;
                }
            }

            // Only townships whose data asks for outskirts get a ring of new tiles around the
            // grid.
            if (WorldBuilder.townshipDatas[Township.TownshipIDs[_township.Type]].GenerateOutskirts)
            {
                // The keys are copied to a list first, so tiles added in this loop are not used as
                // sources. Later sources already see them through ContainsKey, so the ring is one
                // tile deep and has no duplicates.
                foreach (Vector2i point in _township.Streets.Keys.ToList())
                {
                    for (int direction = 0; direction < directions8way.Length; direction++)
                    {
                        if (!_township.Streets.ContainsKey(point + directions8way[direction]))
                        {
                            Vector2i directionPoint = point + directions8way[direction];

                            // A rotation from 0 to 3 is drawn for every empty neighbour, even one
                            // later refused. The township's random sequence therefore depends on
                            // how many empty neighbours are checked.
                            int rot = (_township.rand.RandomRange(0, 4) + 1) & 3;
                            int roadType = 2;
                            // Tile coordinates are scaled by RoadTileSize and added to the
                            // township origin to give the world position of the tile centre.
                            Vector2i townshipPos = new Vector2i((_township.townshipPos.x) + (directionPoint.x * Township.RoadTileSize), (_township.townshipPos.y) + (directionPoint.y * Township.RoadTileSize));
                            if (isTilePositionValid(_township, directionPoint))
                            {
                                var translation = new TranslationData(townshipPos.x, townshipPos.y, 1f, rot * -90);
                                var roadStamp = new Stamp(WorldBuilder.AllStamps[Township.RoadShapes[roadType]], translation, true, new Color(1, 0, 0, 0), 0.1f, false, "");
                                _township.Streets[directionPoint] = new StreetTile(roadStamp, (StreetTile.PrefabRotations)rot, Township.RoadShapeExits[roadType], Township.RoadShapesDistrict[roadType]);
                                _township.Streets[directionPoint].Area = new Rect(translation.x - (Township.RoadTileSize / 2), translation.y - (Township.RoadTileSize / 2), Township.RoadTileSize, Township.RoadTileSize);
                                // Outskirt tiles take the catalogue district named by the township
                                // data, not a copy from districtList.
                                _township.Streets[directionPoint].District = Districts[WorldBuilder.townshipDatas[Township.TownshipIDs[_township.Type]].OutskirtDistrict];
                            }
                        }
                    }
                }
            }

            // Add exit gates
            foreach (Vector2i point in _township.Streets.Keys.ToList())
            {
                for (int direction = 0; direction < directions.Length; direction++)
                {
                    Vector2i directionPoint = point + directions[direction];
                    if (!_township.Streets.ContainsKey(directionPoint))
                    {
                        // An empty orthogonal cell is only considered if the current street is its
                        // sole street neighbour. That street is always one of the cell's
                        // neighbours, so curveCount starts at one or more.
                        int curveCount = 0;
                        Vector2i exitPoint = new Vector2i(-10000, -10000);

                        for (int _direction = 0; _direction < directions.Length; _direction++)
                        {
                            Vector2i _directionPoint = point + directions[direction] + directions[_direction];
                            if (_township.Streets.ContainsKey(_directionPoint))
                            {
                                curveCount++;
                                exitPoint = directionPoint;
                                if (curveCount > 1)
                                {
                                    break;
                                }

                            }
                        }

                        if (exitPoint == new Vector2i(-10000, -10000))
                        {
                            continue;
                        }

                        // An empty cell touching two or more streets sits in a corner or a gap,
                        // not at an outward dead end, so it gets no gate.
                        if (curveCount > 1)
                        {
                            continue;
                        }

                        // The two steps together always give back the direction index. For
                        // example, direction 1 (east) gives (2 + 1) % 4 = 3, and the remap turns 3
                        // into 1.
                        int rot = (2 + direction) % 4;
                        if (rot == 0)
                        {
                            rot = 2;
                        }
                        else if (rot == 1)
                        {
                            rot = 3;
                        }
                        else if (rot == 2)
                        {
                            rot = 0;
                        }
                        else if (rot == 3)
                        {
                            rot = 1;
                        }

                        int roadType = 3;
                        // Gates whose centre would fall outside 0..WorldSize-1 on either axis are
                        // skipped before any map lookup.
                        if ((_township.townshipPos.x + (exitPoint.x * Township.RoadTileSize) < 0 || _township.townshipPos.x + (exitPoint.x * Township.RoadTileSize) >= WorldBuilder.Instance.WorldSize)
                                || (_township.townshipPos.y + (exitPoint.y * Township.RoadTileSize) < 0 || _township.townshipPos.y + (exitPoint.y * Township.RoadTileSize) >= WorldBuilder.Instance.WorldSize))
                        {
                            continue;
                        }
                        Vector2i townshipPos = new Vector2i((_township.townshipPos.x) + (exitPoint.x * Township.RoadTileSize), (_township.townshipPos.y) + (exitPoint.y * Township.RoadTileSize));
                        Vector2i originalTownshipPos = new Vector2i((_township.townshipPos.x) + (point.x * Township.RoadTileSize), (_township.townshipPos.y) + (point.y * Township.RoadTileSize));
                        // A gate also needs a valid tile and a height difference of no more than
                        // 10 between its centre and the centre of the street it extends.
                        if (isTilePositionValid(_township, exitPoint) && !(10 < Mathf.Abs(WorldBuilder.Instance.HeightMap[townshipPos.x, townshipPos.y] - WorldBuilder.Instance.HeightMap[originalTownshipPos.x, originalTownshipPos.y])))
                        {
                            var translation = new TranslationData(townshipPos.x, townshipPos.y, 1f, rot * -90);
                            var roadStamp = new Stamp(WorldBuilder.AllStamps[Township.RoadShapes[roadType]], translation, true, new Color(1, 0, 0, 0), 0.1f, false, "");
                            _township.Streets[exitPoint] = new StreetTile(roadStamp, (StreetTile.PrefabRotations)rot, Township.RoadShapeExits[roadType], Township.RoadShapesDistrict[roadType]);
                            _township.Streets[exitPoint].Area = new Rect(translation.x - (Township.RoadTileSize / 2), translation.y - (Township.RoadTileSize / 2), Township.RoadTileSize, Township.RoadTileSize);
                            _township.Streets[exitPoint].District = Districts["gateway"];

                            // Jumping past both loops after the first gate keeps each township to
                            // at most one gate. With no valid spot, the loops simply end at the
                            // same label.
                            goto Finish;
                        }
                    }
                }
            }
        Finish:
            _township.CleanupStreets();
            // The stopwatch is restarted here, so the logged figure covers prefab spawning only,
            // converted from milliseconds to seconds.
            stopwatch.ResetAndRestart();
            _township.SpawnPrefabs();
            Log.Out("Prefab spawning took {0} seconds", stopwatch.ElapsedMilliseconds / 1000f);
        }

        /// <summary>
        /// Shuffles the list in place from a seeded GameRandom, walking n down from Count-1 to 1
        /// and swapping each slot with an earlier one. Lists of zero or one item are left alone.
        /// The same seed and length always give the same order.
        /// </summary>
        static void Shuffle<T>(int seed, ref List<T> list)
        {
            int n = list.Count;
            GameRandom rng = GameRandomManager.Instance.CreateGameRandom(seed);
            while (n > 1)
            {
                n--;
                // The % n keeps k below n. Slot n therefore always trades with an earlier slot and
                // never with itself.
                int k = rng.RandomRange(0, n) % n;
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
            GameRandomManager.Instance.FreeGameRandom(rng);
        }

        /// <summary>
        /// Accepts a tile when its centre and the eight points half a tile out, at the edges and
        /// corners, all fall on the map. Each of those points must also match the township's biome,
        /// have no radiation or water, and lie outside every township's buffer area.
        /// </summary>
        static bool isTilePositionValid(Township township, Vector2i tilePos)
        {
            Vector2i townshipPos = new Vector2i((township.townshipPos.x) + (tilePos.x * Township.RoadTileSize), (township.townshipPos.y) + (tilePos.y * Township.RoadTileSize));
            // A centre outside the map is refused before any map is read there.
            if (townshipPos.x < 0 || townshipPos.x >= WorldBuilder.Instance.BiomeMap.GetLength(0) || townshipPos.y < 0 || townshipPos.y >= WorldBuilder.Instance.BiomeMap.GetLength(1))
                return false;
            if (township.BiomeType != WorldBuilder.Instance.BiomeMap[townshipPos.x, townshipPos.y])
            {
                return false;
            }
            if (WorldBuilder.Instance.RadMap[townshipPos.x, townshipPos.y] > 0)
            {
                return false;
            }
            if (WorldBuilder.Instance.WaterMap[townshipPos.x, townshipPos.y] > 0)
            {
                return false;
            }
            foreach (Township _township in WorldBuilder.Instance.Townships)
            {
                if (_township.BufferArea.Contains(new UnityEngine.Vector2(townshipPos.x, townshipPos.y)))
                {
                    return false;
                }

            }


            for (int direction = 0; direction < directions8way.Length; direction++)
            {

                // For example, with a RoadTileSize of 100 the probes sit 50 cells out on each
                // axis, and the diagonal ones at (±50, ±50).
                Vector2i directionPoint = townshipPos + (directions8way[direction] * (Township.RoadTileSize / 2));
                if (directionPoint.x < 0 || directionPoint.x >= WorldBuilder.Instance.BiomeMap.GetLength(0))
                {
                    return false;
                }
                if (directionPoint.y < 0 || directionPoint.y >= WorldBuilder.Instance.BiomeMap.GetLength(1))
                {
                    return false;
                }
                if (township.BiomeType != WorldBuilder.Instance.BiomeMap[directionPoint.x, directionPoint.y])
                {
                    return false;
                }
                if (WorldBuilder.Instance.RadMap[directionPoint.x, directionPoint.y] > 0)
                {
                    return false;
                }
                if (WorldBuilder.Instance.WaterMap[directionPoint.x, directionPoint.y] > 0)
                {
                    return false;
                }

                foreach (Township _township in WorldBuilder.Instance.Townships)
                {
                    if (_township.BufferArea.Contains(new UnityEngine.Vector2(directionPoint.x, directionPoint.y)))
                    {
                        return false;
                    }

                }
            }
            return true;

        }

        /// <summary>
        /// Returns true when no orthogonal street neighbour shares the tile's district name. It
        /// compares by name, so copied and catalogue districts with the same name count as equal.
        /// </summary>
        static bool isOrphan(Vector2i _current, Township _township)
        {
            string district = _township.Streets[_current].District.name;
            for (int i = 0; i < directions.Length; i++)
            {
                if (_township.Streets.ContainsKey(_current + directions[i]))
                {
                    if (_township.Streets[_current + directions[i]].District.name == district)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Searches the other-district streets for a neighbour that belongs to the current tile's
        /// district and whose road exit faces back toward that street. It returns the first such
        /// neighbour, or _current itself when none is found.
        /// </summary>
        static Vector2i findSwapPosition(Vector2i _current, Township _township, List<Vector2i> _streetPositions)
        {
            string district = _township.Streets[_current].District.name;
            foreach (Vector2i current_ in _streetPositions)
            {
                if (current_ == _current)
                {
                    continue;
                }

                if (_township.Streets[current_].District.name == district)
                {
                    continue;
                }

                for (int i = 0; i < directions.Length; i++)
                {
                    if (current_ + directions[i] == _current)
                    {
                        continue;
                    }

                    if (_township.Streets.ContainsKey(current_ + directions[i]))
                    {
                        // (i + 2) % 4 is the opposite direction, so this reads the neighbour's
                        // exit pointing back at current_. For example, i = 0 (north) reads exit 2
                        // (south).
                        bool spawnable = _township.Streets[current_ + directions[i]].RoadExits[(i + 2) % 4];
                        if (spawnable == false)
                        {
                            continue;
                        }

                        if (_township.Streets[current_ + directions[i]].District.name == district)
                        {
                            return current_ + directions[i];
                        }
                    }
                }
            }

            return _current;
        }
    }

    /// <summary>
    /// Holds a grid position, a range and a list of translations. The constructor starts the list
    /// empty.
    /// </summary>
    public class GenerationLayer
    {
        public int x;
        public int y;
        public int Range;
        public List<TranslationData> children;

        public GenerationLayer(int _x, int _y, int _range)
        {
            x = _x;
            y = _y;
            Range = _range;
            children = new List<TranslationData>();
        }
    }
}
