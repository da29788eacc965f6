using System.ComponentModel;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// One file of the local or camera thumbnail list. Name and Pic can change while the item is
    /// listed (a rename, a new thumbnail), so every property raises a change notice for binding.
    /// </summary>
    public class LVData : INotifyPropertyChanged
    {
        private string name;
        private string pic;
        private string mrk1;
        private string mrk2;
        private string type;

        /// <summary>
        /// Full path of the local file; for a camera file, the path of its cached copy.
        /// </summary>
        public string filePath { get; set; }

        /// <summary>
        /// Object handle of a camera file; 0 for a local file.
        /// </summary>
        public uint FileId { get; set; }

        /// <summary>
        /// Object format of the file; 12288 (undefined), which nothing sets otherwise, is deleted
        /// by its name alone (other formats delete only a JPEG and its movie).
        /// </summary>
        public int ExtensionId { get; set; } = (int)MTP_FORMATCODE.MTP_FORMATCODE_UNDEFINED;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Path of the thumbnail image.
        /// </summary>
        public string Pic
        {
            get { return this.pic; }
            set { this.pic = value; this.OnPropertyChanged("Pic"); }
        }

        /// <summary>
        /// Badge images (movie, 360), filled from the left; empty when there is none.
        /// </summary>
        public string Mrk1
        {
            get { return this.mrk1; }
            set { this.mrk1 = value; this.OnPropertyChanged("Mrk1"); }
        }

        public string Mrk2
        {
            get { return this.mrk2; }
            set { this.mrk2 = value; this.OnPropertyChanged("Mrk2"); }
        }

        /// <summary>
        /// One of the THUMBNAIL_FILETYPE_ values of MainWindowView.
        /// </summary>
        public string Type
        {
            get { return this.type; }
            set { this.type = value; this.OnPropertyChanged("Type"); }
        }

        #region INotifyPropertyChanged Members
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
