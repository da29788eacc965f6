namespace KeyMissionUtility
{
    /// <summary>
    /// Variant types that tell XcSendOperation how lpData is laid out. The values are Windows'
    /// VARENUM (the same as System.Runtime.InteropServices.VarEnum); the camera library reads them.
    /// </summary>
    public enum VARENUM
    {
        VT_BSTR = 8,
        VT_UI1 = 17,
        VT_UI2 = 18,
        VT_UI4 = 19,
        VT_VOID = 24,
        VT_STREAM = 66,
        VT_ARRAY = 0x2000,
    }
}
