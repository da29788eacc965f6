using System;
using System.Runtime.InteropServices;

// Class implementation MainWindowView(Base).
namespace KeyMissionUtility.View {
    public partial class MainWindowView {

        // Define SHChangeNotify Entry.
        private struct SHChangeNotifyEntry {
            public IntPtr pIdl;
            public bool Recursively;
        }

        // Define SHNOTIFYSTRUCT.
        private struct SHNOTIFYSTRUCT {
            public uint dwItem1;
            public uint dwItem2;
        }

        // Define SHFILEOPSTRUCT.
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEOPSTRUCT {
            /// <summary>
            /// Field order and types follow the shell's SHFILEOPSTRUCT layout, so fields must not
            /// be reordered or retyped; CharSet.Auto marshals the strings as Unicode on Windows NT.
            /// </summary>
            public IntPtr hwnd;
            /// <summary>
            /// wFunc is marshalled as a 4-byte unsigned value to match the native field width.
            /// </summary>
            [MarshalAs(UnmanagedType.U4)]
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            /// <summary>
            /// Marshalled as a 4-byte Win32 BOOL rather than a 1-byte value, so the offsets of the
            /// following fields stay correct.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }

        // Define Media Placer status.
        private enum MediaElementStatus {
            /// <summary>
            /// Explicit zero anchors the later members, which count up from it as 1 and 2.
            /// </summary>
            MediaElementStatus_None = 0,
            MediaElementStatus_init,
            MediaElementStatus_Start
        };

        // Status check function.
        private delegate bool StateChecker();

        // The method is specified in the no argument.
        private delegate void NoArgDelegate();

        // Define Sound enumeration.
        private enum Sound {
            /// <summary>
            /// Off is 0 and On is 1, so the enum can be cast directly to and from a flag.
            /// </summary>
            Off,
            On
        }
    }
}
