namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Values passed to PlayChangeViewSplit. Constants, as the caller stores them in a short.
    /// </summary>
    public static class PlateCarreeSetting
    {
        public const short SPLIT_ORTHO = 0;        // one view, as MainWindowView's SPLIT_DEFAULT
        public const short SPLIT_PLATECARREE = 1;  // split view, as MainWindowView's SPLIT_2
    }
}
