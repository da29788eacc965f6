/*
 * Runs the startup sequence: LoadingViewSelfDo shows a loading window and starts a timer, and the
 * timer's single tick looks for a camera and decides what opens next. The tick enumerates MTP
 * devices through XcMtpApi.dll, chooses the first device whose name matches one of three known
 * names, and reads its serial number. It then shows CameraLinkView as a modal dialog. If the
 * dialog returns true, the main window opens with the name, serial and connection flag and
 * receives the loading window and support URL; otherwise the loading window is closed.
 * LoadingViewSelfDo must run first, because the tick uses wLoading.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Util;
namespace KeyMissionUtility.ViewModel
{
    class LoadingViewModel
    {
        #region Property.
        private bool m_bConnectDevice = false;
        private System.Windows.Threading.DispatcherTimer dTimer = new System.Windows.Threading.DispatcherTimer();
        private KeyMissionUtility.View.CameraLinkView wLinkView;
        private KeyMissionUtility.View.LoadingView wLoading;
        private KeyMissionUtility.View.MainWindowView wMainView;
        public bool bClose;
        public string supportUrl { get; set; }
        #endregion
        #region DLL Function
        /// <summary>
        /// This import and the one after it call the same native entry point: with -1 and a ref
        /// count it reports how many devices there are, and with the count and a buffer it fills
        /// one description per device.
        /// </summary>
        [DllImport("XcMtpApi.dll", EntryPoint = "XcEnumerateAllDevices", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcEnumerateAllDevices(int dwDeviceID, ref uint lpDesc);

        [DllImport("XcMtpApi.dll", EntryPoint = "XcEnumerateAllDevices", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcEnumerateAllDevices_2(uint dwDeviceID, IntPtr lpDesc);

        [DllImport("XcMtpApi.dll", EntryPoint = "XcChooseDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcChooseDevice(uint dwSelDev);

        [DllImport("XcMtpApi.dll", EntryPoint = "XcReleaseDevice", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcReleaseDevice();

        [DllImport("XcMtpApi.dll", EntryPoint = "XcSendOperation", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum, byte[] lpData, VARENUM vt, MTP_DIRECTION lDirection, out uint pdwResponse);
        #endregion
        #region LoadingViewSelfDo
        public void LoadingViewSelfDo()
        {
            wLoading = new KeyMissionUtility.View.LoadingView();
            wLoading.Show();
            this.dTimer.Tick += dTimer_Tick;
            // The timer fires once, two seconds after the loading window appears.
            dTimer.Interval = new TimeSpan(0, 0, 2);
            dTimer.Start();
        }
        #endregion
        #region dTimer_Tick
        void dTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first because ShowDialog below runs a nested message loop,
            // which would otherwise let the tick fire again.
            this.dTimer.Stop();
            string deviceName = string.Empty;
            string serial = string.Empty;

            uint DevCount = 0;
            int iResult = -1;
            iResult = XcEnumerateAllDevices(-1, ref DevCount);

            // A failed call or a count of zero goes to the else branch, and the program continues
            // with no connection and an empty name.
            if (iResult == 0 && DevCount > 0)
            {
                //Allocate the local buffer for saving the information of the enumerated devices.
                IntPtr lpDesc = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)DevCount * 512);

                // The buffer holds 512 bytes per device; for example, 2 devices get 1024 bytes.
                iResult = XcEnumerateAllDevices_2(DevCount, lpDesc);
                if (iResult >= 0)
                {
                    uint i = 0;
                    int ptr = 0;
                    // Names are read at the same 512-byte stride, so the third entry starts at
                    // lpDesc + 1024.
                    for (i = 0, ptr = 0; i < DevCount; i++, ptr += 512)
                    {
                        // Each slot is read as a null-terminated string, which on Windows
                        // PtrToStringAuto reads as UTF-16.
                        string name = System.Runtime.InteropServices.Marshal.PtrToStringAuto(lpDesc + ptr);


                        // If XcChooseDevice fails for a matching name, the loop moves on to the
                        // next entry; the first match that can be chosen wins, and the loop
                        // breaks.
                        if (name.Equals(GlobelDefine.DeviceName) || name.Equals(GlobelDefine.DeviceNameB) || name.Equals(GlobelDefine.DeviceNameA))
                        {
                            iResult = XcChooseDevice(i);
                            if (iResult >= 0)
                            {
                                m_bConnectDevice = true;
                                deviceName = name;
                                uint retCode;
                                byte[] cDevInfo = new byte[GlobelDefine.MAX_LEN];
                                int[] tmps = new int[3];
                                // The call uses no operation parameters, the device-info response
                                // fills cDevInfo, and PTP_DeviceInfo parses that buffer to get the
                                // serial number.
                                XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, tmps, 0, cDevInfo, VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out retCode);
                                KeyMissionUtility.View.PTP_DeviceInfo pDeviceInfo = new KeyMissionUtility.View.PTP_DeviceInfo(ref cDevInfo);
                                serial = pDeviceInfo.SerialNumber;
                                break;
                            }
                        }

                    }
                }
                // The buffer is freed once enumeration succeeded, whether or not a device was
                // chosen.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(lpDesc);

            }
            else
            {
                m_bConnectDevice = false;
            }
            // deviceName stays empty when no device was chosen. The link view then keeps its default
            // message.
            wLinkView = new KeyMissionUtility.View.CameraLinkView(deviceName, m_bConnectDevice);
            // The loading window is made invisible and moved off-screen instead of closed, because
            // the main window takes it over later. Top and Left are set before the size is zeroed
            // so they still use the old size; for example, a height of 200 gives Top -200.
            wLoading.Opacity = 0;
            wLoading.Top = 0 - wLoading.Height;
            wLoading.Left = 0 - wLoading.Width;
            wLoading.Width = 0;
            wLoading.Height = 0;
            // ShowDialog blocks until the link view closes: its auto-close returns true after two
            // seconds, and its button ends the process.
            var result = wLinkView.ShowDialog();
            if (result == true)
            {
                var winNm2 = deviceName;
                // A device named DeviceNameA is passed to the main window under the name
                // DeviceNameB.
                if (GlobelDefine.DeviceNameA.Equals(winNm2))
                {
                    winNm2 = GlobelDefine.DeviceNameB;
                }
                wMainView = new KeyMissionUtility.View.MainWindowView(winNm2, serial, m_bConnectDevice);
                wMainView.mLoading = this.wLoading;
                wMainView.supportUrl = this.supportUrl;
                wMainView.Show();
            }
            else
            {
                // The notice was closed without linking: the hidden loading window is the last
                // one, and closing it ends the program.
                wLoading.Close();
            }
        }
        #endregion
    }
}
