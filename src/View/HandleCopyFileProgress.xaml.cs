using System.Windows;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Progress of a transfer, download or delete of files. The caller fills the bar and the
    /// texts from its worker and adds its own handler to btnCancel to stop the work.
    /// </summary>
    public partial class HandleCopyFileProgress : Window
    {
        private bool isCancelClicked;

        public HandleCopyFileProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Whether the cancel button was pressed, so the caller can tell a stop from an end.
        /// </summary>
        public bool GetIsCancelClicked()
        {
            return isCancelClicked;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            isCancelClicked = true;
        }
    }
}
