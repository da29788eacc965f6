/*
 * Builds a browsable tree of device folders for WPF binding. The constructor takes its name, path
 * and shell icon from an object-info record. DeviceDirectories lists the child folders through
 * MainWindowView.PTP_EnumObjects on first read and wraps each in a new node, so the tree grows one
 * level at a time as it is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using KeyMissionUtility.Utility;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Windows;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices;

namespace KeyMissionUtility.View
{
    internal class BindDeviceDirectory : BindTreeNode
    {
        /// <summary>
        /// Child nodes: null until DeviceDirectories is first read, then kept for the life of this
        /// node.
        /// </summary>
        private List<BindDeviceDirectory> devicedirectories;

        public System.Windows.Media.ImageSource ImageIco { get; set; }

        /// <summary>
        /// Asks the shell for the small icon that matches the given string and turns the returned
        /// icon handle into a WPF image. If no icon comes back, the icon of the executing
        /// assembly's directory is used instead.
        /// </summary>
        public static System.Windows.Media.ImageSource GetSmallIconByExtension(string extension)
        {
            ClassWin32.SHGFI SHGFI_Flag = ClassWin32.SHGFI.SHGFI_ICON | ClassWin32.SHGFI.SHGFI_DISPLAYNAME | ClassWin32.SHGFI.SHGFI_SMALLICON;

            ClassWin32.SHFILEINFO shfi = new ClassWin32.SHFILEINFO();
            IntPtr p = ClassWin32.SHGetFileInfo(extension, 0, out shfi, (uint)Marshal.SizeOf(typeof(ClassWin32.SHFILEINFO)), SHGFI_Flag);
            System.Drawing.Icon smallIcon;
            if (p == IntPtr.Zero || shfi.hIcon == IntPtr.Zero)
            {
                p = ClassWin32.SHGetFileInfo(GlobalVar.ExecutingAssemblyDirectoryPath, 0, out shfi, (uint)Marshal.SizeOf(typeof(ClassWin32.SHFILEINFO)), SHGFI_Flag);
                smallIcon = System.Drawing.Icon.FromHandle(shfi.hIcon);
                return Imaging.CreateBitmapSourceFromHIcon(smallIcon.Handle,
                                                           Int32Rect.Empty,
                                                           System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());

            }

            smallIcon = System.Drawing.Icon.FromHandle(shfi.hIcon);
            return Imaging.CreateBitmapSourceFromHIcon(smallIcon.Handle,
                                                       Int32Rect.Empty,
                                                       System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Object handle on the device, passed as the parent handle when the child folders are
        /// listed.
        /// </summary>
        public uint DirId { get; set; }

        public BindDeviceDirectory(PTP_ObjectInfo ptp_ObjectInfo)
        {
            this.DirId = ptp_ObjectInfo.Id;
            // Trailing backslashes are cut, on the passed record too, so the split below finds the
            // last real segment and Path ends in exactly one backslash; e.g. "DCIM\100TEST\" gives
            // Path "DCIM\100TEST\" and Name "100TEST".
            ptp_ObjectInfo.FileName = ptp_ObjectInfo.FileName.TrimEnd(new char[] { '\\' });    //修改Bug1032
            this.Path = ptp_ObjectInfo.FileName + '\\';
            int pos = ptp_ObjectInfo.FileName.LastIndexOf('\\');
            if (pos >= 0)
            {
                this.Name = ptp_ObjectInfo.FileName.Substring(pos + 1);
            }
            else
            {
                this.Name = ptp_ObjectInfo.FileName;
            }
            // Only a folder whose whole name is exactly DCIM starts selected and expanded.
            if (ptp_ObjectInfo.FileName == "DCIM")
            {
                isSelected = true;
                isExpanded = true;
            }

            // If the shell has no icon for this name, the fallback in GetSmallIconByExtension
            // supplies one.
            ImageIco = BindDeviceDirectory.GetSmallIconByExtension(ptp_ObjectInfo.FileName);
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        #region lazy loading

        public IEnumerable<BindDeviceDirectory> DeviceDirectories
        {
            get
            {
                // The list is created before enumeration, so a failure leaves it empty or partly
                // filled, and later reads return it without trying again.
                if (this.devicedirectories == null)
                {
                    this.devicedirectories = new List<BindDeviceDirectory>();

                    try
                    {

                        List<PTP_ObjectInfo> ptp_ObjectList = new List<PTP_ObjectInfo>();
                        // Only association objects, the folder format, under this node's handle
                        // are listed.
                        MainWindowView.PTP_EnumObjects(DirId, MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION, ptp_ObjectList);

                        foreach (PTP_ObjectInfo ptp in ptp_ObjectList)
                        {
                            this.devicedirectories.Add((new BindDeviceDirectory(ptp)));
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return this.devicedirectories;
            }
        }

        #endregion //lazy loading
    }
}
