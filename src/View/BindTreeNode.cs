using System.ComponentModel;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// A node of a folder tree, on the camera or on disk. IsSelected/IsExpanded raise change
    /// notices for the tree's binding; a node made selected or open sets the fields directly.
    /// </summary>
    internal abstract class BindTreeNode : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Expand and Selected

        protected bool isSelected;
        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        protected bool isExpanded;
        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsExpanded"));
                }
            }
        }
        #endregion
    }
}
