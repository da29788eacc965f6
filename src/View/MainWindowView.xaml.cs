/*
 * Holds the main window's state as instance fields and declares the native functions the window
 * calls, in three groups. The first group is Win32 calls from user32 and shell32 for window
 * messages, device-change notification, shell file deletion and special-folder paths. The second
 * is the PlateCarreeForPC library, which covers 360-degree playback and view control, image
 * clipping, trimming, sound and effects, highlight tags and clip recording. The third is the
 * XcMtpApi library, which enumerates, selects and releases a camera, sends operations to it and
 * transfers content from it. Because the class is partial, every field and import here is shared
 * with the other parts of the same window class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using KeyMissionUtility.Utility;
using KeyMissionUtility.View;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using Microsoft.Win32;
using KeyMissionUtility.View.Controls;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// MainWindowView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowView : Window
    {
        private static MainWindowView mw;
        
        public double TimerSlidValue = 0;

        public int selectedEffect_tmp;
        public string selectedEffect_txt;

        /// <summary>
        /// These are typed long to match the long time and position values that the playback DLL
        /// takes and returns, such as PlayStart, GetPlayTime and TrimMovie.
        /// </summary>
        public long lPos = 0;
        public long lCount = 0;
        public long lMovieTime = 0;
        public string DeviceVersion = "";

        public string mAddSoundFilePath = "";
        public int Soundtype = 0;
        public long mlSoundTime = 0;
        public int effecttype = 0;
        
        public double mProgressValue = 0;

        bool isFirstCheck;
        
        public string g_TempOutputPath = "";
        public string g_TempOutputThumbPath = "";
        public string g_TempImage = "";
        public string g_LogImage = "";

        private string selectFileName;
        BackgroundWorker LVDataCollectionCreateWorker;
        
        bool IsMoviePlay = false;              //ムービーでの再生状態
        
        /// <summary>
        /// This is written fully qualified because System.Threading and System.Timers are both
        /// imported and both define Timer. This timer raises Elapsed on a thread-pool thread, so
        /// any handler that touches WPF controls must go through the Dispatcher. The two
        /// DispatcherTimer fields below tick on the dispatcher thread instead.
        /// </summary>
        private System.Timers.Timer mTimerPlay;
        private DispatcherTimer mTimerCameraFolder;
        private DispatcherTimer mTimerLocalFolder;
        
        private bool isRecording;
        long mlRecTime;
        DateTime mRecDateTime;

        private DispatcherTimer mTimerLongClick;
        bool mbLongClickR, mbLongClickF;

        bool isSlideMouseDown;

        private Window _fullWindow;             // 全画面表示の Window
        private WindowState _windowState;       // 元の Window の WindowState
        private WindowStyle _windowStyle;       // 元の Window の WindowStyle
        private bool _windowTopMost;            // 元の Window の TopMost
        private ResizeMode _windowResizeMode;   // 元の Window の ResizeMode
        private Rect _windowRect;               // 元の Window の位置とサイズ

        /// <summary>
        /// 再生停止時に呼び出されるｺｰﾙﾊﾞｯｸ関数型(delegate)
        /// </summary>
        private CallBack myPlayStopCallBack;

        /// <summary>
        /// A delegate handed to XcRegisterForCallback must stay referenced for as long as the
        /// native library may call it. Keeping it in a field stops the garbage collector from
        /// reclaiming it while the native side still holds the function pointer.
        /// </summary>
        private CallBackPtr myCameraConnectCallBack;

        AboutAppView wAboutAppView;

        /// <summary>
        /// This is typed uint, the same type as the frameMax count of GetHighLightsFromMedia and
        /// the frame arrays that function uses.
        /// </summary>
        private uint totalFrame;

        string lastFilePath;
        DateTime startDt, endDt;

        /// <summary>
        /// FileSystemWatcher raises its events on thread-pool threads, so a handler that updates
        /// the bound lists or the UI has to marshal back to the dispatcher.
        /// </summary>
        FileSystemWatcher selectedDirectoryWatcher;

        private RoutedPropertyChangedEventArgs<object> mRoutedPropertyChangedEventArgs;
        private RoutedEventArgs mRoutedEventArgs;

        bool bSphereImage = true; //画像Play時の360/180 true=360(初期)

        CameraSettingView CameraSettingView;//自身の親ウィンドウのインスタンスを保持しておく

        BindDirectoryList bdirectory;

        CustomMessageDialog csDlg;
        bool on_off;

        BindDirectory m_selectedTreeViewItem = null;

        int _ProgressDialog_Status;  // 0：init 1：Success 2：Cancel

        bool RECStartCameraFlg = false;
        Thread threadSlider;

        int _CommonSaveDialog_Status; // 0：init 1：Cancel

        //カメラDL
        BackgroundWorker bgwCamera;

        /// <summary>
        /// Because this is a public const, the value 32 is copied into any assembly that reads it
        /// when that assembly is compiled. Changing it therefore means rebuilding every assembly
        /// that uses it.
        /// </summary>
        public const int HighLightCountMax = 32;
        private List<TagCanvas> highLightListTags_;
        private IntPtr mHandle;
        private ClassWin32 classWin32;
        /// <summary>
        /// Each of these starts from a named constant: 4:3 size is 0, the default split is 0, and
        /// speed x1 is 0x01. These initializers are legal before the constants' declarations
        /// because const values are resolved at compile time.
        /// </summary>
        private short sChangSize = VIDEO_PLAY_SIZE_4x3;
        private short sChangeSplit = SPLIT_DEFAULT;
        private bool bChangeSphere = true; //initView=true 
        private short sChangeSpeed = VIDEO_PLAY_SPEEDx1;
        private string g_Path;
        private string g_TempPath;
        private string g_TempPathForCamera;
        private uint g_dirId;
        /// <summary>
        /// Both structs are filled by the DLL through ref parameters, GetPlayViewInfo and
        /// GetImageInfoFromUrl respectively. The struct layouts must therefore match the native
        /// definitions field for field.
        /// </summary>
        private PlayViewInfo m_stViewInfo;
        private PlayImageInfo m_stImageInfo;
        private int m_lMoveUnit = SPHERE_MOVE_UNIT;
        private BackgroundWorker bgwLooding;
        private Progress frmLoading;
        private string strYouTubeName;
        private string dir;
        private bool isFirstEditHighlight;
        private bool isFirstEditHighlightGen;
        private int tabPreviousUsing;
        private bool isTrimmingClipSelected;
        private bool isEffectSelected;
        public bool isSoundAddSelected;
        private bool isConfirmEditing;
        internal bool isCloseMainWindow = false;

        private RadioButton rbtHighlightEditFocus;
        private RadioButton menuRadioButton;

        private MenuItem mnuMenuItem;
        private Button btnAccessCommon;
        private LVData itemLVDataSelectedOld;

        private string latestSelectFileName;

        MainWindowView.Watcher[] allDriveWatcher;

        /// <summary>
        /// シングルクリックかどうかを示すフラグ
        /// </summary>
        bool mSingleClickF, mSingleClickR;

        /// <summary>
        /// 再生可能かどうかを示すフラグ
        /// </summary>
        MainWindowView.MediaElementStatus mbMediaElementStatus;

        string CurrentDeviceName;

        /// <summary>
        /// This field and syncCameraObject are plain objects meant for use as lock targets. Each
        /// must be assigned before the first lock on it, because locking on null throws
        /// ArgumentNullException.
        /// </summary>
        object syncObject_LVData;

        //カメラサムネイル取得用
        bool SelectPathFlag = false;

        uint g_SelectId;
        /// <summary>
        /// This list holds PTP object info entries for the camera.
        /// </summary>
        List<PTP_ObjectInfo> objInfoListCamera = new List<PTP_ObjectInfo>();
        object syncCameraObject;

        bool isFileCameraDownloaded;

        BindDirectory dragOverFolder;
        Brush tmpBr;
        private bool kidou;
        private ComboBoxItem ComboItemMemo;
        /// <summary>
        /// The field has the same name as its type. Inside the class, the bare name refers to the
        /// field in member access and to the type in type positions, which C# permits.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource;
        bool IsButtonClick;

        /// <summary>
        /// These are two separate lists of uint values. Keep them separate so that an id added to
        /// one is never read as an entry of the other.
        /// </summary>
        List<uint> delList = new List<uint>();
        List<uint> addList = new List<uint>();

        //ローカル用サムネイル取得
        ObservableCollection<LVData> LVDatas = new ObservableCollection<LVData>();
        ObservableCollection<LVData> LVDatasTemp = new ObservableCollection<LVData>();
        ObservableCollection<LVData> LVDeviceDatas = new ObservableCollection<LVData>();
        BackgroundWorker selectedDirectoryChangedEventWorker;
        private bool IsPlayBeforeClick;

        List<String> selectedItemsNameList = new List<String>();

        DispatcherTimer longPressNextTimer;
        DispatcherTimer longPressBackNextTimer;
        bool IsLongPress;

        // HID
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVTYP_VOLUME = 0x002;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        /// <summary>
        /// These are the Win32 error codes 39 and 112. Wrapped as an HRESULT they appear as
        /// 0x80070027 and 0x80070070, so a comparison against an exception's HResult must mask the
        /// low 16 bits first. For example, 0x80070070 &amp; 0xFFFF gives 0x70.
        /// </summary>
        private const int ERROR_HANDLE_DISK_FULL = 0x27;
        private const int ERROR_DISK_FULL = 0x70;

        // デフォルトのスライダートレイルの長さ
        private const double SLIDER_TRAIL_LENGTH = 0;
        // ボーダーインライン描画処理で使用する境界の幅
        private const double BORDER_SIZE = 8;
        // 移動する１単位
        private const int SPHERE_MOVE_UNIT = 5;
        // AppParam.Size用
        private const short VIDEO_PLAY_SIZE_4x3 = 0;  // 4:3
        private const short VIDEO_PLAY_SIZE_16x9 = 1;  // 16:9
        //画角分割用
        private const short SPLIT_DEFAULT = 0;
        private const short SPLIT_2 = 1;

        // 再生speedパラメータ用
        private const short VIDEO_PLAY_SPEEDx05 = 0x00;
        private const short VIDEO_PLAY_SPEEDx1 = 0x01;
        private const short VIDEO_PLAY_SPEEDx2 = 0x02;
        private const short VIDEO_PLAY_SPEEDx5 = 0x03;

        /// <summary>
        /// The value 522 is written in decimal; in hex it is 0x020A, the Win32 mouse-wheel message.
        /// </summary>
        private const int WM_MOUSEWHEEL = 522;
        private const double SLIDER_DEFAULT_VAL = 23;

        // コンテナの描画モード
        private const int NORMAL = 0;
        private const int HIGHLIGHT = 1;
        private const int SLIDER = 2;
        private const int ADVANCE = 3; 

        /// <summary>
        /// The explicit EntryPoint binds the ANSI export of SendMessage. Only integers are passed,
        /// so the character set does not affect the arguments. The call blocks until the target
        /// window has processed the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(
           int hwnd, int msg, int wParam, int lParam);

        /// <summary>
        /// PostMessage queues the message and returns at once without waiting for it to be handled.
        /// Because SetLastError is true, Marshal.GetLastWin32Error gives the reason after a false
        /// return.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// RegisterDeviceNotification returns IntPtr.Zero on failure. notificationFilter must point
        /// to a DEV_BROADCAST structure whose header type matches the DBT_DEVTYP constants above. A
        /// handle that was returned must later be passed to UnregisterDeviceNotification.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterDeviceNotification", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, int flags);
        [DllImport("user32.dll", EntryPoint = "UnregisterDeviceNotification", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);

        /// <summary>
        /// These are the standard Win32 message numbers for resize, mouse move, and left button
        /// down and up, as they arrive in a window procedure.
        /// </summary>
        internal const int WM_SIZE = 0x0005;
        internal const int WM_MOUSEMOVE = 0x0200;
        internal const int WM_LBUTTONDOWN = 0x0201;// クリック押下
        internal const int WM_LBUTTONUP = 0x0202;  // クリック放す

        // サムネイルアイコン パス
        internal const string THUMBNAILICON_MOVIE_PATH = "..\\Images\\image_type\\(image_type)movie_24x24.png";
        internal const string THUMBNAILICON_360_PATH = "..\\Images\\image_type\\(image_type)360_24x24.png";

        // サムネイルファイルタイプ
        internal const string THUMBNAIL_FILETYPE_360_MOVIE  = "360MOVIE";
        internal const string THUMBNAIL_FILETYPE_MOVIE      = "MOVIE";
        internal const string THUMBNAIL_FILETYPE_360_IMAGE  = "360IMAGE";
        internal const string THUMBNAIL_FILETYPE_IMAGE      = "IMAGE";

        ///---------------------------------------------------------------------
        ///	FileOpFlagsの定義
        ///---------------------------------------------------------------------
        private const int FO_DELETE         = 3;                     // 操作の種類：削除
        private const int FOF_ALLOWUNDO     = 64;                 // 削除失敗時アンドゥ処理
        private const int FOF_NOCONFIRMATION = 16;            // 確認ダイアログ非表示

        ///---------------------------------------------------------------------
        ///	SHFileOperationAの呼出
        ///---------------------------------------------------------------------
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

        /// <summary>
        /// Windows の特殊フォルダへのパスを取得する
        /// </summary>
        /// <param name="pidl">ルートからの相対位置</param>
        /// <param name="Path">パス名が返る</param>
        /// <returns>0以上：成功 0未満：失敗</returns>
        [DllImport("Shell32.DLL")]
        public static extern int SHGetPathFromIDList( // フォルダのパスを取得する
               IntPtr pidl,                             // PIDL
               StringBuilder Path);                     // フォルダ名格納場所

        /// <summary>
        /// No CallingConvention is set on any PlateCarreeForPC import, so the platform default
        /// (Winapi) applies; the XcMtpApi imports below specify Cdecl instead. CharSet.Ansi
        /// converts strings and paths to the system ANSI code page, so characters outside that code
        /// page cannot reach the DLL unchanged.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setAppName( string strAppName);
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int init(int argc, string[] argv,int x,int y,string recTempFolderPath);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int go();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void onSize(int width, int height);

        /// <summary>
        /// The bool is marshaled as a 4-byte Win32 BOOL by default. The x and y values are the same
        /// kind of coordinate pair that init receives.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long PlayInit(string strFileName, bool bSphereImage, int x, int y);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long SwapInFile(string strFileName);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayStart(long llStartTime, int ivoice);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void StartOpenGL();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long PlayPause();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayChangeSpeed(int ePlaySpeed);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayPauseKeepTime();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long PlayFrameAdvance(long llFrame);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long PlayFrameReverse(long llFrame);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlaySetDefaultView();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayChangeView(int iX, int iY);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayMoveView(int oX, int oY, int iX, int iY);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayChangeSphere(bool fSphere);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void ChangeProjection(int eVProjection);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int PlayChangeSize(int size);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern bool IsIncludePlayView(int x, int y);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayChangeZoom(int nAngle);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayChangeViewSplit(int nViewNum);

        /// <summary>
        /// The ref struct is marshaled in and out, so the caller sees the fields the DLL wrote once
        /// the call returns.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void GetPlayViewInfo(ref PlayViewInfo info);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int ImageClipRectWithExif(int x, int y, int dstwidth, int dstheight, string orgFileName, string outFileName, string titleFileName);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int ImageClipWithExif(string orgFileName, string outFileName, string titleFileName);

        /// <summary>
        /// Start and end times use the same long time values that the other playback calls take.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int TrimMovie(string FileName, string OutFileName, long llStartTime, long llEndTime);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int AddSound(int sptnum, long llStartTime, long llEndTime, string strFileNamem, string strOutFileName);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int AddEffectSetting(string strOutFileName,int etnum, long llStartTime, long llEndTime);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int AddEffectSettingFinout(string strOutFileName, int etnum, long llStartTime, long llEndTime);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setEditCancel();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void ReDisplay();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void PlayStop();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long GetPlayTime();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern bool GetImageInfoFromUrl(string Url, ref PlayImageInfo info);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void ExitDll();

        ///録画開始
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void RecClipStart();
        ///録画終了
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int RecClipStop(string outfilepath);

        /// 再生停止時に呼び出すｺｰﾙﾊﾞｯｸ関数をDLLに登録する
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern bool StopCallBack(CallBack cbFunc);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void DispNextFrame();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void GetNextFrame();

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void ClearGLWindow();

        /// <summary>
        /// The uint[] is blittable, so it is pinned and passed as a pointer to its first element,
        /// and native writes land directly in the managed array. The caller allocates the array.
        /// frameMax is passed by reference so the DLL can both read and update the count.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int GetHighLightsFromMedia(string filePath, uint[] frameRec, ref uint frameMax);

        /// <summary>
        /// tagsSize is the number of entries taken from tags, and the result is returned as an
        /// unsigned 16-bit code.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern ushort AddHighlightTags(string filePath, string CreateFilePath, int tagsSize, uint[] tags);

        //ｙｏｕｔｕｂｅ用に保存
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int SaveYouTubeTag(string srcFileName, string outFileName, string strFolderName);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int GenerateHighlightTagVideo(string trFileName, string outFileName, int marginMinute);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setTemporaryPath(string tempFolderPath);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setRecTemporaryPath(string recTempFolderPath);
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int isExistHighlightTag(string fileName);
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int getErrorCodeInCreateFile();
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern int IsBellerioMovieFile(string fileName);
        /// <summary>
        /// These two functions convert in opposite directions between a millisecond time and a
        /// frame index.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern long msec2Frame(double msec);
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern double frame2Msec(long frameIndex);

        /* カメラ用 */
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcEnumerateAllDevices(int dwDeviceID, ref uint lpDesc);

        [DllImport("XcMtpApi.dll", EntryPoint = "XcEnumerateAllDevices", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcEnumerateAllDevices_2(uint dwDeviceID, IntPtr lpDesc);

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcChooseDevice(uint dwSelDev);

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcRegisterForEventNotifications();

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcUnregisterForEventNotifications();

        /// <summary>
        /// The callback delegate must stay referenced until XcUnRegisterForCallback has been
        /// called.
        /// </summary>
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcRegisterForCallback(CallBackPtr lpfnStatusProc, CALL_TYPE lCallType);

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcUnRegisterForCallback();

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcEnumerateAllDevices(ushort dwDeviceID, ref byte lpDataBuff);

        /// <summary>
        /// Every XcSendOperation overload binds the same export and chooses a marshaling for
        /// lpData. The options are a single uint by reference, a pinned byte buffer, a char array
        /// or an ANSI string by reference, or an IntPtr when there is no data. The device's
        /// response code always comes back through pdwResponse.
        /// </summary>
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum,
            ref uint lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        // lpData to ARRAY
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum,
            byte[] lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        // lpData to array(int)
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, uint[] pOpParam, int lOpParamNum,
            byte[] lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        // lpDatd to Char
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum,
            ref char[] lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        // lpData to string
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum,
            ref string lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        // lpData to null
        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcSendOperation(ushort wOpCode, int[] pOpParam, int lOpParamNum,
            IntPtr lpData, VARENUM vt, MTP_DIRECTION lDirection,
                out uint pdwResponse);

        /// <summary>
        /// MarshalAs LPWStr overrides CharSet.Auto, so both strings are passed as UTF-16. The
        /// number of bytes transferred comes back in transSize.
        /// </summary>
        [DllImport("XcMtpApi.dll", CharSet=CharSet.Auto, CallingConvention=CallingConvention.Cdecl)]
        public static extern int XcTransferContent(
            [MarshalAs(UnmanagedType.LPWStr)] string outPath,
            [MarshalAs(UnmanagedType.LPWStr)] string objectIdStr,
            out ulong transSize);

        [DllImport("XcMtpApi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern int XcReleaseDevice();

        /// <summary>
        /// The effect number, the start and end times and the current video position are passed
        /// together, all as long time values except the int effect number.
        /// </summary>
        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setEffectInfo(int etnum, long llEffectStartTime, long llEffectEndTime,long llVideoTimePos);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setNowTime(long llVideoTimePos);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void Change_Swstatus(int sw);

        [DllImport("PlateCarreeForPC.dll", CharSet = CharSet.Ansi)]
        public static extern void setEffectType(int etnum);
    }
}
