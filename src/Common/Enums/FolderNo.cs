namespace KeyMissionUtility.Common.Enums
{
    /// <summary>
    /// The source shown in the file area: the camera or the local folders.
    /// </summary>
    public enum FolderNo
    {
        Camera = 0,
        Local = 1,
    }
}
