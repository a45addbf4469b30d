using UnityEngine;

namespace WorldGenerationEngineFinal
{
    /// <summary>
    /// One cell of a town's street layout.
    /// </summary>
    public class StreetTile
    {
        /// <summary>
        /// Quarter turns of the tile's shape.
        /// </summary>
        public enum PrefabRotations
        {
            None = 0,
            One = 1,
            Two = 2,
            Three = 3
        }

        public District District;
        public Stamp Stamp;
        /// <summary>
        /// World units that the tile covers.
        /// </summary>
        public Rect Area;
        /// <summary>
        /// Whether the tile opens up, right, down and left: the shape's exits turned by the
        /// rotation.
        /// </summary>
        public bool[] RoadExits = new bool[4];
        /// <summary>
        /// Whether the tile's shape takes a district's prefab.
        /// </summary>
        public bool TakesDistrict;

        public StreetTile(Stamp stamp, PrefabRotations rotation, bool[] shapeExits, bool takesDistrict)
        {
            Stamp = stamp;
            TakesDistrict = takesDistrict;
            for (int d = 0; d < 4; d++)
            {
                RoadExits[(d + (int)rotation) % 4] = shapeExits[d];
            }
        }
    }
}
