namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Both arguments of ShowErrorDialog in one list: the Type members choose the dialog, the
    /// MSG members the message number that CustomMessageBox shows.
    /// </summary>
    public enum ErrorCodeSelect
    {
        /// <summary> Result notice </summary>
        TypeInfo = 0,
        /// <summary> Error box </summary>
        TypeError = 1,
        /// <summary> Result notice: processing finished </summary>
        MSG_INF_000 = 0,
        /// <summary> Error box: the selected file is not there </summary>
        MSG_WFE = 0,
        /// <summary> Result notice: the file was saved </summary>
        MSG_RFS = 2,
        /// <summary> Error box: not enough free disk space </summary>
        MSG_DFU = 6
    }
}
