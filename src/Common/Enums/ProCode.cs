namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// What a save job does; SaveRetry repeats the step its procNo names.
    /// </summary>
    public enum ProCode
    {
        /// <summary> Copy the selected file into the temporary file </summary>
        COPY = 0,
        /// <summary> Save for YouTube </summary>
        YOUTUBE = 1,
        /// <summary> Move the temporary file over the target, backing up the selected file </summary>
        SAVE = 2,
        /// <summary> Move the temporary file over the target, backing up the target itself </summary>
        ANOTHER = 3
    }
}
