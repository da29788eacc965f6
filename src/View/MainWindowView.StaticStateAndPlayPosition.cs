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
        public static string global_WPF_FileName = string.Empty;
        private int global_X;
        private int global_Y;
        public static bool m_bConnectDevice = false;
        public static bool m_bConnectDeviceForSetting = false;
        public static string m_deviceName = string.Empty;
        public static string m_deviceName_first = string.Empty;
        public static string m_SerialNumber = string.Empty;
        private static DispatcherTimer mTimerLocalFolderReal = new DispatcherTimer();
        private static DispatcherTimer mTimerLocalDragAndDrop = new DispatcherTimer();
        private static bool mPlayInitFlag = false;
        private static string globalPathFolderCameraLocal = string.Empty;
        private static System.Guid myGuid = System.Guid.NewGuid();
        private static object syncPtpObject = new Object();
        private static System.Threading.Mutex mx = new Mutex();
        private static bool TestFlag_0 = false;
        private static string exDispFilePath = string.Empty;
        private static object lockObject_sldPlay = false;
        public static bool IsFirstLoaded = false;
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
                    long w_lScaleR = 999 - this.lMovieTime % 1000;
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
                    long w_lScaleR = 999 - this.lMovieTime % 1000;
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
