/*
 * Biome kinds that the example and tests paint onto the world's maps.
 */
namespace WorldGenerationEngineFinal
{
    public enum BiomeType
    {
        forest,
        wasteland
    }
}
