namespace KeyMissionUtility.View
{
    /// <summary>
    /// State the views share about the file work they run.
    /// </summary>
    public static class cm_v_ctrl
    {
        /// <summary>
        /// Set when the stop (cancel) button ended the last file operation.
        /// </summary>
        public static bool g_bolStopClicked;
    }
}
