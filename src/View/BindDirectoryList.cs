using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using KeyMissionUtility.Utility;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// The first level of the local folder tree: the ready drives, named as the shell names them.
    /// The last folder of the config is read first, so the nodes on its way open and it is selected.
    /// </summary>
    class BindDirectoryList : List<BindDirectory>
    {
        /// <summary>
        /// The last folder of the config when the list was made.
        /// </summary>
        public string LastPath { get; private set; }

        public BindDirectoryList()
        {
            LastPath = BindDirectory.GetDirectoryConfig("LastPath");

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (!drive.IsReady)
                {
                    continue;
                }

                ClassWin32.SHFILEINFO shfi;
                ClassWin32.SHGetFileInfo(drive.Name, 0, out shfi, (uint)Marshal.SizeOf(typeof(ClassWin32.SHFILEINFO)), ClassWin32.SHGFI.SHGFI_DISPLAYNAME);
                this.Add(new BindDirectory(drive.Name, shfi));
            }
        }
    }
}
