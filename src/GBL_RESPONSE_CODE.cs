namespace KeyMissionUtility
{
    /// <summary>
    /// PTP response codes that the settings senders compare with.
    /// </summary>
    enum GBL_RESPONSE_CODE
    {
        RC_OK = 0x2001,
    }
}
