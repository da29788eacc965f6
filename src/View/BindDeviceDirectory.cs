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
    /// <summary>
    /// Tree node for one device folder. Children load on the first read of DeviceDirectories, and
    /// IsSelected/IsExpanded raise change notices for binding.
    /// </summary>
    internal class BindDeviceDirectory : INotifyPropertyChanged
    {
        private List<BindDeviceDirectory> devicedirectories;

        public System.Windows.Media.ImageSource ImageIco { get; set; }

        /// <summary>
        /// Returns a small shell icon for the name. If the shell gives no icon, it falls back to
        /// the icon of the executable's folder.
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
        /// Static initializers run in textual order, so this must stay above strExpandPath, which
        /// reads it.
        /// </summary>
        static string strLastPath = GetAppConfig("LastPath");
        /// <summary>
        /// Parent of the last path: "C:\Pics\Trip" gives "C:\Pics", and "D:\Pictures\" gives
        /// "D:\Pictures". With no backslash it is empty.
        /// </summary>
        static string strExpandPath = strLastPath.LastIndexOf(@"\") >= 0 ? strLastPath.Substring(0, strLastPath.LastIndexOf(@"\")) : String.Empty;
        /// <summary>
        /// Reads appKey from a copy of the config in the temp "Config" folder. On any exception it
        /// returns My Pictures with a trailing backslash, or the system drive root if that folder
        /// is missing.
        /// </summary>
        static private string GetAppConfig(string appKey)
        {
            // Default when My Pictures does not exist, e.g. "C:\".
            string mypictureDirPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));

            try
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures)))
                {
                    mypictureDirPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + '\\';
                }

                string strTempFolderPath = MainWindowView.createTempFolder("Config");
                List<string> strData = Assembly.GetExecutingAssembly().Location.Split('\\').ToList();
                // Single throws unless exactly one path segment contains ".exe", and the catch
                // then returns the default.
                string strExeName = strData.Where(x => x.Contains(".exe")).Single();

                // The copy is made only once, so later reads use the temp copy even if the exe's
                // config changes.
                if (File.Exists(System.Windows.Forms.Application.ExecutablePath + ".config") == true && File.Exists(strTempFolderPath + "\\" + strExeName + ".config") == false)
                {
                    File.Copy(System.Windows.Forms.Application.ExecutablePath + ".config", strTempFolderPath + "\\" + strExeName + ".config");
                }

                XmlDocument xml = new XmlDocument();
                // No external DTDs or entities are fetched during Load.
                xml.XmlResolver = null;
                xml.Load(strTempFolderPath + "\\" + strExeName + ".config");
                XmlNode xn = xml.SelectSingleNode(@"//appSettings");
                // appKey sits inside single quotes in the XPath, so it must not contain one.
                XmlElement xe1 = (XmlElement)xn.SelectSingleNode(@"//add[@key='" + appKey + "']");
                // A stored path is returned only if a probe file can be created and deleted there
                // and its files listed. Any failure throws into the catch.
                if (xe1 != null)
                {
                    //已配置为非空   
                    using (FileStream fs = File.Create(xe1.Attributes["value"].Value + "\\write_check"))
                    { }
                    File.Delete(xe1.Attributes["value"].Value + "\\write_check");

                    DirectoryInfo d = new DirectoryInfo(xe1.Attributes["value"].Value);//获取当前目录信息
                    List<FileInfo> fileList = d.GetFiles("*.*").ToList();
                    fileList.Clear();
                    fileList = null;
                    return xe1.Attributes["value"].Value;
                }

                return mypictureDirPath;
            }
            catch (Exception)
            {
                return mypictureDirPath;
            }
        }

        public uint DirId { get; set; }

        /// <summary>
        /// Trailing backslashes are trimmed on the passed object itself, then one is appended:
        /// "DCIM\100ABC\" gives Name "100ABC" and Path "DCIM\100ABC\".
        /// </summary>
        public BindDeviceDirectory(PTP_ObjectInfo ptp_ObjectInfo)
        {
            this.DirId = ptp_ObjectInfo.Id;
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
            // Only a folder named exactly "DCIM" starts selected and open. Fields are set
            // directly, so no change notice fires here.
            if (ptp_ObjectInfo.FileName == "DCIM")
            {
                isSelected = true;
                isExpanded = true;
            }

            ImageIco = BindDeviceDirectory.GetSmallIconByExtension(ptp_ObjectInfo.FileName);
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        #region lazy loading

        /// <summary>
        /// Enumerated once and cached. If enumeration throws, the partial or empty list stays
        /// cached and is not retried.
        /// </summary>
        public IEnumerable<BindDeviceDirectory> DeviceDirectories
        {
            get
            {
                if (this.devicedirectories == null)
                {
                    this.devicedirectories = new List<BindDeviceDirectory>();

                    try
                    {

                        List<PTP_ObjectInfo> ptp_ObjectList = new List<PTP_ObjectInfo>();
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

        #region INotifyPropertyChanged Members
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Expand and Selected

        private bool isSelected;
        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        private bool isExpanded;
        /// <summary>
        /// Notifies only when the value actually changes.
        /// </summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsExpanded"));
                }
            }
        }
        #endregion
    }
}
