using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace KeyMissionUtility.Utility
{
    /// <summary>
    /// The native child window that hosts the player's view inside the main window, plus the
    /// shell call that reads file icons. MainWindowView places it in WindowHostElement and reads
    /// the window's messages through MessageHook.
    /// </summary>
    public class ClassWin32 : HwndHost
    {
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;

        /// <summary>
        /// Makes a static control send mouse messages to its own window procedure.
        /// </summary>
        private const int SS_NOTIFY = 0x00000100;

        /// <summary>
        /// Flags of SHGetFileInfo.
        /// </summary>
        [Flags]
        public enum SHGFI : uint
        {
            SHGFI_SMALLICON = 0x00000001,
            SHGFI_ICON = 0x00000100,
            SHGFI_DISPLAYNAME = 0x00000200,
        }

        /// <summary>
        /// What SHGetFileInfo returns about a file: its icon handle and names.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr hWnd);

        /// <summary>
        /// Creates the child window; WPF sizes it to the element's layout.
        /// </summary>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            IntPtr hwnd = CreateWindowEx(0, "static", string.Empty, WS_CHILD | WS_VISIBLE | SS_NOTIFY, 0, 0, 0, 0, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            return new HandleRef(this, hwnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow(hwnd.Handle);
        }
    }
}
