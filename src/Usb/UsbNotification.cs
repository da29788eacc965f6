using System;
using System.Runtime.InteropServices;
using KeyMissionUtility.View;

namespace KeyMissionUtility.Usb
{
    /// <summary>
    /// Asks Windows to send a window WM_DEVICECHANGE messages when a USB device arrives or leaves.
    /// </summary>
    internal static class UsbNotification
    {
        /// <summary>
        /// GUID_DEVINTERFACE_USB_DEVICE, the interface class of every USB device.
        /// </summary>
        private static readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);

        /// <summary>
        /// Registers windowHandle for the arrival and removal of USB devices.
        /// </summary>
        public static void RegisterUsbDeviceNotification(IntPtr windowHandle)
        {
            MainWindowView.DEV_BROADCAST_DEVICEINTERFACE dbi = new MainWindowView.DEV_BROADCAST_DEVICEINTERFACE();
            dbi.dbcc_size = Marshal.SizeOf(dbi);
            dbi.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            dbi.dbcc_classguid = GuidDevinterfaceUSBDevice;
            dbi.dbcc_name = new char[256];

            // Windows copies the filter, so the buffer is freed at once.
            IntPtr buffer = Marshal.AllocHGlobal(dbi.dbcc_size);
            Marshal.StructureToPtr(dbi, buffer, false);
            RegisterDeviceNotification(windowHandle, buffer, DEVICE_NOTIFY_WINDOW_HANDLE);
            Marshal.FreeHGlobal(buffer);
        }
    }
}
