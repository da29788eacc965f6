namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Result of SaveYouTubeTag.
    /// </summary>
    public enum ResultCode
    {
        SUCCESS = 1,  // SaveYouTubeTag's success, RETURN_CODE_01.RETURN_CODE_TRUE (stubs/PlateCarreeForPC.c)
    }
}
