/*
 * Dialog that edits the camera's Wi-Fi settings held in a BodyModel. Window_Loaded copies the
 * model into the controls, and btnConnectSet_Click validates the fields, writes them back into the
 * same model object and sends it through a new CameraSettingViewModel. The subnet mask and DHCP
 * server rows are shown and validated only when MainWindowView.m_deviceName equals
 * GlobelDefine.DeviceName; for other devices their validators return true. The password box is
 * enabled only for a non-zero authentication index, and its validation and write-back are skipped
 * while it is disabled.
 */
using System;
using System.Text.RegularExpressions;
using KeyMissionUtility.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Net;
using System.Net.Sockets;
using KeyMissionUtility.Model;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// ConnectSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class ConnectSetting : Window
    {
        CameraSettingView mCameraSetting = null;
        CameraSettingViewModel mCameraSettingViewModel;
        BodyModel WiFiSettingData;        

        public ConnectSetting(CameraSettingView CameraSetting,BodyModel WiFiData)
        {
            InitializeComponent();
            mCameraSetting = CameraSetting;
            mCameraSettingViewModel = new CameraSettingViewModel();
            WiFiSettingData = WiFiData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txbSSID.Text = WiFiSettingData.SSID;
            cbAuthen.SelectedIndex = (int)WiFiSettingData.SecrtMthd;
            // Maps channel N to index Count − N. With 13 items, channel 1 selects index 12 and
            // channel 13 selects index 0. The save handler reads the channel back from
            // GlobelDefine.WLAN_CHANNEL at the selected index.
            cbChannel.SelectedIndex = cbChannel.Items.Count - (int)WiFiSettingData.Channel;

            if (MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
            {
                // The window grows by 60 only if it is still under 298, and the else branch
                // shrinks it only at exactly 298, so repeated loads don't stack the change.
                if (this.Height < 298)
                {
                    this.Height += 60;
                }

                // Setting rows 3 and 4 to 30 here, or to 0 in the else branch, opens or collapses
                // those grid rows together with the visibility of the subnet mask and DHCP
                // controls.
                grid.RowDefinitions[3].Height = new GridLength(30);
                grid.RowDefinitions[4].Height = new GridLength(30);

                subnetMask.Visibility = Visibility.Visible;
                txbSubMask.Visibility = Visibility.Visible;
                DHCP.Visibility = Visibility.Visible;
                txbDHCP.Visibility = Visibility.Visible;
                txbSubMask.Text = WiFiSettingData.SubnetMask;
                txbDHCP.Text = WiFiSettingData.DhcpServer;
            }
            else
            {
                if (this.Height == 298)
                {
                    this.Height -= 60;
                }

                grid.RowDefinitions[3].Height = new GridLength(0);
                grid.RowDefinitions[4].Height = new GridLength(0);

                subnetMask.Visibility = Visibility.Hidden;
                txbSubMask.Visibility = Visibility.Hidden;
                DHCP.Visibility = Visibility.Hidden;
                txbDHCP.Visibility = Visibility.Hidden;
            }

            // Authentication index 0 disables the password box, and the stored password is shown
            // only when the box is enabled.
            if (cbAuthen.SelectedIndex == 0)
            {
                pbPSWtext.IsEnabled = false;
            }
            else
            {
                pbPSWtext.IsEnabled = true;
            }

            if (pbPSWtext.IsEnabled == true)
            {
                pbPSWtext.Password = WiFiSettingData.Password;
            }
            else
            {
                pbPSWtext.Password = string.Empty;
            }

            txbSSID.Focus();
        }

        private void btnConnectSet_Click(object sender, RoutedEventArgs e)
        {
            int result;
            bool bSenddata = false;

            // All four checks must pass. The subnet, DHCP and password checks return true for
            // fields that are hidden or disabled, so those fields don't block saving.
            if (isValidInput_ssid(txbSSID.Text) && isValidInput_ip_submask(txbSubMask.Text) && isValidInput_ip_dhcp(txbDHCP.Text) && isValidInput_password(pbPSWtext.Password))
            {
                bSenddata = true;
            }

            if (bSenddata == false)
            {
                // Invalid input shows the error dialog and returns, which leaves this window open
                // with the user's entries intact.
                SetError ErrorMessage = new SetError(0); 
                ErrorMessage.ShowDialog();
                return;
            }

            // The fields are written into the caller's model before sending, so that object
            // carries the new values even when the send fails.
            WiFiSettingData.SSID = txbSSID.Text;
            WiFiSettingData.SecrtMthd =((uint)cbAuthen.SelectedIndex);
            WiFiSettingData.Channel = GlobelDefine.WLAN_CHANNEL[cbChannel.SelectedIndex];
            WiFiSettingData.SubnetMask = txbSubMask.Text;
            WiFiSettingData.DhcpServer = txbDHCP.Text;

            // With an open network the previous password stays in the model and is not cleared.
            if(pbPSWtext.IsEnabled == true)
            {
                WiFiSettingData.Password = pbPSWtext.Password;
            }

            // A zero result means success and shows SettingResult(2); any other result shows
            // SettingResult(1). The window closes in both cases.
            result = mCameraSettingViewModel.SendUpdateWiFiData(WiFiSettingData);
            if (result != 0)
            {
                SettingResult ResultMessage = new SettingResult(1);
                ResultMessage.ShowDialog();
            }
            else
            {
                SettingResult ResultMessage = new SettingResult(2);
                ResultMessage.ShowDialog();
                Close();
            }
            Close();
        }

        private void btnConnectSetCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private bool isValidInput_ssid(string input)
        {
            bool ret = false;

            // Accepts 1 to 32 printable ASCII characters (0x20 to 0x7E), spaces included, so a
            // 33-character name fails.
            string ssid = @"^[\x20-\x7e]{1,32}$";
            Regex regex = new Regex(ssid);
            ret = regex.IsMatch(input) && !input.Equals(String.Empty);

            return ret;
        }

        private bool isValidInput_ip_submask(string input)
        {
            if(!MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
            {
                return true;
            }

            if (input.Equals(String.Empty))
            {
                return false;
            }

            if(!this.IsValidInputAddress(input))
            {
                return false;
            }

            string[] parts = input.Split('.');
            // IPAddress.TryParse also accepts shorter forms such as "255.255", so the part count
            // is checked before the parts are indexed.
            if (parts.Length < 4)
            {
                return false;
            }
            // These are text comparisons, so each octet must be written exactly as "255" or "0".
            if(!parts[0].Equals("255") || !parts[1].Equals("255")|| !parts[3].Equals("0"))
            {
                return false;
            }
            if (!parts[2].Equals("255") && !parts[2].Equals("0"))
            {
                return false;
            }

            return true;
        }

        private bool isValidInput_ip_dhcp(string input)
        {
            if (!MainWindowView.m_deviceName.Equals(GlobelDefine.DeviceName))
            {
                return true;
            }

            if (input.Equals(String.Empty))
            {
                return false;
            }

            if (!this.IsValidInputAddress(input))
            {
                return false;
            }

            string[] parts = input.Split('.');
            if (parts.Length < 4)
            {
                return false;
            }
            if (!parts[0].Equals("192") || !parts[1].Equals("168"))
            {
                return false;
            }
            if (int.Parse(parts[2]) < 0 || int.Parse(parts[2]) > 255 || int.Parse(parts[3]) < 1 || int.Parse(parts[3]) > 254)
            {
                return false;
            }

            return true;
        }

        private bool isValidInput_password(string input)
        {
            bool ret = false;

            // A disabled box means authentication index 0, where no password is needed.
            if (pbPSWtext.IsEnabled == false)
            {
                return true;
            }
            // Requires 8 to 36 printable ASCII characters, so a 7-character password fails.
            string pwd = @"^[\x20-\x7e]{8,36}$";
            Regex regex = new Regex(pwd);
            ret = regex.IsMatch(input) && !input.Equals(String.Empty);

            return ret;
        }

        /// <summary>
        /// Choosing index 0 clears and disables the box. Choosing any other method re-enables it
        /// and restores the password stored in the model, which discards anything the user typed.
        /// </summary>
        private void cbAuthen_DataChanged(object sender, EventArgs e)
        {
            if (cbAuthen.SelectedIndex == 0)
            {
                pbPSWtext.IsEnabled = false;
                pbPSWtext.Password = string.Empty;
            }
            else
            {
                pbPSWtext.IsEnabled = true;
                pbPSWtext.Password = WiFiSettingData.Password;
            }
        }

        /// <summary>
        /// Returns true when the text parses as an IPv4 or IPv6 address; the callers then require
        /// four dotted parts.
        /// </summary>
        private bool IsValidInputAddress(string targetText)
        {
            IPAddress iPAddress;

            if (!IPAddress.TryParse(targetText, out iPAddress))
            {
                return false;
            }
            return true;
        }

        private void pbPSWtext_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selects the whole password when the box gains focus, so typing replaces it.
            PasswordBox pbPSWtext = (PasswordBox)sender;
            pbPSWtext.SelectAll();
        }
    }
}
