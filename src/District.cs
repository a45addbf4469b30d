using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace WorldGenerationEngineFinal
{
    public class District
    {
        public string name;
        public float weight;
        public int counter;
        public Color preview_color;
        public POITags townships;
        /// <summary>
        /// The prefab names that this district's tiles may spawn.
        /// </summary>
        public List<string> prefabs;

        /// <summary>
        /// A copy for one town's plan, with its counter at 0.
        /// </summary>
        public District(District other)
        {
            name = other.name;
            weight = other.weight;
            preview_color = other.preview_color;
            townships = other.townships;
            prefabs = other.prefabs;
        }

        /// <summary>
        /// Reads the properties weight, townships, preview_color ("r,g,b") and prefabs (a
        /// comma-separated list).
        /// </summary>
        public District(string name, DynamicProperties properties)
        {
            this.name = name;
            weight = float.Parse(properties.Values["weight"], CultureInfo.InvariantCulture);
            townships = POITags.Parse(properties.Values["townships"]);
            float[] rgb = properties.Values["preview_color"].Split(',').Select(c => float.Parse(c, CultureInfo.InvariantCulture)).ToArray();
            preview_color = new Color(rgb[0], rgb[1], rgb[2], 1f);
            prefabs = properties.Values["prefabs"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }
    }
}
