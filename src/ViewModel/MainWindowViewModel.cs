namespace KeyMissionUtility.ViewModel
{
    /// <summary>
    /// The main window's DataContext. The window's own code does the work, so this only keeps the
    /// window it belongs to.
    /// </summary>
    class MainWindowViewModel
    {
        public KeyMissionUtility.View.MainWindowView MainView { get; private set; }

        public MainWindowViewModel(KeyMissionUtility.View.MainWindowView mainView)
        {
            MainView = mainView;
        }
    }
}
