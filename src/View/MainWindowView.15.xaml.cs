using System;
using System.Threading;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

namespace KeyMissionUtility.View
{
    public partial class MainWindowView : Window, IComponentConnector
    {
        public static string g_TempIcon = string.Empty;
        public static System.Collections.Generic.List<string> initialFileList = new System.Collections.Generic.List<string>();
        public static bool m_bConnectDevice = false;
        public static bool m_bConnectDeviceForSetting = false;
        public static string m_deviceName = string.Empty;
        public static string m_deviceName_first = string.Empty;
        public static string m_SerialNumber = string.Empty;
        private static DispatcherTimer mTimerLocalFolderReal = new DispatcherTimer();
        private static DispatcherTimer mTimerLocalDrugAndDrop = new DispatcherTimer();
        private static bool mPlayInitFlag = false;
        private static string globalPathFolderCameraLocal = string.Empty;
        private static System.Guid myGuid = System.Guid.NewGuid();
        private static object syncPtpObject = new Object();
        private static System.Threading.Mutex mx = new Mutex();
        private static bool TestFlag_0 = false;
        private static string exDispFilePath = string.Empty;
        private static object lockObject_sldPlay = false;
        public static bool IsFirstLoaded = false;

        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            int num = connectionId;
            switch (num)
            {
                case 1:
                    this.mainWindow = (KeyMissionUtility.View.MainWindowView)target;
                    this.mainWindow.Loaded += new System.Windows.RoutedEventHandler(this.mainWindow_Loaded);
                    this.mainWindow.Closed += new System.EventHandler(this.mainWindow_Closed);
                    this.mainWindow.LocationChanged += new System.EventHandler(this.mainWindow_LocationChanged);
                    this.mainWindow.LayoutUpdated += new System.EventHandler(this.mainWindow_LayoutUpdated);
                    this.mainWindow.Closing += new System.ComponentModel.CancelEventHandler(this.mainWindow_Closing);
                    this.mainWindow.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.mainWindow_PreviewMouseLeftButtonDown);
                    this.mainWindow.Activated += new System.EventHandler(this.mainWindow_Activated);
                    this.mainWindow.SizeChanged += new System.Windows.SizeChangedEventHandler(this.mainWindow_SizeChanged);
                    this.mainWindow.ContentRendered += new System.EventHandler(this.mainWindow_ContentRendered);
                    return;
                case 2:
                    this.GridMain = (System.Windows.Controls.Grid)target;
                    return;
                case 3:
                    this.GridTitle = (System.Windows.Controls.Grid)target;
                    return;
                case 4:
                    this.MenuItemFile = (System.Windows.Controls.MenuItem)target;
                    this.MenuItemFile.Click += new System.Windows.RoutedEventHandler(this.MenuItemFile_Click);
                    return;
                case 5:
                    this.miSaveAs = (System.Windows.Controls.MenuItem)target;
                    this.miSaveAs.Click += new System.Windows.RoutedEventHandler(this.miSaveAs_Click);
                    return;
                case 6:
                    this.miSaveForYouTube = (System.Windows.Controls.MenuItem)target;
                    this.miSaveForYouTube.Click += new System.Windows.RoutedEventHandler(this.miSaveForYouTube_Click);
                    return;
                case 7:
                    this.miAppEnd = (System.Windows.Controls.MenuItem)target;
                    this.miAppEnd.Click += new System.Windows.RoutedEventHandler(this.miAppEnd_Click);
                    return;
                case 8:
                    this.MenuItemInfo = (System.Windows.Controls.MenuItem)target;
                    return;
                case 9:
                    ((System.Windows.Controls.MenuItem)target).Click += new System.Windows.RoutedEventHandler(this.BellerioWebsite_Click);
                    return;
                case 10:
                    ((System.Windows.Controls.MenuItem)target).Click += new System.Windows.RoutedEventHandler(this.SoftwareUpdate_Click);
                    return;
                case 11:
                    ((System.Windows.Controls.MenuItem)target).Click += new System.Windows.RoutedEventHandler(this.AboutApp_Click);
                    return;
                case 12:
                    this.rbTagPlay = (System.Windows.Controls.RadioButton)target;
                    this.rbTagPlay.Click += new System.Windows.RoutedEventHandler(this.Button_Click_TagPlay);
                    this.rbTagPlay.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 13:
                    this.rbTagEdit = (System.Windows.Controls.RadioButton)target;
                    this.rbTagEdit.Click += new System.Windows.RoutedEventHandler(this.Button_Click_TagEdit);
                    return;
                case 14:
                    this.rbTagSetting = (System.Windows.Controls.RadioButton)target;
                    this.rbTagSetting.Click += new System.Windows.RoutedEventHandler(this.Button_Click_TagSetting);
                    this.rbTagSetting.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 15:
                    this.GridFileList = (System.Windows.Controls.Grid)target;
                    return;
                case 16:
                    this.ListFolderLocal = (KeyMissionUtility.View.Controls.LocalFolderTree)target;
                    return;
                case 17:
                    this.ListFolderCamera = (KeyMissionUtility.View.Controls.CameraFolderTree)target;
                    return;
                case 18:
                    this.listMediaLocal = (KeyMissionUtility.View.Controls.ThumbnailListBox)target;
                    return;
                case 19:
                    this.listMediaCamera = (KeyMissionUtility.View.Controls.ThumbnailListBox)target;
                    return;
                case 20:
                    this.btnDownload = (System.Windows.Controls.Button)target;
                    this.btnDownload.Click += new System.Windows.RoutedEventHandler(this.btnDownload_Click);
                    return;
                case 21:
                    this.btnDelete = (System.Windows.Controls.Button)target;
                    this.btnDelete.Click += new System.Windows.RoutedEventHandler(this.btnDelete_Click);
                    return;
                case 22:
                    this.radioCamera = (System.Windows.Controls.RadioButton)target;
                    this.radioCamera.Click += new System.Windows.RoutedEventHandler(this.radioCamera_Click);
                    return;
                case 23:
                    this.radioLocal = (System.Windows.Controls.RadioButton)target;
                    this.radioLocal.Click += new System.Windows.RoutedEventHandler(this.raditoLocal_Click);
                    return;
                case 24:
                    this.DisableCanvas = (System.Windows.Controls.Canvas)target;
                    return;
                case 25:
                    this.GridScale = (System.Windows.Controls.Grid)target;
                    return;
                case 26:
                    this.lnHdFileNm = (System.Windows.Controls.TextBlock)target;
                    return;
                case 27:
                    this.zoomGrid = (System.Windows.Controls.Grid)target;
                    return;
                case 28:
                    this.sldZoom = (System.Windows.Controls.Slider)target;
                    this.sldZoom.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.sldZoom_ValueChanged);
                    return;
                case 29:
                    this.btnZoomIn = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnZoomIn.Click += new System.Windows.RoutedEventHandler(this.btnZoomIn_Click);
                    return;
                case 30:
                    this.btnZoomOut = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnZoomOut.Click += new System.Windows.RoutedEventHandler(this.btnZoomOut_Click);
                    return;
                case 31:
                    this.btnNormalScreen = (System.Windows.Controls.RadioButton)target;
                    this.btnNormalScreen.Checked += new System.Windows.RoutedEventHandler(this.btnNormalScreen_Checked_FirstTime);
                    return;
                case 32:
                    this.btnSplitScreen = (System.Windows.Controls.RadioButton)target;
                    this.btnSplitScreen.Checked += new System.Windows.RoutedEventHandler(this.btnSplitScreen_Checked);
                    return;
                case 33:
                    this.btnSize4x3 = (System.Windows.Controls.RadioButton)target;
                    this.btnSize4x3.Checked += new System.Windows.RoutedEventHandler(this.btnSize4x3_Checked);
                    return;
                case 34:
                    this.btnSize16x9 = (System.Windows.Controls.RadioButton)target;
                    this.btnSize16x9.Checked += new System.Windows.RoutedEventHandler(this.btnSize16x9_Checked);
                    return;
                case 35:
                    this.btnFullScrnBack = (System.Windows.Controls.Primitives.ToggleButton)target;
                    this.btnFullScrnBack.Click += new System.Windows.RoutedEventHandler(this.btnFullScrnBack_Click);
                    return;
                case 36:
                    this.btnFullScreen = (System.Windows.Controls.Primitives.ToggleButton)target;
                    this.btnFullScreen.Click += new System.Windows.RoutedEventHandler(this.btnFullScreen_Click);
                    return;
                case 37:
                    this.GridScale_Speed = (System.Windows.Controls.Grid)target;
                    return;
                case 38:
                    this.rbHdSpeed1_2 = (System.Windows.Controls.RadioButton)target;
                    this.rbHdSpeed1_2.Checked += new System.Windows.RoutedEventHandler(this.rbHdSpeed1_2_Checked);
                    return;
                case 39:
                    this.rbHdSpeed1_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbHdSpeed1_1.Checked += new System.Windows.RoutedEventHandler(this.rbHdSpeed1_1_Checked);
                    return;
                case 40:
                    this.rbHdSpeed2_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbHdSpeed2_1.Checked += new System.Windows.RoutedEventHandler(this.rbHdSpeed2_1_Checked);
                    return;
                case 41:
                    this.rbHdSpeed5_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbHdSpeed5_1.Checked += new System.Windows.RoutedEventHandler(this.rbHdSpeed5_1_Checked);
                    return;
                case 42:
                    this.GridPlayBase = (System.Windows.Controls.Grid)target;
                    this.GridPlayBase.SizeChanged += new System.Windows.SizeChangedEventHandler(this.GridPlayBase_SizeChanged);
                    return;
                case 43:
                    this.WindowHostElement = (System.Windows.Controls.Border)target;
                    this.WindowHostElement.DragEnter += new System.Windows.DragEventHandler(this.WindowHostElement_DragEnter);
                    this.WindowHostElement.Drop += new System.Windows.DragEventHandler(this.WindowHostElement_Drop);
                    this.WindowHostElement.DragOver += new System.Windows.DragEventHandler(this.WindowHostElement_DragOver);
                    return;
                case 44:
                    this.GridSlideBase = (System.Windows.Controls.Grid)target;
                    return;
                case 45:
                    this.btnMoveDefault = (System.Windows.Controls.Button)target;
                    this.btnMoveDefault.Click += new System.Windows.RoutedEventHandler(this.btnMoveDefault_Click);
                    return;
                case 46:
                    this.btnMoveUp = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnMoveUp.Click += new System.Windows.RoutedEventHandler(this.btnMoveUp_Click);
                    return;
                case 47:
                    this.btnMoveDown = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnMoveDown.Click += new System.Windows.RoutedEventHandler(this.btnMoveDown_Click);
                    return;
                case 48:
                    this.btnMoveLeft = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnMoveLeft.Click += new System.Windows.RoutedEventHandler(this.btnMoveLeft_Click);
                    return;
                case 49:
                    this.btnMoveRight = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnMoveRight.Click += new System.Windows.RoutedEventHandler(this.btnMoveRight_Click);
                    return;
                case 50:
                    this.chkChangeSphere = (System.Windows.Controls.CheckBox)target;
                    this.chkChangeSphere.Unchecked += new System.Windows.RoutedEventHandler(this.chkChangeSphere_Unchecked);
                    this.chkChangeSphere.Checked += new System.Windows.RoutedEventHandler(this.chkChangeSphere_Checked);
                    return;
                case 51:
                    this.GridSlideArea = (System.Windows.Controls.Grid)target;
                    return;
                case 52:
                    this.lbTimeLeft = (System.Windows.Controls.Label)target;
                    return;
                case 53:
                    this.lblSpactor = (System.Windows.Controls.Label)target;
                    return;
                case 54:
                    this.lbTimeRight = (System.Windows.Controls.Label)target;
                    return;
                case 55:
                    this.rangeSlider1 = (KeyMissionUtility.View.Controls.RangeSlider)target;
                    return;
                case 56:
                    this.sldPlay = (System.Windows.Controls.Slider)target;
                    this.sldPlay.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.sldPlay_PreviewMouseLeftButtonDown);
                    this.sldPlay.PreviewMouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.sldPlay_PreviewMouseLeftButtonUp);
                    this.sldPlay.ValueChanged += new System.Windows.RoutedPropertyChangedEventHandler<double>(this.sldPlay_ValueChanged);
                    return;
                case 57:
                    this.btnPlayRepeat = (System.Windows.Controls.Primitives.ToggleButton)target;
                    return;
                case 58:
                    this.btnBackHighLight = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnBackHighLight.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.btnBackHighLight_MouseLeftButtonDown);
                    this.btnBackHighLight.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.btnBackHighLight_MouseLeftButtonUp);
                    return;
                case 59:
                    this.btnReward = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnReward.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Button_MouseLeftDown_Reward);
                    return;
                case 60:
                    this.btnForward = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnForward.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.Button_MouseLeftDown_Forward);
                    return;
                case 61:
                    this.btnPlay = (System.Windows.Controls.Button)target;
                    this.btnPlay.Click += new System.Windows.RoutedEventHandler(this.Button_Click_Play);
                    return;
                case 62:
                    this.btnPause = (System.Windows.Controls.Button)target;
                    this.btnPause.Click += new System.Windows.RoutedEventHandler(this.Button_Click_Pause);
                    return;
                case 63:
                    this.btnNextHighLight = (System.Windows.Controls.Primitives.RepeatButton)target;
                    this.btnNextHighLight.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.btnNextHighLight_MouseLeftButtonDown);
                    this.btnNextHighLight.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.btnNextHighLight_MouseLeftButtonUp);
                    return;
                case 64:
                    this.GridRightBase = (System.Windows.Controls.Grid)target;
                    return;
                case 65:
                    this.GridGuide = (System.Windows.Controls.Grid)target;
                    return;
                case 66:
                    this.borderPositionGuide = (System.Windows.Controls.Border)target;
                    return;
                case 67:
                    this.ImageButton = (System.Windows.Controls.Button)target;
                    this.ImageButton.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.ImageButton_PreviewMouseDown);
                    this.ImageButton.PreviewMouseMove += new System.Windows.Input.MouseEventHandler(this.ImageButton_PreviewMouseMove);
                    return;
                case 68:
                    this.imgPositionGuide = (System.Windows.Controls.Image)target;
                    return;
                case 69:
                    this.lblPosition = (System.Windows.Controls.Label)target;
                    return;
                case 70:
                    this.imgCross = (System.Windows.Controls.Canvas)target;
                    return;
                case 71:
                    this.Viewport = (System.Windows.Controls.Primitives.Thumb)target;
                    this.Viewport.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(this.thumb_DragDelta);
                    this.Viewport.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(this.thumb_DragStarted);
                    this.Viewport.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(this.thumb_DragCompleted);
                    return;
                case 72:
                    this.GridPlay = (System.Windows.Controls.Grid)target;
                    return;
                case 73:
                    this.rbSpeed1_2 = (System.Windows.Controls.RadioButton)target;
                    this.rbSpeed1_2.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_xHalf_Click);
                    return;
                case 74:
                    this.rbSpeed1_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbSpeed1_1.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_x1_Click);
                    return;
                case 75:
                    this.rbSpeed2_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbSpeed2_1.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_x2_Click);
                    return;
                case 76:
                    this.rbSpeed5_1 = (System.Windows.Controls.RadioButton)target;
                    this.rbSpeed5_1.Checked += new System.Windows.RoutedEventHandler(this.RadioButton_x5_Click);
                    return;
                case 77:
                    this.lbRecTime = (System.Windows.Controls.Label)target;
                    return;
                case 78:
                    this.btnRECStop = (System.Windows.Controls.Button)target;
                    this.btnRECStop.Click += new System.Windows.RoutedEventHandler(this.btnRECStop_Click);
                    return;
                case 79:
                    this.iLeftI_5068 = (System.Windows.Controls.Image)target;
                    return;
                case 80:
                    this.iRightI_5068 = (System.Windows.Controls.Image)target;
                    return;
                case 81:
                    this.iCenterI_5068 = (System.Windows.Controls.Image)target;
                    return;
                case 82:
                    this.btnRECStart = (System.Windows.Controls.Button)target;
                    this.btnRECStart.Click += new System.Windows.RoutedEventHandler(this.btnRECStart_Click);
                    return;
                case 83:
                    this.iLeftI_5067 = (System.Windows.Controls.Image)target;
                    return;
                case 84:
                    this.iRightI_5067 = (System.Windows.Controls.Image)target;
                    return;
                case 85:
                    this.iCenterI_5067 = (System.Windows.Controls.Image)target;
                    return;
                case 86:
                    this.lbExifInfo = (System.Windows.Controls.ListBox)target;
                    return;
                case 87:
                    this.GridEdit = (System.Windows.Controls.Grid)target;
                    return;
                case 88:
                    this.Label = (System.Windows.Controls.Label)target;
                    return;
                case 89:
                    this.LabelEdit = (System.Windows.Controls.Label)target;
                    return;
                case 90:
                    this.rbtnTrimming = (System.Windows.Controls.RadioButton)target;
                    this.rbtnTrimming.Checked += new System.Windows.RoutedEventHandler(this.rbtnTrimming_Checked);
                    this.rbtnTrimming.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 91:
                    this.rbtnStillCut = (System.Windows.Controls.RadioButton)target;
                    this.rbtnStillCut.Checked += new System.Windows.RoutedEventHandler(this.rbtnStillCut_Checked);
                    this.rbtnStillCut.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 92:
                    this.rbtnSoundAdd = (System.Windows.Controls.RadioButton)target;
                    this.rbtnSoundAdd.Checked += new System.Windows.RoutedEventHandler(this.rbtnSoundAdd_Checked);
                    this.rbtnSoundAdd.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 93:
                    this.rbtnEffectAdd = (System.Windows.Controls.RadioButton)target;
                    this.rbtnEffectAdd.Checked += new System.Windows.RoutedEventHandler(this.rbtnEffectAdd_Checked);
                    this.rbtnEffectAdd.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 94:
                    this.rbtnSaveYoutube = (System.Windows.Controls.RadioButton)target;
                    this.rbtnSaveYoutube.Checked += new System.Windows.RoutedEventHandler(this.rbtnSaveYoutube_Checked);
                    this.rbtnSaveYoutube.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 95:
                    this.rbtnHighlightEdit = (System.Windows.Controls.RadioButton)target;
                    this.rbtnHighlightEdit.Checked += new System.Windows.RoutedEventHandler(this.rbtnHighlightEdit_Checked);
                    this.rbtnHighlightEdit.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 96:
                    this.rbtnHighlightGen = (System.Windows.Controls.RadioButton)target;
                    this.rbtnHighlightGen.Checked += new System.Windows.RoutedEventHandler(this.rbtnHighlightGen_Checked);
                    this.rbtnHighlightGen.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Edit_PreviewMouseDown);
                    return;
                case 97:
                    this.GridTrimming = (System.Windows.Controls.Grid)target;
                    return;
                case 98:
                    this.LabelTrimming = (System.Windows.Controls.Label)target;
                    return;
                case 99:
                    this.startTrim = (System.Windows.Controls.Button)target;
                    this.startTrim.Click += new System.Windows.RoutedEventHandler(this.startTrim_Click);
                    return;
                case 100:
                    this.iLeftI_5127 = (System.Windows.Controls.Image)target;
                    return;
                case 101:
                    this.iRightI_5127 = (System.Windows.Controls.Image)target;
                    return;
                case 102:
                    this.iCenterI_5127 = (System.Windows.Controls.Image)target;
                    return;
                case 103:
                    this.endTrim = (System.Windows.Controls.Button)target;
                    this.endTrim.Click += new System.Windows.RoutedEventHandler(this.endTrim_Click);
                    return;
                case 104:
                    this.iLeftI_5128 = (System.Windows.Controls.Image)target;
                    return;
                case 105:
                    this.iRightI_5128 = (System.Windows.Controls.Image)target;
                    return;
                case 106:
                    this.iCenterI_5128 = (System.Windows.Controls.Image)target;
                    return;
                case 107:
                    this.btnTrimmingClip = (System.Windows.Controls.Button)target;
                    this.btnTrimmingClip.Click += new System.Windows.RoutedEventHandler(this.btnTrimmingClipClick);
                    return;
                case 108:
                    this.iLeftI_4997 = (System.Windows.Controls.Image)target;
                    return;
                case 109:
                    this.iRightI_4997 = (System.Windows.Controls.Image)target;
                    return;
                case 110:
                    this.iCenterI_4997 = (System.Windows.Controls.Image)target;
                    return;
                case 111:
                    this.GridStillCut = (System.Windows.Controls.Grid)target;
                    return;
                case 112:
                    this.LabelStillCut = (System.Windows.Controls.Label)target;
                    return;
                case 113:
                    this.btnStillCut = (System.Windows.Controls.Button)target;
                    this.btnStillCut.Click += new System.Windows.RoutedEventHandler(this.btnStillCut_Click);
                    return;
                case 114:
                    this.iLeftI_4928 = (System.Windows.Controls.Image)target;
                    return;
                case 115:
                    this.iRightI_4928 = (System.Windows.Controls.Image)target;
                    return;
                case 116:
                    this.iCenterI_4928 = (System.Windows.Controls.Image)target;
                    return;
                case 117:
                    this.GridSoundAdd = (System.Windows.Controls.Grid)target;
                    return;
                case 118:
                    this.LabelSoundAdd = (System.Windows.Controls.Label)target;
                    return;
                case 119:
                    this.btnSoundAddSel = (System.Windows.Controls.Button)target;
                    this.btnSoundAddSel.Click += new System.Windows.RoutedEventHandler(this.btnSoundAddSel_Click);
                    return;
                case 120:
                    this.startSound = (System.Windows.Controls.Button)target;
                    this.startSound.Click += new System.Windows.RoutedEventHandler(this.startTrim_Click);
                    return;
                case 121:
                    this.endSound = (System.Windows.Controls.Button)target;
                    this.endSound.Click += new System.Windows.RoutedEventHandler(this.endTrim_Click);
                    return;
                case 122:
                    this.btnSounAddRun = (System.Windows.Controls.Button)target;
                    this.btnSounAddRun.Click += new System.Windows.RoutedEventHandler(this.btnSoundAddRun_Click);
                    return;
                case 123:
                    this.txbSoundAddFile = (System.Windows.Controls.TextBox)target;
                    return;
                case 124:
                    this.cbSoundLoop = (System.Windows.Controls.CheckBox)target;
                    this.cbSoundLoop.Click += new System.Windows.RoutedEventHandler(this.cbSoundLoop_Click);
                    return;
                case 125:
                    this.GridEffectAdd = (System.Windows.Controls.Grid)target;
                    return;
                case 126:
                    this.LabelEffectAdd = (System.Windows.Controls.Label)target;
                    return;
                case 127:
                    this.btnEffectAddSel = (System.Windows.Controls.Button)target;
                    this.btnEffectAddSel.Click += new System.Windows.RoutedEventHandler(this.btnEffectAddSel_Click);
                    return;
                case 128:
                    this.startEffect = (System.Windows.Controls.Button)target;
                    this.startEffect.Click += new System.Windows.RoutedEventHandler(this.startTrim_Click);
                    return;
                case 129:
                    this.endEffect = (System.Windows.Controls.Button)target;
                    this.endEffect.Click += new System.Windows.RoutedEventHandler(this.endTrim_Click);
                    return;
                case 130:
                    this.btnEffectAddRun = (System.Windows.Controls.Button)target;
                    this.btnEffectAddRun.Click += new System.Windows.RoutedEventHandler(this.btnEffectAddRun_Click);
                    return;
                case 131:
                    this.txbEffectAddKind = (System.Windows.Controls.TextBox)target;
                    return;
                case 132:
                    this.GridSaveYoutube = (System.Windows.Controls.Grid)target;
                    return;
                case 133:
                    this.LabelSaveYoutube = (System.Windows.Controls.Label)target;
                    return;
                case 134:
                    this.btnSaveYoutube = (System.Windows.Controls.Button)target;
                    this.btnSaveYoutube.Click += new System.Windows.RoutedEventHandler(this.btnSaveYoutube_Click);
                    return;
                case 135:
                    this.GridHighlightEdit = (System.Windows.Controls.Grid)target;
                    return;
                case 136:
                    this.LabelHighlightEdit = (System.Windows.Controls.Label)target;
                    return;
                case 137:
                    this.btnHighlightADD = (System.Windows.Controls.Button)target;
                    this.btnHighlightADD.Click += new System.Windows.RoutedEventHandler(this.btnHighlightEdit_Click);
                    return;
                case 138:
                    this.btnHighlightDEL = (System.Windows.Controls.Button)target;
                    this.btnHighlightDEL.Click += new System.Windows.RoutedEventHandler(this.btnHighlightEdit_Click);
                    return;
                case 139:
                    this.LabelSaveHighlightEdit = (System.Windows.Controls.Label)target;
                    return;
                case 140:
                    this.btnSaveHighlightEdit = (System.Windows.Controls.Button)target;
                    this.btnSaveHighlightEdit.Click += new System.Windows.RoutedEventHandler(this.btnSaveHighlightEdit_Click);
                    return;
                case 141:
                    this.GridHighlightGen = (System.Windows.Controls.Grid)target;
                    return;
                case 142:
                    this.LabelHighlightGen = (System.Windows.Controls.Label)target;
                    return;
                case 143:
                    this.btnHighlightGen = (System.Windows.Controls.Button)target;
                    this.btnHighlightGen.Click += new System.Windows.RoutedEventHandler(this.btnHighlightGen_Click);
                    return;
                case 144:
                    this.LabelHighlightLen = (System.Windows.Controls.Label)target;
                    return;
                case 145:
                    this.cbxHighlightTime = (System.Windows.Controls.ComboBox)target;
                    this.cbxHighlightTime.DropDownClosed += new System.EventHandler(this.cbxHighlightLen_DropDownClosed);
                    this.cbxHighlightTime.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.cbxHighlightTime_SelectionChanged);
                    return;
                case 146:
                    this.c1 = (System.Windows.Controls.ComboBoxItem)target;
                    return;
                case 147:
                    this.c3 = (System.Windows.Controls.ComboBoxItem)target;
                    return;
                case 148:
                    this.c5 = (System.Windows.Controls.ComboBoxItem)target;
                    return;
                case 149:
                    this.btnStartGL = (System.Windows.Controls.Button)target;
                    this.btnStartGL.Click += new System.Windows.RoutedEventHandler(this.btnStartGL_Click);
                    return;
                case 150:
                    this.mMediaElement = (System.Windows.Controls.MediaElement)target;
                    this.mMediaElement.MediaEnded += new System.Windows.RoutedEventHandler(this.mMediaElement_MediaEnded);
                    return;
            }
            this._contentLoaded = true;
        }
        private void FocusLocalDirectoryTree(object s, System.EventArgs e)
        {
            ListFolderLocal.DirectoryTree.Focus();
        }
        private static bool IsNameSortDescription(System.ComponentModel.SortDescription x)
        {
            return (x.PropertyName == "Name");
        }
        private void UpdatePlayPosition()
        {
            frmLoading.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                object lockTarget = null;
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget = lockObject_sldPlay, ref lockWasTaken);

                    //Slider の操作
                    SliderTrackClickEvent(false);
                    if (sldPlay.Value == sldPlay.Minimum)
                    {
                        btnReward.IsEnabled = false;
                        btnForward.IsEnabled = true;
                        mTimerLongClick.Stop();
                        this.mbLongClickR = false;
                    }
                    else if (sldPlay.Value == sldPlay.Maximum)
                    {
                        btnReward.IsEnabled = true;
                        btnForward.IsEnabled = false;
                        mTimerLongClick.Stop();
                        this.mbLongClickF = false;
                    }
                    else if (this.IsMoviePlay)
                    {
                        btnReward.IsEnabled = false;
                        btnForward.IsEnabled = false;
                    }
                    else
                    {
                        btnReward.IsEnabled = true;
                        btnForward.IsEnabled = true;
                    }
                    // -- ms 単位
                    this.lPos = (long)sldPlay.Value;

                    lbTimeLeft.Content = timeLableShow(this.lPos);
                    long w_lScaleR = (long)(999 - this.lMovieTime % 1000);
                    lbTimeRight.Content = timeLableShow(this.lMovieTime + w_lScaleR - this.lPos);
                    SendEffectInformation();

                    //タイムコードの設定
                    if (!this.IsMoviePlay)
                    {
                        // 再生ボタンの右横に今の時間を表示
                        setNowTime(this.lPos);
                    }
                    //タイムコードの設定終わり

                    UInt32 w_NowFrameNum = this.ChangeSldValueToFrameNum(this.lPos);
                    foreach (TagCanvas w_canvas in this.highLightListTags)
                    {
                        if (w_canvas.FrameNumber == w_NowFrameNum)
                        {
                            this.btnHighlightADD.Visibility = Visibility.Hidden;
                            this.btnHighlightDEL.Visibility = Visibility.Visible;
                            break;
                        }
                        this.btnHighlightADD.Visibility = Visibility.Visible;
                        this.btnHighlightDEL.Visibility = Visibility.Hidden;
                    }
                }
                finally
                {
                    if (lockWasTaken)
                        System.Threading.Monitor.Exit(lockTarget);
                }
            }));
        }
        private void UpdatePlayPositionWithoutTrackClick()
        {
            frmLoading.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                object lockTarget = null;
                bool lockWasTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(lockTarget = lockObject_sldPlay, ref lockWasTaken);

                    //Slider の操作
                    if (sldPlay.Value == sldPlay.Minimum)
                    {
                        btnReward.IsEnabled = false;
                        btnForward.IsEnabled = true;
                        mTimerLongClick.Stop();
                        this.mbLongClickR = false;
                    }
                    else if (sldPlay.Value == sldPlay.Maximum)
                    {
                        btnReward.IsEnabled = true;
                        btnForward.IsEnabled = false;
                        mTimerLongClick.Stop();
                        this.mbLongClickF = false;
                    }
                    else if (this.IsMoviePlay)
                    {
                        btnReward.IsEnabled = false;
                        btnForward.IsEnabled = false;
                    }
                    else
                    {
                        btnReward.IsEnabled = true;
                        btnForward.IsEnabled = true;
                    }
                    // -- ms 単位
                    this.lPos = (long)sldPlay.Value;

                    lbTimeLeft.Content = timeLableShow(this.lPos);
                    long w_lScaleR = (long)(999 - this.lMovieTime % 1000);
                    lbTimeRight.Content = timeLableShow(this.lMovieTime + w_lScaleR - this.lPos);
                    SendEffectInformation();

                    //タイムコードの設定
                    if (!this.IsMoviePlay)
                    {
                        // 再生ボタンの右横に今の時間を表示
                        setNowTime(this.lPos);
                    }
                    //タイムコードの設定終わり

                    UInt32 w_NowFrameNum = this.ChangeSldValueToFrameNum(this.lPos);
                    foreach (TagCanvas w_canvas in this.highLightListTags)
                    {
                        if (w_canvas.FrameNumber == w_NowFrameNum)
                        {
                            this.btnHighlightADD.Visibility = Visibility.Hidden;
                            this.btnHighlightDEL.Visibility = Visibility.Visible;
                            break;
                        }
                        this.btnHighlightADD.Visibility = Visibility.Visible;
                        this.btnHighlightDEL.Visibility = Visibility.Hidden;
                    }
                }
                finally
                {
                    if (lockWasTaken)
                        System.Threading.Monitor.Exit(lockTarget);
                }
            }));
        }
    }
}
