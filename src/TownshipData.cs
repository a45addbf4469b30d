namespace WorldGenerationEngineFinal
{
    /// <summary>
    /// What one township kind asks of the planner.
    /// </summary>
    public class TownshipData
    {
        public bool GenerateOutskirts;
        /// <summary>
        /// The name of the district that the kind's outskirts take.
        /// </summary>
        public string OutskirtDistrict;
    }
}
