/*
 * Shows a progress window whose caption has no system menu, and records in a public flag whether
 * the user pressed Cancel; pressing Cancel only sets the flag, so callers have to read it
 * themselves.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Runtime.InteropServices;

namespace KeyMissionUtility.View
{
    // *******************
    // * Progress view
    // *******************
    public partial class Progress : Window
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // Set when the cancel button was pressed.
        public bool cancel;

        // Supress the CLOSE behavior.
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            IntPtr wnd = new WindowInteropHelper(this).Handle;
            int style = GetWindowLong(wnd, GWL_STYLE);
            // Clearing the system-menu bit removes the caption's close button and icon menu, so
            // the window cannot be closed from its title bar.
            style &= ~WS_SYSMENU;
            SetWindowLong(wnd, GWL_STYLE, style);
        }

        // Constructor process.
        public Progress()
        {

            InitializeComponent();

            ResizeMode = ResizeMode.NoResize;

            // Starts false so that a new window reads as not cancelled.
            cancel = false;
        }

        // Cancel button processing.
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            cancel = true;
        }
    }
}
