namespace KeyMissionUtility
{
    // Kind of callback call.
    public enum CALL_TYPE : uint
    {
        /// <summary>
        /// Values are fixed so they match the codes passed back by the native callback; they must
        /// not be renumbered.
        /// </summary>
        EVENT_CALL = 2290679807u,
        PROGRESS_CALL = 2005436535u,
    }
}
