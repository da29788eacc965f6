namespace KeyMissionUtility.Sequence
{
    /// <summary>
    /// Where the files of the chosen camera folder are transferred to, named "Id_FileName", and
    /// where their thumbnails are made.
    /// </summary>
    public class AsyncPath
    {
        private static readonly AsyncPath instance = new AsyncPath();

        /// <summary>
        /// The local folder of the camera files, set when a camera folder is chosen.
        /// </summary>
        public string Path { get; set; }

        private AsyncPath()
        {
            Path = string.Empty;
        }

        public static AsyncPath Instance()
        {
            return instance;
        }

        /// <summary>
        /// The thumbnail of a transferred file sits beside it, its name prefixed with "Thumbnail_".
        /// </summary>
        public string GetThumbNailPath(string fileName)
        {
            return System.IO.Path.Combine(Path, "Thumbnail_" + fileName);
        }
    }
}
