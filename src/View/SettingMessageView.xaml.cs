using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// SettingMessageView.xaml - SettingMessageView class program code behind.
    /// </summary>
    public partial class SettingMessageView : Window
    {

        // Define setting dialog results.
        public enum SettingDialogResult
        {
            Save,
            ContinuesWithout,
            Cancel
        }

        // Hold the selection result.
        public int SaveDialogResult;

        // Constructor process.
        public SettingMessageView()
        {
            InitializeComponent();
            SizeToContent = SizeToContent.WidthAndHeight;

            // Closing the window any other way than with the buttons reads as Cancel.
            SaveDialogResult = (int)SettingDialogResult.Cancel;   // Setting before processing (Cancel).
        }

        // Save button processing.
        private void btnSettingSave_Click(object sender, RoutedEventArgs e)
        {
            SaveDialogResult = (int)SettingDialogResult.Save;   // Save setting.
            this.Close();
        }

        // Continues Without button processing.
        private void btnSettingContinuesWithout_Click(object sender, RoutedEventArgs e)
        {
            SaveDialogResult = (int)SettingDialogResult.ContinuesWithout;   // Setting without saving (Continue without save).
            this.Close();
        }

        // Window close processing.
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
