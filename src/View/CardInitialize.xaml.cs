/*
 * Confirmation dialog for formatting the card: OK asks the main window to run executeCardFormat
 * and then closes, while Cancel just closes. Both constructors make the window size itself to its
 * content.
 */
using KeyMissionUtility.ViewModel;
using System.Windows;
using System.Windows.Media.Animation;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// CardInitialize.xaml の相互作用ロジック
    /// </summary>
    public partial class CardInitialize : Window
    {
        MainWindowView mMain = null;        
        public CardInitialize()
        {
            InitializeComponent();
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        /// <summary>
        /// Only this constructor sets mMain, so the OK button works only in dialogs built with a
        /// main window.
        /// </summary>
        public CardInitialize(MainWindowView main)
        {
            InitializeComponent();
            SizeToContent = SizeToContent.WidthAndHeight;
            mMain = main;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            mMain.executeCardFormat();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
