using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using KeyMissionUtility.Utility;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Tree node for one local folder, its Path ending with a separator. Subfolders are listed on
    /// the first read of Directories (hidden ones left out); until then directories is null.
    /// </summary>
    internal class BindDirectory : BindTreeNode
    {
        /// <summary>
        /// The subfolders' nodes, null until listed. The window adds and removes nodes here when
        /// folders change on disk, and then binds the tree again.
        /// </summary>
        public List<BindDirectory> directories;

        /// <summary>
        /// The last folder of the config, read by GetDirectoryConfig; its node starts selected.
        /// </summary>
        static string strLastPath = String.Empty;
        /// <summary>
        /// Parent of the last path: "C:\Pics\Trip" gives "C:\Pics", and "D:\Pictures\" gives
        /// "D:\Pictures". With no backslash it is empty. The nodes on its way start open.
        /// </summary>
        static string strExpandPath = String.Empty;

        /// <summary>
        /// Reads the folder of appKey from the config again, for the nodes made from now on, and
        /// returns it.
        /// </summary>
        public static string GetDirectoryConfig(string appKey)
        {
            strLastPath = GetAppConfig(appKey);
            strExpandPath = strLastPath.LastIndexOf(@"\") >= 0 ? strLastPath.Substring(0, strLastPath.LastIndexOf(@"\")) : String.Empty;
            return strLastPath;
        }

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

        /// <summary>
        /// "D:\Pics" and "D:\Pics\" both give Path "D:\Pics\" and Name "Pics"; a drive root keeps
        /// its path as its name. The node of the last folder starts selected and the nodes on its
        /// way open. Fields are set directly, so no change notice fires here.
        /// </summary>
        internal BindDirectory(string path)
        {
            this.Path = path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? path : path + System.IO.Path.DirectorySeparatorChar;
            this.Name = System.IO.Path.GetFileName(this.Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
            if (String.IsNullOrEmpty(this.Name))
            {
                this.Name = this.Path;
            }

            isSelected = this.Path.Equals(strLastPath, StringComparison.OrdinalIgnoreCase);
            isExpanded = strExpandPath.StartsWith(this.Path, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A drive, or a folder added by the window; the shell's display name, when it gives one,
        /// names the node.
        /// </summary>
        public BindDirectory(string path, ClassWin32.SHFILEINFO shfi) : this(path)
        {
            if (!String.IsNullOrEmpty(shfi.szDisplayName))
            {
                this.Name = shfi.szDisplayName;
            }
        }

        public string Name { get; private set; }

        public string Path { get; private set; }

        #region lazy loading

        /// <summary>
        /// Listed once, by name. A folder that cannot be read lists nothing.
        /// </summary>
        public IEnumerable<BindDirectory> Directories
        {
            get
            {
                if (this.directories == null)
                {
                    this.directories = new List<BindDirectory>();

                    try
                    {
                        foreach (DirectoryInfo directory in new DirectoryInfo(this.Path).GetDirectories().OrderBy(d => d.Name, StringComparer.OrdinalIgnoreCase))
                        {
                            // Hidden folders, such as the thumbnail folder $Temp, are left out.
                            if ((directory.Attributes & FileAttributes.Hidden) == 0)
                            {
                                this.directories.Add(new BindDirectory(directory.FullName));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return this.directories;
            }
        }

        #endregion //lazy loading
    }
}
