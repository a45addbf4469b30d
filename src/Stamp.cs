using UnityEngine;

namespace WorldGenerationEngineFinal
{
    /// <summary>
    /// Where a stamp or prefab is placed: world position, scale and rotation in degrees.
    /// </summary>
    public class TranslationData
    {
        public int x;
        public int y;
        public float scale;
        public int rotation;

        public TranslationData(int x, int y, float scale, int rotation)
        {
            this.x = x;
            this.y = y;
            this.scale = scale;
            this.rotation = rotation;
        }
    }

    /// <summary>
    /// The source of a stamp, by name. No image is loaded here: drawing is the engine's.
    /// </summary>
    public class RawStamp
    {
        public string name;

        public RawStamp(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// A placed stamp; it keeps what it is given.
    /// </summary>
    public class Stamp
    {
        public RawStamp rawStamp;
        public TranslationData translation;
        public bool isCustomColor;
        public Color customColor;
        public float alpha;
        public bool additive;
        public string name;

        public Stamp(RawStamp rawStamp, TranslationData translation, bool isCustomColor, Color customColor, float alpha, bool additive, string name)
        {
            this.rawStamp = rawStamp;
            this.translation = translation;
            this.isCustomColor = isCustomColor;
            this.customColor = customColor;
            this.alpha = alpha;
            this.additive = additive;
            this.name = name;
        }
    }
}
