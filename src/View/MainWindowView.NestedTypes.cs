/*
 * Nested helpers for the main window: a canvas that draws a tag mark on the playback timeline and
 * seeks to a stored position when clicked, a folder watcher that feeds directory create, delete
 * and rename events into shared GlobalVar state, and Win32 device-broadcast structures and enums
 * laid out for interop, plus an edit-type enum and delegate types. TagCanvas reads and writes its
 * parent window's play flag, movie time, slider and position. The three Watcher handlers share one
 * lock and the GlobalVar busy flag; each event that passes the path filter sets a state, marks
 * busy and starts mTimerLocalFolderReal. SetWatcher needs rootpath set first and clears earlier
 * subscriptions before attaching new ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using UserControl = System.Windows.Controls.UserControl;

namespace KeyMissionUtility.View
{
    public partial class MainWindowView : Window
    {
        #region 親フォームから独自構造体を組み込む


        /// <summary>
        /// Transparent canvas holding one thin black mark; a left-button release on it seeks
        /// playback to the position held in LPos and then syncs the parent slider.
        /// </summary>
        public class TagCanvas : Canvas
        {
     
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public TagCanvas(MainWindowView ParentWindow, int index)
            {

                // Kept so click handling can reach the parent's play state, movie time, slider and
                // position.
                mParentWindow = ParentWindow;

                //背景透過色
                this.Background = new SolidColorBrush(Colors.Transparent);

                //Margin設定
                this.Margin = new Thickness((37), 83, 0, 0);
                this.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                // Names are one-based, so index 0 gives "Tag1".
                this.Name = string.Format("Tag{0}", (index + 1));


                // The mark is 2 wide and 8 high, set 5 down from the canvas top; setLeft uses this
                // width to center it.
                TagRectange = new System.Windows.Shapes.Rectangle();
                TagRectange.Width = 2;
                TagRectange.Height = 8;
                TagRectange.StrokeThickness = 0;
                TagRectange.Fill = new SolidColorBrush(Colors.Black);
                SetTop(TagRectange, 5);
                this.Children.Add(TagRectange);
                // Subscribed once per instance here, so every tag handles its own clicks without
                // outside wiring.
                this.MouseLeftButtonUp +=   TagCanvas_MouseLeftButtonUp;
            }

            /// <summary>
            /// タグ枠
            /// </summary>
            public System.Windows.Shapes.Rectangle TagRectange { get; set; }


            /// <summary>
            /// Frame number turned into the slider value when the tag is clicked.
            /// </summary>
            private uint frameNumber;

            public uint FrameNumber
            {
                get { return frameNumber; }
                set { frameNumber = value; }
            }

            /// <summary>
            /// Playback position used for seeking; it is overwritten with the slider value at the
            /// end of each click.
            /// </summary>
            private uint Pos;

            public uint LPos
            {
                get { return Pos; }
                set { Pos = value; }
            }


            /// <summary>
            /// 位置変更
            /// </summary>
            /// <param name="left">左</param>
            public void setLeft(double left)
            {


                ///位置変更
                try
                {

                    // Subtracting half the width centers the mark on the given x; with width 2,
                    // left 100 puts the mark's left edge at 99. If TagRectange were null,
                    // Canvas.SetLeft would raise ArgumentNullException, a subclass of the caught
                    // ArgumentException, and the position would stay unchanged.
                    SetLeft(TagRectange, left - TagRectange.Width / 2); // タグ位置 

                }
                catch (ArgumentException)
                {
                    
                }
  
            }
            private MainWindowView mParentWindow;


            /// <summary>
            /// Passes the parent's current play flag, so the same seek path serves both playing and
            /// paused states.
            /// </summary>
            public void TagCanvas_MouseLeftButtonUp(Object sender, MouseButtonEventArgs e)
            {
                perFormClick(mParentWindow.IsMoviePlay);
            }

            /// <summary>
            /// Seeks to Pos; if playback was running it is paused and stopped first, and if it was
            /// not, one further frame is shown before pausing and stopping again.
            /// </summary>
            public void perFormClick(bool isMoviePlay)
            {
                // Compared below with Pos; a tag sitting exactly at the movie time starts one unit
                // earlier.
                double movieTime = mParentWindow.lMovieTime;
                
                if (isMoviePlay)
                {
                    WrapPlayPause();
                    
                    mw.MediaElementStop();
                }
                // Pos is uint and movieTime double, so the comparison is done in double; e.g. Pos
                // 120 with movie time 120.0 starts at 119.
                if (Pos == movieTime)
                {
                    WrapPlayStart(Pos - 1, 0);
                }
                else
                {
                    WrapPlayStart(Pos, 0);
                }

                // Only when not playing is the next frame shown, so the still image matches the
                // new position before playback is held.
                if (!isMoviePlay)
                {
                    
                    WrapDispNextFrame();
                
                    WrapPlayPause();
                    mw.MediaElementStop();
                }



                //再生カウンタ Sliderの更新を行う
                Slider sld = mParentWindow.sldPlay; 
                // The slider is driven from frameNumber, not from Pos, so the two may differ
                // before this line.
                sld.Value = ChangeFrameNumToSldValue(frameNumber);
                
                    // Cast truncates the slider value toward zero, e.g. 45.8 becomes 45, and the
                    // parent's lPos is then set to the same value.
                    Pos = (uint)sld.Value;
                    mParentWindow.lPos = Pos;
                
            }


        }

        #endregion

        #region フォルダ監視


        /// <summary>
        /// フォルダを監視し、新規ファイルがないか確認する。
        /// </summary>
        public class Watcher
        {


           
                #region フィールド

                /// <summary>
                /// 監視用フォルダパス
                /// </summary>
                public string nowCreateTask = string.Empty;

                /// <summary>
                /// Path of the delete event that set busy; a repeated delete for the same path
                /// returns without queuing again.
                /// </summary>
                public string nowDeleteTask = string.Empty;

                /// <summary>
                /// Path of the rename event that set busy, used the same way as nowDeleteTask.
                /// </summary>
                public string nowRenameTask = string.Empty;

                /// <summary>
                /// "." means no root chosen; SetWatcher and DelWatcher do nothing while it holds
                /// this value.
                /// </summary>
                public string rootpath = ".";

                /// <summary>
                /// Static, so it is shared by all Watcher instances; the rename handler stores the
                /// old path here with a trailing separator.
                /// </summary>
                public static string oldFullPath = string.Empty;


                /// <summary>
                ///フォルダを監視するコンポーネント
                /// </summary>
                public FileSystemWatcher fsWatcher = new FileSystemWatcher();

                #endregion

             /// <summary>
             /// ディレクトリ監視エリア設定
             /// </summary>
             /// <param name="path">パス</param>

            public void setpath(string path)
            {
                // Only the drive root is kept, e.g. "D:\\Videos\\clip" yields "D:\\", so the whole
                // drive is watched.
                fsWatcher.Path = System.IO.Path.GetPathRoot(path);
            }



            #region 各種処理

            /// <summary>
            /// 監視対象ファイルが更新された場合の処理
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public void directoryWatcher_OnChangedEvent(object sender, FileSystemEventArgs e)
            {
                // All three handlers lock the same object, so their updates to GlobalVar flags and
                // UpdatePathList happen one at a time.
                lock (GlobalVar.syncObject)
                {

                    // Paths under application data, the recycle bin, the Windows folder or
                    // ProgramData\Microsoft are filtered out; Contains is case-sensitive, which is
                    // why both recycle bin spellings are listed.
                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (!e.FullPath.Contains(localAppData) && !e.FullPath.Contains(appData) &&
                        !e.FullPath.Contains("$Recycle.Bin") && !e.FullPath.Contains("$RECYCLE.BIN") &&
                        !e.FullPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) &&
                        !e.FullPath.Contains("ProgramData\\Microsoft"))
                    {

                        // While busy stays set, the loop keeps spinning; it returns at once only
                        // when this event's path equals the create path already being handled.
                        while (GlobalVar.busy)
                        {
                            if (nowCreateTask == e.FullPath)
                            {
                                return;
                            }
                        }

                        // Flag, path and state are set together so the check below sees a CHANGE
                        // request.
                        GlobalVar.Realtimeflag = true;

                        GlobalVar.UpdatePathList.Add(e.FullPath);

                        GlobalVar.states = GlobalVar.CALLSTATE.CHANGE;
                    }

                    // This check also runs for filtered paths, so it starts the timer whenever the
                    // shared state already holds CHANGE with Realtimeflag set.
                    if (GlobalVar.Realtimeflag && GlobalVar.states == GlobalVar.CALLSTATE.CHANGE)
                    {
                        //スレッド多重防止
                        GlobalVar.busy = true;

                        nowCreateTask = e.FullPath;

                        // The timer starts only after busy and nowCreateTask are set, so later
                        // events see the path as in progress.
                        mTimerLocalFolderReal.Start();
                    }
                }
            }

            /// <summary>
            /// 監視対象ファイルが削除された場合の処理
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            public void directoryWatcher_OnDeletedEvent(object sender, FileSystemEventArgs e)
            {
                
                
                // Same flow as the create handler, but it records DELETE and tracks nowDeleteTask.
                lock (GlobalVar.syncObject)
                {

                    string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    if (!e.FullPath.Contains(localAppData) && !e.FullPath.Contains(appData) &&
                        !e.FullPath.Contains("$Recycle.Bin") && !e.FullPath.Contains("$RECYCLE.BIN") &&
                        !e.FullPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.Windows)) &&
                        !e.FullPath.Contains("ProgramData\\Microsoft"))
                    {

                        // Spins while busy, returning only for a repeat of the delete path already
                        // in progress.
                        while (GlobalVar.busy)
                        {
                            if (nowDeleteTask == e.FullPath)
                            {
                                return;
                            }
                        }

                        GlobalVar.UpdatePathList.Add(e.FullPath);

                        GlobalVar.Realtimeflag = true;

                        GlobalVar.states = GlobalVar.CALLSTATE.DELETE;
                    }

                    // Runs for filtered paths too, when the shared state already holds DELETE with
                    // Realtimeflag set.
                    if (GlobalVar.Realtimeflag && GlobalVar.states == GlobalVar.CALLSTATE.DELETE)
                    {
                        //スレッド多重防止
                        GlobalVar.busy = true;

                        nowDeleteTask = e.FullPath;


                        mTimerLocalFolderReal.Start();
                    }
                }
            }


            /// <summary>
            /// Declared with FileSystemEventArgs so it can attach to Renamed through delegate
            /// contravariance; the cast below relies on being raised only by Renamed.
            /// </summary>
            public void directoryWatcher_OnRenameEvent(object sender, FileSystemEventArgs e)
            {
                lock (GlobalVar.syncObject)
                {

                    String appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

                    // Only the local application data folder is filtered out here, unlike the
                    // other two handlers.
                    if (!e.FullPath.Contains(appData))
                    {
                        while (GlobalVar.busy)
                        {
                            if (nowRenameTask == e.FullPath)
                            {
                                return;
                            }
                        }

                        GlobalVar.UpdatePathList.Add(e.FullPath);

                        GlobalVar.Realtimeflag = true;

                        GlobalVar.states = GlobalVar.CALLSTATE.RENAME;
                    }

                    if (GlobalVar.Realtimeflag && GlobalVar.states == GlobalVar.CALLSTATE.RENAME)
                    {
                        //スレッド多重防止
                        GlobalVar.busy = true;

                        nowRenameTask = e.FullPath;
                        // A separator is appended to the old path, e.g. "D:\\a" becomes "D:\\a\\"
                        // on Windows.
                        oldFullPath = ((RenamedEventArgs) e).OldFullPath + Path.DirectorySeparatorChar;

                        mTimerLocalFolderReal.Start();
                    }
                }
            }

            #endregion

            #region イベントメソッド
            /// <summary>
            /// FileSystemWatcherを設定する
            /// </summary>
            public void SetWatcher()
            {
                // Detaching first keeps repeated calls from attaching each handler more than once.
                DelWatcher();


                if (rootpath != ".")
                {
                    try
                    {
                        // Setting Path to a directory that does not exist raises
                        // ArgumentException, handled by the catch below.
                        fsWatcher.Path = Path.GetPathRoot(rootpath); //監視するディレクトリ

                        //ファイルより、ディレクトリの作成、削除に反応する
                        fsWatcher.NotifyFilter = NotifyFilters.DirectoryName;

                        //サブディレクトリも監視
                        fsWatcher.IncludeSubdirectories = true;

                        //監視を開始
                        fsWatcher.Created += directoryWatcher_OnChangedEvent;
                        // With NotifyFilter set to DirectoryName, these events are raised for
                        // folders rather than plain files.
                        fsWatcher.Deleted += directoryWatcher_OnDeletedEvent;
                        fsWatcher.Renamed += directoryWatcher_OnRenameEvent;

                        // Events begin only after all three handlers are attached.
                        fsWatcher.EnableRaisingEvents = true;
                    }



                    catch (Exception ex) when (ex is FileNotFoundException || ex is ArgumentException)
                    {
                        // On failure the handlers are detached and rootpath reset to ".", so later
                        // Set and Del calls do nothing until a new root is set.
                        DelWatcher();

                        rootpath = ".";


                    }

                }

            }

            /// <summary>
            /// FileSystemWatcherを削除する
            /// </summary>
            public void DelWatcher()
            {
                // Detaching a handler that was never attached has no effect, so this is safe to
                // call before any SetWatcher.
                if (rootpath != ".")
                {
                    //-----------------------------------
                    //監視するディレクトリ
                    //-----------------------
                    fsWatcher.Path = Path.GetPathRoot(rootpath); //監視するディレクトリ

                    //ファイルより、ディレクトリの作成、削除に反応する
                    fsWatcher.NotifyFilter = NotifyFilters.DirectoryName;

                    //サブディレクトリも監視
                    fsWatcher.IncludeSubdirectories = true;

                    //監視を終了
                    fsWatcher.Created -= directoryWatcher_OnChangedEvent;

                    fsWatcher.Deleted -= directoryWatcher_OnDeletedEvent;

                    fsWatcher.Renamed -= directoryWatcher_OnRenameEvent;
                    // Events stop after the handlers are removed; the Path and filter settings
                    // above do not affect unsubscribing.
                    fsWatcher.EnableRaisingEvents = false;
                }
            }

            #endregion
        }

        #endregion
        #region prevent new widow

        /// <summary>
        /// Sequential Unicode layout with the name held inline as 256 UTF-16 chars, so the struct
        /// can be marshalled to and from native memory in one block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public char[] dbcc_name;
        }

        /// <summary>
        /// Device type codes written into broadcast headers; DBT_DEVTYP_HANDLE is the one the
        /// DEV_BROADCAST_HANDLE constructor uses.
        /// </summary>
        enum DBT_DEVTP : int
        {
            DBT_DEVTYP_OEM = 0x00000000,
            DBT_DEVTYP_DEVNODE = 0x00000001,
            DBT_DEVTYP_VOLUME = 0x00000002,
            DBT_DEVTYP_PORT = 0x00000003,
            DBT_DEVTYP_NET = 0x00000004,
            DBT_DEVTYP_DEVICEINTERFACE = 0x00000005 ,
            DBT_DEVTYP_HANDLE = 0x00000006,
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_HANDLE
        {
            /// <summary>
            /// Fills the header with the handle type and the given handle and clears the other
            /// fields; the size is worked out once and stored in the static PaddedSize.
            /// </summary>
            public DEV_BROADCAST_HANDLE(IntPtr deviceHandle)
            {
                header.dbch_reserved = 0;
                dbch_hdevnotify = IntPtr.Zero;
                dbch_eventguid = Guid.Empty;
                dbch_nameoffset = 0;

                this.header.dbch_devicetype = (int)DBT_DEVTP.DBT_DEVTYP_HANDLE;

                this.dbch_handle = deviceHandle;

                // Zero means not yet computed, so only the first construction pays for
                // Marshal.SizeOf.
                if (PaddedSize == 0)
                {
                    var sizeA = Marshal.SizeOf(typeof(DEV_BROADCAST_HANDLE));
                    PaddedSize = Padding(1 + sizeA, IntPtr.Size);
                }

                header.dbch_size = PaddedSize;
            }

            private static int PaddedSize;

            /// <summary>
            /// Rounds size up to the next multiple of alignment: size 41 with alignment 8 gives 48
            /// / 8 = 6, times 8 = 48, while 48 stays 48.
            /// </summary>
            private static int Padding(int size, int alignment)
            {
                var result = size + alignment - 1;
                result /= alignment;
                result *= alignment;

                return result;
            }

            #region 固定領域
            internal readonly DEV_BROADCAST_HDR header;
            internal readonly IntPtr dbch_handle;
            internal readonly IntPtr dbch_hdevnotify;
            internal readonly Guid dbch_eventguid;
            internal readonly int dbch_nameoffset;
            #endregion
        }

        /// <summary>
        /// Same codes as DBT_DEVTP but with a uint base type, matching the uint fields of
        /// DEV_BROADCAST_VOLUME.
        /// </summary>
        private enum DbtDevTyp : uint
        {
            /// <summary>
            /// OEM or IHV-defined device type.
            /// </summary>
            Oem = 0x00000000,
            /// <summary>
            /// Devnode number.
            /// </summary>
            DevNode = 0x00000001,
            /// <summary>
            /// Logical volume.
            /// </summary>
            Volume = 0x00000002,
            /// <summary>
            /// Serial, parallel.
            /// </summary>
            Port = 0x00000003,
            /// <summary>
            /// Network resource.
            /// </summary>
            Network = 0x00000004,
            /// <summary>
            /// Device interface class 
            /// </summary>
            DeviceInterface = 0x00000005,
            /// <summary>
            /// File system handle
            /// </summary>
            Handle = 0x00000006
        }

        /// <summary>
        /// Win32構造体にマッピング
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_VOLUME
        {
            public uint dbcv_size;
            public uint dbcv_devicetype;
            public uint dbcv_reserved;
            /// <summary>
            /// In the Win32 volume broadcast, bit 0 stands for drive A, bit 1 for B, and so on.
            /// </summary>
            public uint dbcv_unitmask;
        }

        /// <summary>
        /// Common header that begins every device broadcast; dbch_devicetype says which larger
        /// structure follows it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DEV_BROADCAST_HDR
        {
            public int dbch_size;
            public int dbch_devicetype;
            public int dbch_reserved;
        }

        #endregion

        #region Enum
        /// <summary>
        /// Values are fixed explicitly, so the numbers stay stable if members are reordered.
        /// </summary>
        public enum EDIT_TYPE
        {
            NONE = 0,                                   //何もしてないとき
            TRIMMING = 1,        /* トリミング */
            STILLCUT = 2,        /* フレームカット */
            SOUNDADD = 3,        /* 音入り替え */
            EFFECTADD = 4,        /* 効果入り替え */
            SAVEYOUTUBE = 5,
            HIGHLIGHTEDIT = 6,        /* ハイライト編集 */
            HIGHLIGHTGEN = 7       /* ハイライト生成 */
        }
        #endregion
        #region Delegate/Callback

        /// <summary>
        /// photoのコールバック
        /// </summary>
        /// <returns></returns>
        public delegate bool CallBack();

        /// <summary>
        /// 画像の取得を知らせるコールバック
        /// </summary>
        /// <param name="lCallType"></param>
        /// <param name="lEventNum"></param>
        public delegate void CallBackPtr(CALL_TYPE lCallType, int lEventNum);

        /// <summary>
        /// デリゲートBGWcompleteCheck
        /// </summary>
        /// <returns></returns>
        private delegate bool BGWcompleteCheck();

        #endregion
    }

   
}
