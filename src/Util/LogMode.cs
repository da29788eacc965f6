namespace KeyMissionUtility.Util
{
    /// <summary>
    /// Levels are implicit from zero, with Error lowest. Any comparison by number depends on this
    /// order staying as it is.
    /// </summary>
    public enum LogMode
    {
        ///<summary>Error publication log</summary>
        Error,
        ///<summary>Warning issue log</summary>
        Warning,
        ///<summary>Await publication log</summary>
        Info,
        ///<summary>Issue Debug Log</summary>
        Debug,
        ///<summary>Release publication log</summary>
        Release,
    }
}
