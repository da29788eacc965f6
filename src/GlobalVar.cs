using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace KeyMissionUtility
{
    /// <summary>
    /// The drive and folder-change state that the main window's drive and folder watchers share.
    /// Index i of the drive arrays is drive letter 'A' + i.
    /// </summary>
    internal static class GlobalVar
    {
        /// <summary>
        /// The kind of change that the paths in UpdatePathList went through.
        /// </summary>
        public enum CALLSTATE
        {
            CHANGE,
            DELETE,
            RENAME,
        }

        /// <summary>
        /// The root of each drive letter, "A:\" to "Z:\".
        /// </summary>
        public static readonly string[] rootdrive =
        {
            @"A:\", @"B:\", @"C:\", @"D:\", @"E:\", @"F:\", @"G:\", @"H:\", @"I:\", @"J:\", @"K:\", @"L:\", @"M:\",
            @"N:\", @"O:\", @"P:\", @"Q:\", @"R:\", @"S:\", @"T:\", @"U:\", @"V:\", @"W:\", @"X:\", @"Y:\", @"Z:\",
        };

        /// <summary>
        /// Whether each drive letter is ready now, as returnedReadyDrive last found.
        /// </summary>
        public static bool[] validDrive = new bool[26];

        /// <summary>
        /// validDrive as it was at the previous check, to see which drives came or went.
        /// </summary>
        public static bool[] pastValidDrive = new bool[26];

        /// <summary>
        /// The number of ready drives that returnedReadyDrive last found.
        /// </summary>
        public static int readyDriveNum;

        /// <summary>
        /// The number of ready drives at the previous check.
        /// </summary>
        public static int oldReadyDriveNum;

        /// <summary>
        /// The folders and drive roots that changed and wait to be shown in the local folder tree.
        /// </summary>
        public static List<string> UpdatePathList = new List<string>();

        /// <summary>
        /// The kind of change of the paths in UpdatePathList.
        /// </summary>
        public static CALLSTATE states;

        /// <summary>
        /// True while changes wait for the local folder refresh timer.
        /// </summary>
        public static bool Realtimeflag;

        /// <summary>
        /// True while UpdatePathList is queued for the refresh; the watchers wait until it is
        /// cleared. Read across threads, so it is volatile.
        /// </summary>
        public static volatile bool busy;

        /// <summary>
        /// Lock shared by the folder watchers' handlers.
        /// </summary>
        public static readonly object syncObject = new object();

        /// <summary>
        /// The folder of the program's executable.
        /// </summary>
        public static readonly string ExecutingAssemblyDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Sets validDrive and readyDriveNum from the drives that are ready now and returns the
        /// number of ready drives.
        /// </summary>
        public static int returnedReadyDrive()
        {
            bool[] ready = new bool[26];
            int count = 0;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                int index = Array.IndexOf(rootdrive, drive.Name);
                if (index >= 0 && drive.IsReady)
                {
                    ready[index] = true;
                    count++;
                }
            }

            validDrive = ready;
            readyDriveNum = count;
            return count;
        }
    }
}
