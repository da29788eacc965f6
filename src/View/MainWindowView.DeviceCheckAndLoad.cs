/*
 * Finds the camera among the attached devices, reads its device information, and builds the main
 * window's starting state when the window loads. Each Detect method asks for a device count and
 * then for a name list in unmanaged memory. It walks that list and chooses each device with one of
 * three accepted names until one fits its rule. DetectDevice_old records the connection in shared
 * fields (m_bConnectDevice, m_bConnectDeviceForSetting, m_deviceName, DeviceVersion,
 * m_SerialNumber); DetectDeviceGet later compares against the stored serial number, and
 * mainWindow_Loaded picks the camera or local view from m_bConnectDevice as it stands at load
 * time. The remaining helpers make or empty temporary folders and turn a media file into a list
 * entry with a generated thumbnail.
 */
using KeyMissionUtility.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Shapes;
using System.Windows.Threading;
using KeyMissionUtility.Utility;
using Path = System.IO.Path;

namespace KeyMissionUtility.View
{
    public partial class MainWindowView : Window
    {

        /// <summary>
        /// Acts only while no camera is marked connected. It chooses the first enumerated device
        /// with an accepted name that XcChooseDevice accepts and reads its device info. The camera
        /// counts as connected only if GetDCIMFolderExistence also reports true. Event callbacks
        /// are then registered and the camera UI is enabled. Otherwise callbacks are unregistered.
        /// </summary>
        public void DetectDevice_old(Boolean isFirstCheck, IntPtr lparam)
        {
            if (m_bConnectDevice == false)
            {
                UInt32 deviceCount = 0;
                // The call with -1 only fills deviceCount. Both a zero result and at least one
                // device are needed before the list is fetched into a buffer below.
                int ret = XcEnumerateAllDevices(-1, ref deviceCount);
                if (ret == 0 && deviceCount > 0)
                {
                    // The buffer holds 512 bytes per device, but names are read 256 bytes apart.
                    // Entry i therefore starts at offset i * 256; with three devices the buffer is
                    // 1536 bytes and the names start at 0, 256 and 512.
                    IntPtr listAddr = Marshal.AllocHGlobal((int)(deviceCount * 512));
                    ret = XcEnumerateAllDevices_2(deviceCount, listAddr);
                    if (ret >= 0)
                    {
                        UInt32 i = 0;
                        int index = 0;

                        for (i = 0, index = 0; i < deviceCount; i++, index += 256)
                        {
                            // Reads a null-terminated string at that offset in the platform's
                            // default character set, which is Unicode on Windows.
                            String deviceName = Marshal.PtrToStringAuto(listAddr + index);
                            // Only these three names count as the camera; any other device in the
                            // list is passed over.
                            if ((GlobelDefine.DeviceName.Equals(deviceName) || GlobelDefine.DeviceNameB.Equals(deviceName) || GlobelDefine.DeviceNameA.Equals(deviceName)))
                            {
                                // Selects the device by its position in the enumeration. If the
                                // result is negative, the loop moves on to the next entry.
                                ret = XcChooseDevice(i);
                                if (ret >= 0)
                                {
                                    // The settings flag is raised as soon as a device is chosen,
                                    // while m_bConnectDevice also needs the DCIM folder. A camera
                                    // without that folder can therefore still enable the settings
                                    // tab (see setTagSettingIsEnabled) but not the camera file
                                    // view.
                                    m_bConnectDeviceForSetting = true;
                                    m_bConnectDevice = GetDCIMFolderExistence();
                                    
                                    // DeviceNameA is recorded under DeviceNameB, so later
                                    // comparisons of m_deviceName see one name for both models.
                                    if (GlobelDefine.DeviceNameA.Equals(deviceName))
                                    {
                                        m_deviceName = GlobelDefine.DeviceNameB;
                                    }
                                    else
                                    {
                                        m_deviceName = deviceName;
                                    }

                                    uint pTransactionId;
                                    byte[] DeviceInfoData = new byte[GlobelDefine.MAX_LEN];
                                    int[] param = new int[3];

                                    // Asks the chosen device for its device info into a MAX_LEN
                                    // buffer. PTP_DeviceInfo parses that buffer, and the version
                                    // and serial number are kept. DetectDeviceGet later matches
                                    // this serial number to recognise the same camera.
                                    XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param, 0, DeviceInfoData,
                                                                    VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out pTransactionId);

                                    PTP_DeviceInfo devInfo = new PTP_DeviceInfo(ref DeviceInfoData);
                                    DeviceVersion = devInfo.DeviceVersion;
                                    m_SerialNumber = devInfo.SerialNumber;

                                    // Either branch ends the loop, so the first accepted device
                                    // that can be chosen is the one kept.
                                    if (m_deviceName == m_deviceName_first || m_deviceName_first == string.Empty)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }//for
                    }

                    // Freed after the loop, including when the second enumeration returned a
                    // negative result.
                    Marshal.FreeHGlobal(listAddr);


                    if (m_bConnectDevice)
                    {
                        // The delegate is held in a field so it stays reachable while native code
                        // may still call it.
                        myCameraConnectCallBack = eventCallback;
                        XcRegisterForCallback(myCameraConnectCallBack, CALL_TYPE.EVENT_CALL);
                        XcRegisterForEventNotifications();    //預備callback

                        Camera_Enable(isFirstCheck);
                    }
                    else
                    {
                        // Reached when no accepted device was chosen or the chosen one has no DCIM
                        // folder. m_bConnectDeviceForSetting keeps the value it had, which is true
                        // if a device was chosen.
                        m_bConnectDevice = false;
                        XcUnRegisterForCallback();
                        XcUnregisterForEventNotifications();
                    }
                }
                else
                {
                    // No devices, or the count query failed. Both connection flags are cleared so
                    // neither the camera view nor the settings tab stays enabled.
                    m_bConnectDevice = false;
                    m_bConnectDeviceForSetting = false;
                    XcUnRegisterForCallback();
                    XcUnregisterForEventNotifications();
                }
            }
        }

        /// <summary>
        /// Returns deviceName if an enumerated device has exactly that name, is one of the accepted
        /// names, and can be chosen; otherwise it returns an empty string. Every accepted device
        /// before the match is also chosen along the way. Example: asking for DeviceNameA with the
        /// list [DeviceName, DeviceNameA] chooses index 0, then index 1, and returns DeviceNameA.
        /// </summary>
        public string DetectDeviceCheck(string deviceName)
        {
            string modelName = string.Empty;
            UInt32 deviceCount = 0;
            int ret = XcEnumerateAllDevices(-1, ref deviceCount);
            if (ret == 0 && deviceCount > 0)
            {
                IntPtr listAddr = Marshal.AllocHGlobal((int)(deviceCount * 512));
                ret = XcEnumerateAllDevices_2(deviceCount, listAddr);
                if (ret >= 0)
                {
                    UInt32 i = 0;
                    int index = 0;

                    for (i = 0, index = 0; i < deviceCount; i++, index += 256)
                    {
                        String _deviceName = Marshal.PtrToStringAuto(listAddr + index);
                        if ((GlobelDefine.DeviceName.Equals(_deviceName) || GlobelDefine.DeviceNameB.Equals(_deviceName) || GlobelDefine.DeviceNameA.Equals(_deviceName)))
                        {
                            ret = XcChooseDevice(i);
                            // An exact name match is enough here. There is no serial number check,
                            // and DeviceNameA and DeviceNameB are treated as different names.
                            if (ret >= 0 && _deviceName == deviceName)
                            {
                                modelName = _deviceName;
                                break;
                            }
                        }
                    }//for
                }

                // The buffer is released before returning. An empty result means no device of that
                // name could be chosen.
                Marshal.FreeHGlobal(listAddr);
                return modelName;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Under syncPtpObject, looks for the camera recorded by DetectDevice_old. A device matches
        /// only if its serial number equals m_SerialNumber. DeviceNameA and DeviceNameB are treated
        /// as interchangeable, so the result is the enumerated name. Example: asking for
        /// DeviceNameB when a DeviceNameA device with the stored serial number is attached returns
        /// DeviceNameA.
        /// </summary>
        public string DetectDeviceGet(string deviceName)
        {
            // The lock keeps the choose-then-query sequence from interleaving with other device
            // operations that take syncPtpObject, such as executeCardFormat.
            lock (syncPtpObject)
            {
                string modelName = string.Empty;
                UInt32 deviceCount = 0;
                int ret = XcEnumerateAllDevices(-1, ref deviceCount);
                if (ret == 0 && deviceCount > 0)
                {
                    IntPtr listAddr = Marshal.AllocHGlobal((int)(deviceCount * 512));
                    ret = XcEnumerateAllDevices_2(deviceCount, listAddr);
                    if (ret >= 0)
                    {
                        UInt32 i = 0;
                        int index = 0;

                        for (i = 0, index = 0; i < deviceCount; i++, index += 256)
                        {
                            String _deviceName = Marshal.PtrToStringAuto(listAddr + index);
                            if ((GlobelDefine.DeviceName.Equals(_deviceName) || GlobelDefine.DeviceNameB.Equals(_deviceName) || GlobelDefine.DeviceNameA.Equals(_deviceName)))
                            {
                                ret = XcChooseDevice(i);
                                if (ret >= 0)
                                {
                                    byte[] DeviceInfoData = new byte[GlobelDefine.MAX_LEN];
                                    int[] param = new int[3];

                                    // Each accepted device that can be chosen is queried, because
                                    // only its device info carries the serial number to compare.
                                    XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param, 0, DeviceInfoData,
                                                                    VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out uint pTransactionId);

                                    PTP_DeviceInfo devInfo = new PTP_DeviceInfo(ref DeviceInfoData);

                                    // For DeviceNameA and DeviceNameB devices, the request must
                                    // also be one of those two names, and the serial number
                                    // decides. A request for DeviceName never matches such a
                                    // device, so the loop goes on.
                                    if (GlobelDefine.DeviceNameB.Equals(_deviceName) || GlobelDefine.DeviceNameA.Equals(_deviceName))
                                    {
                                        if (GlobelDefine.DeviceNameB.Equals(deviceName) || GlobelDefine.DeviceNameA.Equals(deviceName))
                                        {
                                            if (m_SerialNumber == devInfo.SerialNumber)
                                            {
                                                modelName = _deviceName;
                                                break;
                                            }
                                            else
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // DeviceName devices need both the exact requested name
                                        // and the stored serial number.
                                        if (_deviceName == deviceName)
                                        {
                                            if (m_SerialNumber == devInfo.SerialNumber)
                                            {
                                                modelName = _deviceName;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }//for
                    }

                    // Empty when no device passed both the name and serial checks.
                    Marshal.FreeHGlobal(listAddr);
                    return modelName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// While a capture runs, this only records IsConnectingCamera and leaves the UI alone.
        /// Otherwise it enables the camera choice (unless the edit grid is showing) and asks for
        /// the settings tab. It then empties the local camera cache and rebinds the camera folder
        /// tree. isFirstCheck is not read here.
        /// </summary>
        private void Camera_Enable(Boolean isFirstCheck)
        {
            if (IsCapturing)
            {
                IsConnectingCamera = true;
                return;
            }
            if (GridEdit.Visibility != System.Windows.Visibility.Visible)
            {
                // The camera radio stays as it is while editing, so the edit screen is not left
                // through it.
                radioCamera.IsEnabled = true;
            }
            // Passing true still leaves the settings tab off if no device is chosen or a capture
            // is running.
            setTagSettingIsEnabled(true);

            // Files already cached from the camera are deleted here, before the tree and list are
            // rebuilt for the newly attached camera.
            globalPathFolderCameraLocal = InitFolderCameraLocal();
            LVDeviceDatas.Clear();
            ListFolderCamera.DirectoryTree.ItemsSource = new BindDeviceDirectoryList();
        }


        /// <summary>
        /// Runs once when the window has loaded. It hooks window messages, sets the working
        /// directory, and prepares the temporary folders and player. It then chooses the camera or
        /// local view from the connection flags and wires timers, watchers and event handlers.
        /// Finally it registers device notifications for each ready drive and loads the local list
        /// for the current tree selection.
        /// </summary>
        private void mainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // creates the handle for the main window
            HwndSource mainWindowSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);

            // .Net hook that allows us to listen to windows messages
            mainWindowSource.AddHook(new HwndSourceHook(WndProc));
            
            // The working directory is set to the executable's folder. Relative paths, such as the
            // placeholder thumbnail in CreateLVData, resolve against it.
            System.Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

            if (mLoading != null)
            {
                mLoading.Close();
            }

            //Timelineのslider utility側css修正
            System.Windows.Controls.Primitives.Track track = sldZoom.Template.FindName("PART_Track", sldZoom) as System.Windows.Controls.Primitives.Track;
            track.Height = 8;
            System.Windows.Controls.Primitives.Thumb _thumb = track.Thumb;
            _thumb.Width = 7;

            //ImageのSliderRange非表示
            rangeSlider1.Visibility = System.Windows.Visibility.Collapsed;

            //動画のslider入力時のWidth初期化
            Rectangle rec = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;
            rec.Width = 0;

            // The window title and the name given to setAppName both carry major.minor.build from
            // this assembly's file version, for example 1.2.3.
            System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            mainWindow.Title = "KeyMission 360/170 Utility Ver." + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart + "." + fileVersionInfo.FileBuildPart;

            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
            // Keeps the native window handle for later use.
            mHandle = windowInteropHelper.Handle;

            GridPlay.Visibility = Visibility.Visible;
            GridEdit.Visibility = Visibility.Collapsed;

            global_X = 0;
            global_Y = 0;
            System.Windows.Point p = new System.Windows.Point(0, 0);
            // The player gets the host element's top-left corner in screen coordinates. The zero
            // point assigned just above is replaced by this value.
            p = WindowHostElement.PointToScreen(new System.Windows.Point(0, 0));
            g_LogImage = string.Empty;
            init(2, new string[] { string.Empty, string.Empty }, (int)p.X, (int)p.Y, g_LogImage);

            g_TempOutputPath = createTempFolder_GetTempPath("Temp"); // system's Temp 直接抓 防止u3v/u3v裡面的temp資料夾一直被createTempFolder 清空
            g_TempOutputThumbPath = createTempFolder_GetTempPath("RecTemp"); // system's Temp 直接抓 防止u3v/u3v裡面的temp資料夾一直被createTempFolder 清空
            g_TempImage = createTempFolder_GetTempPath("ImgTemp");  // system's Temp 直接抓 防止u3v/u3v裡面的temp資料夾一直被createTempFolder 清空
            // The folders made just above under the per-instance temporary folder are the ones
            // handed to the player.
            setTemporaryPath(g_TempOutputPath);
            setRecTemporaryPath(g_TempOutputThumbPath);
            setAppName("KeyMission 360/170 Utility " + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart + "." + fileVersionInfo.FileBuildPart + " W");

            #region 判斷隨插即用選擇檔案&視窗
            // For a file given at start, the folder list opens three levels above the file.
            // Example: "C:\A\B\C\f.mp4" gives the inner part "C:\A\B\C", then dirName "C:\A\B",
            // and the parent "C:\A". The name needs at least two backslashes; with fewer, a
            // LastIndexOf returns -1 and Substring throws.
            if (!global_WPF_FileName.Equals(string.Empty))
            {
                string dirName = (global_WPF_FileName.Substring(0, global_WPF_FileName.Substring(0, global_WPF_FileName.LastIndexOf("\\")).LastIndexOf("\\")));
                ListFolderCamera.ListViewPath = System.IO.Path.GetDirectoryName(dirName);
            }
            #endregion

            // The hosted native control's messages pass through ControlMsgFilter.
            classWin32 = new ClassWin32();
            WindowHostElement.Child = classWin32;
            classWin32.MessageHook += new HwndSourceHook(ControlMsgFilter);
            SelectFileName = string.Empty;

            btnSaveHighlightEdit.IsEnabled = false;
            btnPlay.Visibility = Visibility.Visible;
            btnPause.Visibility = Visibility.Collapsed;

            // With no file shown, the player controls are hidden. The speed buttons are then
            // disabled and dimmed to 0.3 opacity.
            SetLayouInit();

            rbSpeed1_2.IsEnabled = false;
            rbSpeed1_1.IsEnabled = false;
            rbSpeed2_1.IsEnabled = false;
            rbSpeed5_1.IsEnabled = false;
            rbSpeed1_2.Opacity = 0.3;
            rbSpeed1_1.Opacity = 0.3;
            rbSpeed2_1.Opacity = 0.3;
            rbSpeed5_1.Opacity = 0.3;

            YouTubeMenuDisable();

            miSaveAs.IsEnabled = false;
            miSaveAs.Foreground.Opacity = 0.3;

            rbtnTrimming.IsChecked = true;
            ShowEditSubX(1);

            // Whether a camera is connected at this point decides which tree and media list are
            // visible and which radio is checked.
            if (m_bConnectDevice)
            {
                ListFolderLocal.Visibility = System.Windows.Visibility.Collapsed;
                ListFolderCamera.Visibility = System.Windows.Visibility.Visible;

                listMediaLocal.Visibility = System.Windows.Visibility.Collapsed;
                listMediaCamera.Visibility = System.Windows.Visibility.Visible;

                radioLocal.IsChecked = false;
                radioLocal.IsEnabled = true;
                radioCamera.IsChecked = true;
                radioCamera.IsEnabled = true;
                rbTagEdit.IsEnabled = false;
                setTagSettingIsEnabled(true);

                {
                    // Device info is read again only to refresh DeviceVersion; m_SerialNumber is
                    // left as it was.
                    uint pTransactionId;
                    byte[] DeviceInfoData = new byte[GlobelDefine.MAX_LEN];
                    int[] param = new int[3];

                    XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_GETDEVICEINFO, param, 0, DeviceInfoData,
                                                    VARENUM.VT_ARRAY, MTP_DIRECTION.DIRECT_RI, out pTransactionId);

                    PTP_DeviceInfo devInfo = new PTP_DeviceInfo(ref DeviceInfoData);
                    DeviceVersion = devInfo.DeviceVersion;
                }

                // Lists the camera's folder objects starting from uint.MaxValue. A failure while
                // listing leaves the list empty instead of stopping the load.
                List<PTP_ObjectInfo> info = new List<PTP_ObjectInfo>();
                info.Clear();
                try
                {
                    PTP_EnumObjects(uint.MaxValue, MTP_FORMATCODE.MTP_FORMATCODE_ASSOCIATION, info);
                }
                catch (Exception ex)
                {
                    info.Clear();
                }
                int i = 0;
                for (i = 0; i < info.Count(); i++)
                {
                    if (info.ElementAt(i).Id == 0)
                        break;
                }
                // Empties the cached camera files before the camera folder tree is bound.
                globalPathFolderCameraLocal = InitFolderCameraLocal();
                // The camera's folders, as Camera_Enable lists them for a camera attached later.
                ListFolderCamera.DirectoryTree.ItemsSource = new BindDeviceDirectoryList();
                
            }
            else
            {
                // Without a camera, the local view is shown and the camera radio is disabled. The
                // settings tab follows m_bConnectDeviceForSetting, so a chosen device without a
                // DCIM folder can still open settings.
                ListFolderLocal.Visibility = System.Windows.Visibility.Visible;
                ListFolderCamera.Visibility = System.Windows.Visibility.Collapsed;

                listMediaLocal.Visibility = System.Windows.Visibility.Visible;
                listMediaCamera.Visibility = System.Windows.Visibility.Collapsed;

                radioLocal.IsChecked = true;
                radioLocal.IsEnabled = true;
                radioCamera.IsChecked = false;
                radioCamera.IsEnabled = false;
                rbTagEdit.IsEnabled = true;
                if (!m_bConnectDeviceForSetting)
                {
                    setTagSettingIsEnabled(false);
                }
                else
                {
                    setTagSettingIsEnabled(true);
                }
            }

            // Files passed at start force the local view even when a camera is connected. The
            // camera radio keeps the state set above, so the user can still switch to it.
            if (initialFileList.Count > 0)
            {
                ListFolderLocal.Visibility = System.Windows.Visibility.Visible;
                ListFolderCamera.Visibility = System.Windows.Visibility.Collapsed;

                listMediaLocal.Visibility = System.Windows.Visibility.Visible;
                listMediaCamera.Visibility = System.Windows.Visibility.Collapsed;

                radioLocal.IsChecked = true;
                radioLocal.IsEnabled = true;
                rbTagEdit.IsEnabled = true;
                if (!m_bConnectDeviceForSetting)
                {
                    setTagSettingIsEnabled(false);
                }
                else
                {
                    setTagSettingIsEnabled(true);
                }
            }

            InitGuideCross();

            ZoomDisable();
            // The zoom starts at its default value, and the size, split, sphere and speed values
            // are reset to their starting values.
            sldZoom.Value = SLIDER_DEFAULT_VAL;

            sChangSize = 0;
            sChangeSplit = 0;
            bChangeSphere = true;
            sChangeSpeed = 1;

            // Callbacks are registered here only when a camera is connected and registration is
            // not yet marked done. Setting isFirstCheck records that it is done.
            if (m_bConnectDevice && !isFirstCheck)
            {
                myCameraConnectCallBack = eventCallback;
                XcRegisterForCallback(myCameraConnectCallBack, CALL_TYPE.EVENT_CALL);
                XcRegisterForEventNotifications();    //預備callback
                isFirstCheck = true;
            }

            btnFullScreen.IsChecked = false;
            btnFullScrnBack.Visibility = Visibility.Collapsed;

            btnRECStart.Visibility = System.Windows.Visibility.Visible;
            btnRECStop.Visibility = System.Windows.Visibility.Collapsed;
            RECStartDisable();

            // mTimerPlay gets an Elapsed handler; the other timers get Tick handlers with their
            // intervals. mTimerLocalFolder's interval is zero.
            mTimerPlay.Elapsed += new ElapsedEventHandler(mTimerPlay_Elapsed);

            mTimerCameraFolder.Tick += new EventHandler(timerCameraFolderTick);
            mTimerCameraFolder.Interval = TimeSpan.FromSeconds(0.1);
            mTimerLocalFolder.Tick += new EventHandler(timerlistMediaLocalTick);
            mTimerLocalFolder.Interval = TimeSpan.FromSeconds(0);
            mTimerLocalFolderReal.Tick += new EventHandler(timerLocalFolderRealTick);
            mTimerLocalFolderReal.Interval = TimeSpan.FromSeconds(0.1);
            mTimerLocalDragAndDrop.Tick += new EventHandler(timercheckExpandTick);
            mTimerLocalDragAndDrop.Interval = TimeSpan.FromSeconds(1);

            // The three long-press timers share one handler and differ only in interval: 0.1 s for
            // the first and 0.5 s for the other two.
            mTimerLongClick.Tick += new EventHandler(timerLongClickTick);
            mTimerLongClick.Interval = TimeSpan.FromSeconds(0.1);
            longPressNextTimer.Tick += new EventHandler(timerLongClickTick);
            longPressNextTimer.Interval = TimeSpan.FromSeconds(0.5);
            longPressBackNextTimer.Tick += new EventHandler(timerLongClickTick);
            longPressBackNextTimer.Interval = TimeSpan.FromSeconds(0.5);

            // The stop callback delegate is stored in a field so it stays reachable while the
            // player may call it.
            myPlayStopCallBack = CallBackFunc;
            StopCallBack(myPlayStopCallBack);

            // The button is shown, clicked from code, then disabled and hidden. Its click handler
            // thus runs at load without the user ever seeing the button.
            btnStartGL.Visibility = Visibility.Visible;
            btnStartGL.PerformClick();
            btnStartGL.IsEnabled = false;
            btnStartGL.Visibility = Visibility.Collapsed;

            highLightListTags = new List<TagCanvas>();

            // The progress window and a cancellable background worker are prepared for later long
            // operations.
            frmLoading = new Progress();
            bgwLooding = new BackgroundWorker();
            bgwLooding.WorkerSupportsCancellation = true;
            bgwLooding.DoWork += this.bgwLooding_DoWork;
            bgwLooding.RunWorkerCompleted += this.bgwLooding_RunWorkerCompleted;

            // Class handlers fire for every Control in the application, not just this window's.
            // They are added on each call of this method.
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.Control), UIElement.MouseDownEvent, new RoutedEventHandler(this.OnMouseDownMain));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.Control), UIElement.PreviewKeyDownEvent, new RoutedEventHandler(this.OnPreviewKeyDownMain));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.Control), UIElement.PreviewDragEnterEvent, new RoutedEventHandler(this.OnPreviewDragEventMain));
            EventManager.RegisterClassHandler(typeof(System.Windows.Controls.Control), UIElement.PreviewDragOverEvent, new RoutedEventHandler(this.OnPreviewDragEventMain));

            g_Path = ListFolderLocal.TreeViewPath;
            g_TempPath = ListFolderLocal.TreeViewPath;
            // g_TempPathForCamera ends as the per-instance folder under the system temporary path,
            // the same root createTempFolder_GetTempPath uses.
            g_TempPathForCamera = System.Windows.Forms.Application.UserAppDataPath + "\\";
            g_TempPathForCamera = Path.GetTempPath() + myGuid + "\\";
            mRoutedPropertyChangedEventArgs = ListFolderLocal.RoutedPropertyChangedEventArgs;

            // The watcher follows the folder shown in the local tree. Created and deleted files
            // share one handler. EnableRaisingEvents is set last so events start only after every
            // handler is attached.
            selectedDirectoryWatcher.Path = g_Path;
            selectedDirectoryWatcher.NotifyFilter = NotifyFilters.LastAccess |
                                                NotifyFilters.LastWrite |
                                                NotifyFilters.FileName |
                                                NotifyFilters.DirectoryName;
            selectedDirectoryWatcher.Changed += new FileSystemEventHandler(selectedDirectoryWatcher_OnChangedEvent);
            selectedDirectoryWatcher.Created += new FileSystemEventHandler(selectedDirectoryWatcher_OnCreateDeleteEvent);
            selectedDirectoryWatcher.Deleted += new FileSystemEventHandler(selectedDirectoryWatcher_OnCreateDeleteEvent);
            selectedDirectoryWatcher.Renamed += new RenamedEventHandler(selectedDirectoryWatcher_OnRenameEvent);
            selectedDirectoryWatcher.EnableRaisingEvents = true;

            ListFolderLocal.DirectoryTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(MainWindowView_SelectedItemChanged);

            // Each watcher slot is filled before setReadyRootDrive assigns drives to them and
            // SetWatcher starts every one of them.
            for (int i = 0; i < 26; i++)
            {
                // watcher
                this.allDriveWatcher[i] = new Watcher();
            }


            // Snapshots the ready drives, copying validDrive into pastValidDrive, so later drive
            // changes can be compared with the state at load.
            GlobalVar.oldReadyDriveNum = GlobalVar.returnedReadyDrive();

            for (int i = 0; i < KeyMissionUtility.GlobalVar.pastValidDrive.Length; i++)
            {
                KeyMissionUtility.GlobalVar.pastValidDrive[i] = KeyMissionUtility.GlobalVar.validDrive[i];
            }

            setReadyRootDrive(allDriveWatcher);

            for (int i = 0; i < 26; i++)
            {
                allDriveWatcher[i].SetWatcher();
            }

            // For each ready drive, a volume handle is opened and registered for device
            // notifications on this window, so WndProc can receive events for that volume. A drive
            // that fails at any step is skipped.
            foreach (DriveInfo d in System.IO.DriveInfo.GetDrives())
            {
                try
                {
                    if (!d.IsReady)
                        continue;
                    if (d.Name != null)
                    {
                        string s = @"\\.\" + d.Name.ToString();
                        try
                        {
                            // Turns a root such as "C:\" into the volume name "\\.\C:". The string
                            // "\\.\C:\" has 7 characters, and Remove(6) drops the trailing
                            // backslash.
                            s = s.Remove(6);
                        }
                        catch { }

                        IntPtr volume = kernelAPI.CreateFile(s, kernelAPI.DesiredAccess.GENERIC_READ, (kernelAPI.ShareMode)(kernelAPI.ShareMode.FILE_SHARE_READ | kernelAPI.ShareMode.FILE_SHARE_WRITE), IntPtr.Zero, kernelAPI.CreationDisposition.OPEN_EXISTING, (kernelAPI.FlagsAndAttributes)(kernelAPI.FlagsAndAttributes.FILE_ATTRIBUTE_ARCHIVE | kernelAPI.FlagsAndAttributes.FILE_ATTRIBUTE_NORMAL), IntPtr.Zero);

                        var devBroadcast = new DEV_BROADCAST_HANDLE(volume);

                        var windowHandle = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                        if (windowHandle != null)
                        {
                            var winHandle = windowHandle.Handle;
                            // The notification structure is copied into unmanaged memory of its
                            // declared size, passed to RegisterDeviceNotification, then freed.
                            var winHandlePointer = Marshal.AllocHGlobal(devBroadcast.header.dbch_size);
                            Marshal.StructureToPtr(devBroadcast, winHandlePointer, true);
                            RegisterDeviceNotification(winHandle, winHandlePointer, 0);
                            Marshal.FreeHGlobal(winHandlePointer);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    continue;
                }
            }

            // The first-load selection handler is replaced by the regular one. That handler is
            // then called directly with the stored selection so the local list fills for the
            // folder already selected.
            ListFolderLocal.DirectoryTree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(ListFolderLocal.TreeView_SelectedItemChanged_Local_FirstTime);
            ListFolderLocal.DirectoryTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(TreeView_SelectedItemChanged_Local);
            // Recycling virtualization reuses item containers as the folder tree scrolls.
            ListFolderLocal.SetValue(VirtualizingStackPanel.IsVirtualizingProperty, true);
            ListFolderLocal.SetValue(VirtualizingStackPanel.VirtualizationModeProperty, VirtualizationMode.Recycling);
            TreeView_SelectedItemChanged_Local(sender, (RoutedPropertyChangedEventArgs<Object>)mRoutedPropertyChangedEventArgs);


            btnNormalScreen.Checked += new RoutedEventHandler(btnNormalScreen_Checked);
            // The normal-screen layout is applied once at load by calling its handler directly.
            btnNormalScreen_Checked(sender, (RoutedEventArgs)mRoutedEventArgs);

            ListFolderCamera.DirectoryTree.SelectedItemChanged -= new RoutedPropertyChangedEventHandler<object>(ListFolderCamera.ListFolderCamera_SelectedItemChanged_FirstTime);
            ListFolderCamera.DirectoryTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(ListFolderCamera_SelectedItemChanged);

            // The lists show the file chosen in them; the local list and tree copy dropped files
            // into their folder.
            listMediaLocal.SelectionChanged += new SelectionChangedEventHandler(listMediaLocal_SelectionChanged);
            listMediaCamera.SelectionChanged += new SelectionChangedEventHandler(listMediaDevice_SelectionChanged);
            listMediaLocal.AllowDrop = true;
            listMediaLocal.DragOver += new DragEventHandler(ListLocal_DragOver);
            listMediaLocal.Drop += new DragEventHandler(ListLocal_Drop);
            ListFolderLocal.DirectoryTree.DragOver += new DragEventHandler(ListLocal_DragOver);
            ListFolderLocal.DirectoryTree.Drop += new DragEventHandler(ListLocal_Drop);


            // The name sort is added only if missing, so a repeated load does not stack duplicate
            // sort descriptions.
            if (!listMediaLocal.Items.SortDescriptions.Any(x => x.PropertyName == "Name"))
            {
                listMediaLocal.Items.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }

        }

        /// <summary>
        /// Puts the player back as it is with no file shown: the view cleared and the time, slider
        /// and play buttons hidden.
        /// </summary>
        private void SetLayouInit()
        {
            ClearGLWindow();

            lbTimeLeft.Visibility = Visibility.Collapsed;
            lbTimeRight.Visibility = Visibility.Collapsed;
            sldPlay.Visibility = Visibility.Collapsed;
            rangeSlider1.Visibility = Visibility.Collapsed;            

            // Kept enabled and zeroed although hidden, so the next file starts with the slider at
            // 0.
            sldPlay.IsEnabled = true;
            sldPlay.Value = 0;

            btnReward.Visibility = Visibility.Collapsed;

            btnPlay.Visibility = Visibility.Collapsed;
            btnPause.Visibility = Visibility.Collapsed;
            btnForward.Visibility = Visibility.Collapsed;

            btnBackHighLight.Visibility = Visibility.Collapsed;
            btnNextHighLight.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the latest tree selection arguments so code can replay the selection later, as
        /// mainWindow_Loaded does.
        /// </summary>
        private void MainWindowView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            mRoutedPropertyChangedEventArgs = e;
        }

        /// <summary>
        /// Disabling always applies. Enabling happens only when a device is chosen for settings and
        /// no capture runs. Example: with IsCapturing true, a request for true still leaves
        /// rbTagSetting disabled.
        /// </summary>
        private void setTagSettingIsEnabled(bool isEnabled)
        {
            if (isEnabled)
            {
                if (!m_bConnectDeviceForSetting || IsCapturing)
                {
                    rbTagSetting.IsEnabled = false;
                    return;
                }
            }
            rbTagSetting.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Opens the camera settings screen; when it closes, the tab that was open before is
        /// checked again (the edit tab while its grid shows).
        /// </summary>
        private void Button_Click_TagSetting(object sender, RoutedEventArgs e)
        {
            CameraSettingView = new CameraSettingView(this);
            CameraSettingView.Owner = this;
            CameraSettingView.ShowDialog();
            // The field is cleared after the modal dialog returns, so CloseSettingDialog finds no
            // open screen.
            CameraSettingView = null;

            // Re-checking a tab returns the tab bar to the screen still on view after the settings
            // dialog.
            if (GridEdit.Visibility == System.Windows.Visibility.Visible)
            {
                rbTagEdit.IsChecked = true;
            }
            else
            {
                rbTagPlay.IsChecked = true;
            }
        }

        /// <summary>
        /// Closes the camera settings screen if it is still open (a "reject" may have closed it).
        /// </summary>
        private void CloseSettingDialog()
        {
            if (CameraSettingView != null && CameraSettingView.IsVisible)
            {
                CameraSettingView.Close();
            }
            CameraSettingView = null;
        }

        /// <summary>
        /// Formats the camera's card (FormatStore), then rebuilds the camera folders and lists as
        /// after a reconnect.
        /// </summary>
        public void executeCardFormat()
        {
            uint nRet;

            lock (syncPtpObject)
            {
                uint responder = 0u;
                // Only the first of the three parameters is sent (count 1): the main slot storage
                // ID.
                int[] inParametor = new int[3] { (int)PTP_STORAGEID.MAIN_SLOT_AVAILABLE, 0, 0 };
                XcSendOperation((ushort)MTP_OPCODE.MTP_OPCODE_FORMATSTORE, inParametor, 1, ref responder, VARENUM.VT_VOID, MTP_DIRECTION.DIRECT_NA, out nRet);
            }
            // Any response other than OK shows the error dialog. Camera_Enable runs in either
            // case.
            if (nRet != (uint)MTP_RESPONSECODE.MTP_RESPONSECODE_OK)
            {
                SetError set_error = new SetError(0);
                set_error.ShowDialog();
            }
            Camera_Enable(false);
        }

        /// <summary>
        /// Creates a folder under the local application data folder, or empties an existing one,
        /// and returns its path. Only files directly in the folder are deleted; subfolders stay.
        /// Existing "Config" and "LogTemp" folders keep their files. Creation and deletion errors
        /// are rethrown to the caller.
        /// </summary>
        public static string createTempFolder(string folderName){
            string tempPath = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            tempPath = tempPath + @"\KeyMissionUtility\" + folderName;
            if (!Directory.Exists(tempPath)) {
                try
                {
                    Directory.CreateDirectory(tempPath);
                }
                catch (Exception e) {
                    throw;
                }
            }
            else
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(tempPath);


                    if (dirInfo.Name == "Config" || dirInfo.Name == "LogTemp")
                    {
                        ;
                    }
                    else
                    {

                        // clear Temp。
                        foreach (FileInfo fileInfo in dirInfo.GetFiles())
                        {
                            fileInfo.Delete();
                        }
                    }

                }
                catch (Exception e)
                {
                    throw;
                }
            }
            return tempPath;

        }
        /// <summary>
        /// Works like createTempFolder, but under the system temporary path in a folder named by
        /// myGuid, which CreateDirectory makes along the way. Only a "Config" folder is spared
        /// emptying here; any other existing folder loses its files, though not its subfolders.
        /// </summary>
        public static string createTempFolder_GetTempPath(string folderName) // system's Temp 直接抓 防止u3v/u3v裡面的temp資料夾一直被createTempFolder 清空
        {
            string tempPath = Path.GetTempPath();
            tempPath = tempPath + myGuid + @"\" + folderName;
            if (!Directory.Exists(tempPath))
            {
                try
                {
                    Directory.CreateDirectory(tempPath);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(tempPath);
                    if (dirInfo.Name == "Config")
                    {
                        ;
                    }
                    else {
                    // clear Temp。
                    foreach (FileInfo fileInfo in dirInfo.GetFiles())
                    {
                        fileInfo.Delete();
                    }
                    } 
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            return tempPath;

        }

        /// <summary>
        /// The hidden folder that keeps the files read from the camera (mainWindow_Closed deletes
        /// it).
        /// </summary>
        private string InitFolderCameraLocal()
        {
            // Each call deletes the files already cached, so every reload or reconnect starts with
            // an empty cache.
            return createTempFolder_GetTempPath("$TempCamera");
        }

        /// <summary>
        /// Returns true when the file cannot be opened for reading while others may read and write
        /// it. Any failure counts, so a missing file also gives true.
        /// </summary>
        private Boolean IsFileLocked(string path)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            }
            catch
            {
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return false;

        }

        /// <summary>
        /// Whether files can be written in the folder: a probe file is made and removed there. A
        /// folder that does not exist gives false.
        /// </summary>
        private bool checkDirectoryRight(string path)
        {
            try
            {
                // File.Create replaces a "write_check" file that is already there, and the next
                // line deletes it.
                using (FileStream fs = File.Create(Path.Combine(path, "write_check")))
                { }
                File.Delete(Path.Combine(path, "write_check"));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The size of a file's thumbnail: its picture, as the player reads it, fitted into 192 x 96
        /// with its proportions kept and even sides (a 360 picture, twice as wide as high, fills it).
        /// Without a size from the file it is 192 x 96.
        /// </summary>
        private void CalcThumbnailSize(string path, ref int width, ref int height)
        {
            PlayImageInfo imageInfo = new PlayImageInfo();
            GetImageInfoFromUrl(path, ref imageInfo);
            width = 192;
            height = 96;
            if (imageInfo.ImageSizeX > 0 && imageInfo.ImageSizeY > 0)
            {
                if (imageInfo.ImageSizeX >= imageInfo.ImageSizeY * 2)
                {
                    // Multiplying before dividing keeps precision, and "/ 2 * 2" rounds down to an
                    // even size of at least 2. Example: 3840x1080 gives 192*1080/3840 = 54, so 192
                    // x 54. 4000x3000 takes the other branch: 96*4000/3000 = 128, so 128 x 96.
                    height = Math.Max(2, 192 * imageInfo.ImageSizeY / imageInfo.ImageSizeX / 2 * 2);
                }
                else
                {
                    width = Math.Max(2, 96 * imageInfo.ImageSizeX / imageInfo.ImageSizeY / 2 * 2);
                }
            }
        }

        /// <summary>
        /// Writes a width x height copy of the still src to dst, in the format of the extension
        /// ext (JPEG when no encoder has it). A still that cannot be read gives no thumbnail.
        /// </summary>
        private void SaveThumbnail(string src, string dst, int width, int height, string ext)
        {
            try
            {
                // Encoder extension lists look like "*.JPG;*.JPEG", so ".jpg" from
                // Path.GetExtension becomes "*.JPG" for the comparison.
                System.Drawing.Imaging.ImageCodecInfo codec = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FilenameExtension.Split(';').Contains("*" + ext.ToUpper()));
                using (System.Drawing.Image image = System.Drawing.Image.FromFile(src))
                using (System.Drawing.Bitmap thumbnail = new System.Drawing.Bitmap(image, width, height))
                {
                    if (codec != null)
                    {
                        thumbnail.Save(dst, codec, null);
                    }
                    else
                    {
                        thumbnail.Save(dst, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Saves the thumbnail the camera sent (a JPEG at the start of data) to dstPath as a JPEG.
        /// Data that holds no picture gives no thumbnail.
        /// </summary>
        private void SaveCameraThumbnail(byte[] data, string dstPath)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
                {
                    image.Save(dstPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the list entry for a media file. If the thumbnail's folder is not writable, the
        /// thumbnail moves to a hidden $Temp folder under the per-instance temporary folder. A
        /// thumbnail is generated only when none exists and the media file does, and a placeholder
        /// is used otherwise. The marker icons and type come from imageInfo, which is only read.
        /// </summary>
        private LVData CreateLVData(string fullpath, string fullname_thumbnail, ref PlayImageInfo imageInfo)
        {
            LVData lvData = new LVData
            {
                filePath = fullpath,
                Name = Path.GetFileName(fullpath),
                Pic = fullname_thumbnail,
                Mrk1 = String.Empty,
                Mrk2 = String.Empty,
                Type = String.Empty,
            };

            bool writeable;

            try
            {
                // A path too long to resolve raises PathTooLongException, which is caught. The
                // original thumbnail path is then kept.
                writeable = checkDirectoryRight(Path.GetDirectoryName(fullname_thumbnail));
                if (!writeable)
                {
                    // g_TempPath is a shared field, so this also changes the temporary path other
                    // code sees afterwards.
                    g_TempPath = System.IO.Path.GetTempPath() + myGuid + "\\";
                    string tempDirectory = g_TempPath + "$Temp";
                    if (!Directory.Exists(tempDirectory))
                    {
                        Directory.CreateDirectory(tempDirectory);
                    }

                    File.SetAttributes(g_TempPath + "$Temp\\", System.IO.FileAttributes.Hidden);

                    // The fallback thumbnail takes the media file's own name. Example: "a.mp4"
                    // becomes "<temp>\<myGuid>\$Temp\a.mp4".
                    fullname_thumbnail = g_TempPath + "$Temp\\" + lvData.Name;
                    writeable = checkDirectoryRight(Path.GetDirectoryName(fullname_thumbnail));
                }
            }
            catch (PathTooLongException e)
            {

            }

                // An existing thumbnail file is reused as is and not regenerated.
                if (!System.IO.File.Exists(fullname_thumbnail) && System.IO.File.Exists(fullpath))
                    {
                        int tWidth = 0;
                        int tHeight = 0;

                        // Stills are scaled with System.Drawing; movies are handed to Mp4ToImage.
                        // Both are sized by CalcThumbnailSize to fit 192 x 96.
                        if (Util.KMUFileUtility.IsImageExtension(fullpath))
                        {
                            CalcThumbnailSize(fullpath, ref tWidth, ref tHeight);
                            SaveThumbnail(fullpath, fullname_thumbnail, tWidth, tHeight, Path.GetExtension(fullpath));
                        }
                        else if (Util.KMUFileUtility.IsMovieExtension(fullpath))
                        {
                            CalcThumbnailSize(fullpath, ref tWidth, ref tHeight);
                            Util.Mp4ToImage.MP4ToJPG(fullpath, fullname_thumbnail, tWidth, tHeight);
                        }
                    }

            
            // The relative placeholder path is taken from the working directory set in
            // mainWindow_Loaded.
            if (!System.IO.File.Exists(fullname_thumbnail))
            {
                fullname_thumbnail = Path.GetFullPath("..\\Images\\image_type\\(image_type)thumnail_null_192x96 - Copy.png");
            }
            lvData.Pic = fullname_thumbnail;

            // A 360 movie gets the movie and 360 markers, a plain movie the movie marker, a 360
            // still the 360 marker, and a plain still none.
            if (imageInfo.IsMovie)
            {
                if (imageInfo.IsOmnidirectional)
                {
                    lvData.Mrk1 = MainWindowView.THUMBNAILICON_MOVIE_PATH;
                    lvData.Mrk2 = MainWindowView.THUMBNAILICON_360_PATH;
                    lvData.Type = MainWindowView.THUMBNAIL_FILETYPE_360_MOVIE;
                }
                else
                {
                    lvData.Mrk1 = MainWindowView.THUMBNAILICON_MOVIE_PATH;
                    lvData.Mrk2 = String.Empty;
                    lvData.Type = MainWindowView.THUMBNAIL_FILETYPE_MOVIE;
                }
            }
            else if (imageInfo.IsOmnidirectional)
            {
                lvData.Mrk1 = MainWindowView.THUMBNAILICON_360_PATH;
                lvData.Mrk2 = String.Empty;
                lvData.Type = MainWindowView.THUMBNAIL_FILETYPE_360_IMAGE;
            }
            else
            {
                lvData.Mrk1 = String.Empty;
                lvData.Mrk2 = String.Empty;
                lvData.Type = MainWindowView.THUMBNAIL_FILETYPE_IMAGE;
            }

            return lvData;
        }
    }

}
