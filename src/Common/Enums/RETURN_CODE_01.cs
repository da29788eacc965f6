namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Result of the PlateCarreeForPC calls that report success as TRUE (SaveYouTubeTag,
    /// AddHighlightTags, ImageClipWithExif, ImageClipRectWithExif).
    /// </summary>
    public enum RETURN_CODE_01
    {
        RETURN_CODE_TRUE = 1,  // the call succeeded
    }
}
