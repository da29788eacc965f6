namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Result of SaveYouTubeTag.
    /// </summary>
    public enum ResultCode
    {
        SUCCESS = 1,  // SaveYouTubeTag succeeded, the same value as RETURN_CODE_01.RETURN_CODE_TRUE
    }
}
