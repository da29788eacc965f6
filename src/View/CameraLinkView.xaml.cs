/*
 * Shows a device-link notice that closes itself two seconds after loading and reports success to
 * the code that opened it. The two-argument constructor supplies the device name for the message
 * and whether a device is connected. Window_Loaded runs the wait on a background thread and hands
 * the close back to the UI thread. The button instead releases the connected device through native
 * XcMtpApi.dll calls and ends the whole process.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using KeyMissionUtility.Properties;

namespace KeyMissionUtility.View
{
    public  partial class CameraLinkView : System.Windows.Window
    {
        string mDeviceName;
        bool m_bConnectDevice = false;

        #region Common Constant
        public CameraLinkView()
        {
            InitializeComponent();
        }
        public CameraLinkView(string deviceName,bool bConnectDevice)
        {
            InitializeComponent();
            mDeviceName = deviceName;
            m_bConnectDevice = bConnectDevice;
        }
        #endregion
        #region Common EventHandler
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty name leaves the message from the XAML unchanged; otherwise each "%s" in the
            // resource text is replaced with the device name.
            if (mDeviceName != string.Empty)
            {
                this.tbMsg.Content = KeyMissionUtility.Properties.Resources.M_941.ToString().Replace("%s", mDeviceName);
            }
            // The two-second sleep runs on a thread-pool thread so the window stays responsive
            // while the notice is shown.
            await Task.Run(new Func<int>(WaitAndClose));
        }
        private int WaitAndClose()
        {
            Thread.Sleep(2000);
            // A WPF window can only be closed from its own thread, so the close is marshalled
            // through the Dispatcher.
            this.Dispatcher.Invoke((MethodInvoker)delegate
            {
                AutoClose();
            });
            return 0;
        }

        private void AutoClose()
        {
            // A DialogResult of true lets the ShowDialog caller go on to open the main window;
            // setting it throws if the window was not opened as a dialog, and the empty catch
            // drops that.
            try
            {
               this.DialogResult = true;
               this.Close();
            }
            catch { }
        }

        public void Button_Click_Link(object sender, RoutedEventArgs e)
        {
            // The native device is released only when the caller reported a connection, in the
            // order callback, event notifications, then device.
            if (m_bConnectDevice)
            {
                XcUnRegisterForCallback();
                XcUnregisterForEventNotifications();
                XcReleaseDevice();
            }
            // Killing the current process ends the program at once, before the lines after it can
            // run.
            System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
            p.Kill();
            this.DialogResult = false;
            this.Close();
        }
        public void DragWindow(object sender, MouseButtonEventArgs args)
        {
            this.DragMove();
        }
        #endregion
        #region DLL Function
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcUnRegisterForCallback();

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcUnregisterForEventNotifications();

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcReleaseDevice();
        #endregion
    }
}
