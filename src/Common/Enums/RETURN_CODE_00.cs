namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Result of the PlateCarreeForPC calls that report success as SUCCEEDED (TrimMovie, AddSound,
    /// AddEffectSetting, GenerateHighlightTagVideo, RecClipStop).
    /// </summary>
    public enum RETURN_CODE_00
    {
        RETURN_CODE_SUCCEEDED = 0,  // the call succeeded
    }
}
