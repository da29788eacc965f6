namespace KeyMissionUtility.UtilityClass
{
    /// <summary>
    /// The highlight tag information of a movie, as GetHighLightsFromMedia reports it.
    /// </summary>
    public class HLTG_ATOM
    {
        /// <summary>
        /// Number of highlight tags the movie holds; 0 when it holds none.
        /// </summary>
        public int TotalTags { get; set; }
    }
}
