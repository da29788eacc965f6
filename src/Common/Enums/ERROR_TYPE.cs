namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// First argument of ShowErrorDialog: OK opens the result notice, RETRY the error box.
    /// </summary>
    public enum ERROR_TYPE
    {
        ERROR_TYPE_OK = 0,
        ERROR_TYPE_RETRY = 1
    }
}
