/*
 * Asks whether to save, records the choice as a SavePrcs value in the public mResult field, and
 * closes. The caller reads mResult once the window has closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Util;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// EditSave.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditSave : Window
    {
        #region Property.
        private MainWindowView mMainWin;
        private delegateEditSave mpDelegate;
        /// <summary>
        /// Keeps default(SavePrcs) if the window is closed without pressing any of the three
        /// buttons.
        /// </summary>
        public SavePrcs mResult;
        #endregion
        #region Function.
        public EditSave()
        {
            InitializeComponent();
        }
        public EditSave(MainWindowView pMain, delegateEditSave p)
        {
            InitializeComponent();
            mMainWin = pMain;
            mpDelegate = p;
        }
        #endregion
        #region Custom Event Handler
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Choosing save is reported as PRCS_OVER_OK.
            mResult = SavePrcs.PRCS_OVER_OK;
            this.Close();
        }

        private void btnNoSave_Click(object sender, RoutedEventArgs e)
        {
            mResult = SavePrcs.PRCS_NOSAVE;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            mResult = SavePrcs.PRCS_CANCEL;
            this.Close();
        }
        #endregion
    }
}
