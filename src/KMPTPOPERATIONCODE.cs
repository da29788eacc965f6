namespace KeyMissionUtility
{
    /// <summary>
    /// PTP operation codes that the settings are sent with.
    /// </summary>
    enum KMPTPOPERATIONCODE
    {
        // SetDevicePropValue
        S1_SET_PROP_VALUE = 0x1016,
    }
}
