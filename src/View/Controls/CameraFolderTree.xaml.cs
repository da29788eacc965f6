using System;
using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View.Controls
{
    public partial class CameraFolderTree : System.Windows.Controls.UserControl
    {
        MainWindowView mainWindow;

        public CameraFolderTree()
        {
            InitializeComponent();
            this.Loaded += ViewLoaded;
        }

        /// <summary>
        /// DataContext is read at Loaded rather than in the constructor, because it is inherited
        /// only after the control joins the tree. It is null when that context is not a
        /// MainWindowView.
        /// </summary>
        private void ViewLoaded(object sender, RoutedEventArgs r)
        {
            mainWindow = this.DataContext as MainWindowView;
        }


        public RoutedPropertyChangedEventArgs<Object> RoutedPropertyChangedEventArgs;
        /// <summary>
        /// The folder of the file named at launch, set by the main window when it loads.
        /// </summary>
        public string ListViewPath { get; set; }
        /// <summary>
        /// Wired to the tree's SelectedItemChanged event in XAML.
        /// </summary>
        public void ListFolderCamera_SelectedItemChanged_FirstTime(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
        }
    }
}
