using System;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using KeyMissionUtility.View;
using KeyMissionUtility.ViewModel;

namespace KeyMissionUtility
{
    /// <summary>
    /// The start. A second launch hands its file to the running instance and ends; the first
    /// shows the loading window, which goes on to the link notice and the main window. The
    /// program ends when the last window closes or when the main window's Closed kills the
    /// process.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// WM_COPYDATA's data; MainWindowView.ReceiveString reads lpData as the file path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string lpData;
        }

        private const int WM_COPYDATA = 0x004A;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process running in Process.GetProcessesByName(current.ProcessName))
            {
                if (running.Id != current.Id && running.MainWindowHandle != IntPtr.Zero)
                {
                    if (e.Args.Length > 0)
                    {
                        COPYDATASTRUCT cds = new COPYDATASTRUCT();
                        cds.lpData = e.Args[0];
                        cds.cbData = (e.Args[0].Length + 1) * 2;
                        SendMessage(running.MainWindowHandle, WM_COPYDATA, IntPtr.Zero, ref cds);
                    }
                    Shutdown();
                    return;
                }
            }

            if (e.Args.Length > 0)
            {
                MainWindowView.initialFileList.AddRange(e.Args);
                MainWindowView.global_WPF_FileName = e.Args[0];
            }
            LoadingViewModel loading = new LoadingViewModel();
            loading.supportUrl = ConfigurationManager.AppSettings["SupportUrl"];
            loading.LoadingViewSelfDo();
        }
    }
}
