using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;

namespace KeyMissionUtility.View
{
    // ***********************
    // * Message view window
    // ***********************

    public partial class WFMessage : Window
    {

        // Define window styles.
        private const int GWL_STYLE = -16;
        /// <summary>
        /// System menu style bit; removing it hides the caption's close box.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;

        // Using dllimport for Windows functions.
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // Define event handler.
        public event EventHandler BtnCancelClick;
        public event EventHandler BtnSaveClick;
        public event EventHandler BtnContinuesWithoutClick;
        public event CancelEventHandler BtnClosingClick;

        // Define so that it can be acquired from the window on the outside.
        public int Status = (int)SaveStatus.None;   // Initialization.

        // Constructor process.
        public WFMessage()
        {
            InitializeComponent();
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        // Window close processing.
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (BtnClosingClick != null)
            {
                // Closing with the caption box or Alt+F4 leaves Status at 3, so it is turned into
                // Cancel here; a choice already made by a button is kept.
                if (Status == (int)SaveStatus.None)
                {
                    Status = (int)SaveStatus.Cancel;   // Setting before processing (Cancel).
                }
                // Passing the same CancelEventArgs lets the subscriber set Cancel to keep the
                // window open.
                BtnClosingClick(this, e);
            }
        }

        // Cancel button processing.
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (BtnCancelClick != null)
            {
                // Status changes only when a subscriber exists; otherwise it stays 3 and
                // Window_Closing turns it into Cancel, but only when BtnClosingClick is
                // subscribed.
                Status = (int)SaveStatus.Cancel;   // Setting before processing (Cancel).
                BtnCancelClick(this, new EventArgs());
            }
            Close();
        }

        // Save button processing.
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (BtnSaveClick != null)
            {
                Status = (int)SaveStatus.Save;   // Save setting.
                BtnSaveClick(this, new EventArgs());
            }
            Close();
        }

        // Continues Without button processing.
        private void btnContinuesWithout_Click(object sender, RoutedEventArgs e)
        {
            if (BtnContinuesWithoutClick != null)
            {
                // The window is hidden before the handler runs, so any work the handler starts
                // does not show with this prompt still on screen.
                this.Hide();
                Status = (int)SaveStatus.ContinuesWithout;   // Setting without saving (Continue without save).
                BtnContinuesWithoutClick(this, new EventArgs());
            }
            // Close raises Window_Closing after Status has been set, so the choice is not
            // overwritten with Cancel.
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }
    }
}
