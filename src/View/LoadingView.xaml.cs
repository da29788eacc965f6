using System.Windows;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Shown while the camera is looked for. LoadingViewModel shows it and moves it out of sight;
    /// the main window closes it once loaded.
    /// </summary>
    public partial class LoadingView : Window
    {
        public LoadingView()
        {
            InitializeComponent();
        }
    }
}
