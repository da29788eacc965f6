using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using KeyMissionUtility.Model;
using KeyMissionUtility.ViewModel;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// The Setting tab's screen: shows the camera's settings as read, saves the changed ones, and
    /// opens the date and time, Wi-Fi and card format dialogs.
    /// </summary>
    public partial class CameraSettingView : Window
    {
        /// <summary>
        /// Setting Reason closes the screen; "reject" (the camera went away) closes it without
        /// asking to save.
        /// </summary>
        public class CloseEvent : INotifyPropertyChanged
        {
            private string mReason = string.Empty;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Reason
            {
                get { return mReason; }
                set
                {
                    mReason = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Reason"));
                    }
                }
            }
        }

        public CloseEvent close_event = new CloseEvent();

        MainWindowView mMain;
        CameraSettingViewModel mCameraSettingViewModel;

        // Settings as edited on the screen, and as the camera holds them
        ShootingModel mShootingData = new ShootingModel();
        ShootingParamModel mShootingParamData = new ShootingParamModel();
        BodyModel mBodyData = new BodyModel();
        ShootingModel mShootingDataOrg;
        ShootingParamModel mShootingParamDataOrg;
        BodyModel mBodyDataOrg;

        public CameraSettingView(MainWindowView main)
        {
            InitializeComponent();
            mMain = main;
            mCameraSettingViewModel = new CameraSettingViewModel();
            close_event.PropertyChanged += CloseEvent_PropertyChanged;
        }

        private void CloseEvent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Several disconnect paths may tell a screen that has already closed
            if (IsVisible)
            {
                Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            mShootingData.flg360 = MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName);
            mCameraSettingViewModel.ReadShootingData(mShootingData);
            mCameraSettingViewModel.ReadShootingParamData(mShootingParamData);
            mCameraSettingViewModel.ReadBodyData(mBodyData);
            mCameraSettingViewModel.ReadWiFiData(mBodyData);
            mShootingDataOrg = mShootingData.Clone();
            mShootingParamDataOrg = mShootingParamData.Clone();
            mBodyDataOrg = mBodyData.Clone();

            // The 360 lists movie modes 0 to 3 only (the writer shifts its indexes past 4 and 5)
            foreach (byte mode in GlobelDefine.VIDEO_MODE)
            {
                if (!mShootingData.flg360 || mode < (byte)GlobelDefine.VideoMode.SlowInsert)
                {
                    cbMovieMode.Items.Add(((GlobelDefine.VideoMode)mode).ToString());
                }
            }
            foreach (byte reso in (mShootingData.flg360 ? GlobelDefine.VIDEO_RESOLUTION : GlobelDefine.VIDEO_RESOLUTION170))
            {
                cbResolution.Items.Add(mCameraSettingViewModel.GetResoName(reso, mShootingData.flg360 ? 0 : 2));
            }
            foreach (uint time in GlobelDefine.VIDEO_LOOP_TIME)
            {
                if (mCameraSettingViewModel.GetMovieLoopTimeName((int)time) != string.Empty)
                {
                    cbLoopTime.Items.Add(mCameraSettingViewModel.GetMovieLoopTimeName((int)time));
                }
            }
            cbLoopTime.SelectedItem = mCameraSettingViewModel.GetMovieLoopTimeName(mShootingData.LoopTime);
            foreach (uint time in GlobelDefine.MOVIEWITHIMAGETIMER)
            {
                cbMovieWithImageTimer.Items.Add(mCameraSettingViewModel.GetMovieLoopTimeName((int)time));
            }
            foreach (byte lang in GlobelDefine.MENULANGUAGE)
            {
                cbLanguage.Items.Add(mCameraSettingViewModel.GetLanguageName(lang));
            }

            spShooting.DataContext = mShootingData;
            spShootingParam.DataContext = mShootingParamData;
            spBody.DataContext = mBodyData;
        }

        // Loop recording holds the loop time itself
        private void cbLoopTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbLoopTime.SelectedItem != null)
            {
                mShootingData.LoopTime = mCameraSettingViewModel.GetMovieLoopTimeValue((string)cbLoopTime.SelectedItem);
            }
        }

        /// <summary>
        /// Reads the camera's date and time as yyyyMMddTHHmmss (for DateSetting).
        /// </summary>
        public void GetDateAndTime(ref string DateTime)
        {
            mCameraSettingViewModel.ReadDateTimeData(ref DateTime);
        }

        private bool IsChanged()
        {
            return mShootingData.Diff(mShootingDataOrg) != 0
                || mShootingParamData.Diff(mShootingParamDataOrg) != 0
                || mBodyData.Diff(mBodyDataOrg) != 0;
        }

        /// <summary>
        /// Sends the changed settings; on success they become the loaded copies.
        /// </summary>
        private bool SaveSetting()
        {
            int nResult = 0;
            int ChangeParam;

            ChangeParam = mShootingData.Diff(mShootingDataOrg);
            if (ChangeParam != 0)
            {
                nResult |= mCameraSettingViewModel.SendUpdateShootingData(ChangeParam, mShootingData);
            }
            ChangeParam = mShootingParamData.Diff(mShootingParamDataOrg);
            if (ChangeParam != 0)
            {
                nResult |= mCameraSettingViewModel.SendUpdateShootingParamData(ChangeParam, mShootingParamData);
            }
            ChangeParam = mBodyData.Diff(mBodyDataOrg);
            if (ChangeParam != 0)
            {
                nResult |= mCameraSettingViewModel.SendUpdateBodyData(ChangeParam, mBodyData);
            }

            if (nResult != 0)
            {
                SetError set_error = new SetError(0);
                set_error.ShowDialog();
                return false;
            }
            mShootingDataOrg = mShootingData.Clone();
            mShootingParamDataOrg = mShootingParamData.Clone();
            mBodyDataOrg = mBodyData.Clone();
            SettingResult result_form = new SettingResult(2);
            result_form.ShowDialog();
            return true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSetting();
        }

        private void btnDateSetting_Click(object sender, RoutedEventArgs e)
        {
            DateSetting dateSetting = new DateSetting(this);
            dateSetting.Owner = this;
            dateSetting.ShowDialog();
        }

        private void btnConnectSetting_Click(object sender, RoutedEventArgs e)
        {
            ConnectSetting connectSetting = new ConnectSetting(this, mBodyData);
            connectSetting.Owner = this;
            connectSetting.ShowDialog();
        }

        private void btnCardInitialize_Click(object sender, RoutedEventArgs e)
        {
            CardInitialize cardInitialize = new CardInitialize(mMain);
            cardInitialize.Owner = this;
            cardInitialize.ShowDialog();
        }

        // Leaving with unsaved changes asks: save, continue without saving, or cancel
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (close_event.Reason == "reject" || !IsChanged())
            {
                return;
            }

            SettingMessageView message = new SettingMessageView();
            message.Owner = this;
            message.ShowDialog();
            if (message.SaveDialogResult == (int)SettingMessageView.SettingDialogResult.Save)
            {
                e.Cancel = !SaveSetting();
            }
            else if (message.SaveDialogResult == (int)SettingMessageView.SettingDialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }
    }
}
