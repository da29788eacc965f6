/*
 * Offers two choices while no camera is found: exit, which shuts the application down, or retry,
 * which pauses three seconds and replaces this window with a new main window that has an empty
 * device name, an empty serial and no connection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;

namespace KeyMissionUtility.View
{
    public partial class CameraWaittingView : Window
    {
        MainWindowView wMainView;
        
        public CameraWaittingView()
        {
            InitializeComponent();
            
        }
        private void APPlicationExit(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        private void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            // The sleep runs on the UI thread, so the window stops responding during the pause.
            Thread.Sleep(3000);
            this.Hide();
            wMainView = new MainWindowView(string.Empty, string.Empty, false);
            wMainView.Show();
            this.Close();
        }
    }
}
