namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// Second argument of ShowErrorDialog: the message number that SetError and SettingResult
    /// hand to CustomMessageBox, which takes the text from Properties.Resources.
    /// </summary>
    public enum ERROR_MESSAGE_ID
    {
        /// <summary> The file was saved (result notice) </summary>
        MESSAGEID_08 = 2,
        /// <summary> The processing was stopped </summary>
        MESSAGEID_32 = 3,
        /// <summary> Not enough free disk space </summary>
        MESSAGEID_112 = 6
    }
}
