/*
 * Dialog for reading and changing a date and time through a CameraSettingView and a
 * CameraSettingViewModel. On load it splits the string from the view into six text boxes by fixed
 * position and keeps the whole string. A box whose text no longer parses when it loses focus
 * reverts to its loaded segment. On confirm the boxes are parsed, range-checked, zero-padded and
 * joined in the same layout, then sent to the view model. The window closes after the success or
 * failure message.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyMissionUtility.View.Controls;
using KeyMissionUtility.ViewModel;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// DateSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DateSetting : Window
    {
        /// <summary>
        /// Read only in Window_Loaded, as the source of the current value.
        /// </summary>
        CameraSettingView mCameraSetting;
        /// <summary>
        /// Created here, not passed in, and used only to send the edited value.
        /// </summary>
        CameraSettingViewModel mCameraSettingViewModel;

        /// <summary>
        /// Loaded string, kept so each LostFocus handler can restore its own field from a fixed
        /// position in it.
        /// </summary>
        private string OrgDateTime = string.Empty;

        public DateSetting(CameraSettingView CameraSetting)
        {
            InitializeComponent();
            mCameraSetting = CameraSetting;
            mCameraSettingViewModel = new CameraSettingViewModel();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string dateTime = string.Empty;
            
            // Filled by reference; the Substring calls below need at least 15 characters, or they
            // throw ArgumentOutOfRangeException.
            mCameraSetting.GetDateAndTime(ref dateTime);
            
            // Positions match the string built in btnDateSetting_Click: 0-3 year, 4-5 month, 6-7
            // day, 8 the skipped T separator, 9-10 hour, 11-12 minute, 13-14 second.
            txbYear.Text = dateTime.Substring(0, 4);
            txbMonth.Text = dateTime.Substring(4, 2);
            txbDay.Text = dateTime.Substring(6, 2);
            txbHour.Text = dateTime.Substring(9, 2);
            txbMinute.Text = dateTime.Substring(11, 2);
            txbSecond.Text = dateTime.Substring(13, 2);

            OrgDateTime = dateTime;

            txbYear.Focus();
        }

        private void btnDateSetting_Click(object sender, RoutedEventArgs e)
        {
            Int32 iResult = 0;
            string dateTime = string.Empty;

            try
            {
                // Parsing before CheckInputValue means empty text or a value past the type's
                // range, such as 300 in a byte field, throws into the catch below and leaves the
                // window open.
                Int16 year = Convert.ToInt16(txbYear.Text);
                byte month = Convert.ToByte(txbMonth.Text);
                byte day = Convert.ToByte(txbDay.Text);
                byte hour = Convert.ToByte(txbHour.Text);
                byte minute = Convert.ToByte(txbMinute.Text);
                byte second = Convert.ToByte(txbSecond.Text);

                // CheckInputValue has already focused the failing box, so the window stays open
                // for correction.
                if (CheckInputValue() == false)
                {
                    SetError set_error = new SetError(0);
                    set_error.ShowDialog();
                    return;
                }

                // D4 and D2 pad with zeros, so month 3 becomes 03 and the result keeps the
                // 15-character layout that Window_Loaded splits.
                string sYear = string.Format("{0:D4}", year);
                string sMonth = string.Format("{0:D2}", month);
                string sDay = string.Format("{0:D2}", day);
                string sHour = string.Format("{0:D2}", hour);
                string sMinute = string.Format("{0:D2}", minute);
                string sSecond = string.Format("{0:D2}", second);

                txbYear.Text = sYear;
                txbMonth.Text = sMonth;
                txbDay.Text = sDay;
                txbHour.Text = sHour;
                txbMinute.Text = sMinute;
                txbSecond.Text = sSecond;

                dateTime = sYear + sMonth + sDay + "T" + sHour + sMinute + sSecond;

                #region Set this DATE AND TIME

                // Zero means success and any other value failure; both paths close the window
                // after their dialog.
                iResult = mCameraSettingViewModel.SendUpdateDateTimeData(dateTime);

                if (iResult != 0)
                {
                    SetError set_error = new SetError(0);
                    set_error.ShowDialog();
                    this.Close();
                }
                else
                {
                    SettingResult result_form = new SettingResult(2);
                    result_form.ShowDialog();
                    this.Close();
                }
                #endregion // Set this DATE AND TIME
            }
            catch
            {
                // Reached by any exception in the block, including parse failures; the window is
                // not closed here.
                SetError set_error = new SetError(0);
                set_error.ShowDialog();
            }
        }

        private void btnDateSetCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Also matches the empty string, and [0-9] accepts only ASCII digits, so a letter or minus
        /// sign is rejected.
        /// </summary>
        private bool IsTextAllowed(string text)
        {
            bool isRetValue;

            Regex regex = new Regex("^[0-9]*$");

            isRetValue = regex.IsMatch(text);

            return isRetValue;
        }

        #region PreviewTextInput
       
        /// <summary>
        /// Handled set to true drops the typed text before it reaches the box; the six handlers are
        /// identical.
        /// </summary>
        private void txbYear_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void txbMonth_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void txbDay_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void txbHour_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void txbMinute_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        private void txbSecond_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        #endregion

        #region LostFocus

        /// <summary>
        /// TryParse fails on empty text or overflow (above 32767 here, above 255 in the byte
        /// fields), and the field reverts to its OrgDateTime segment; an in-type but out-of-range
        /// value such as month 13 stays until CheckInputValue runs.
        /// </summary>
        private void txbYear_LostFocus(object sender, RoutedEventArgs e)
        {
            Int16 iValue = 0;

            if (Int16.TryParse(txbYear.Text, out iValue) == false)
            {
                txbYear.Text = OrgDateTime.Substring(0, 4);
            }
        }

        private void txbMonth_LostFocus(object sender, RoutedEventArgs e)
        {
            byte iValue = 0;

            if (byte.TryParse(txbMonth.Text, out iValue) == false)
            {
                txbMonth.Text = OrgDateTime.Substring(4, 2);
            }
        }

        private void txbDay_LostFocus(object sender, RoutedEventArgs e)
        {
            byte iValue = 0;

            if (byte.TryParse(txbDay.Text, out iValue) == false)
            {
                txbDay.Text = OrgDateTime.Substring(6, 2);
            }
        }

        private void txbHour_LostFocus(object sender, RoutedEventArgs e)
        {
            byte iValue = 0;

            if (byte.TryParse(txbHour.Text, out iValue) == false)
            {
                txbHour.Text = OrgDateTime.Substring(9, 2);
            }
        }

        private void txbMinute_LostFocus(object sender, RoutedEventArgs e)
        {
            byte iValue = 0;

            if (byte.TryParse(txbMinute.Text, out iValue) == false)
            {
                txbMinute.Text = OrgDateTime.Substring(11, 2);
            }
        }

        private void txbSecond_LostFocus(object sender, RoutedEventArgs e)
        {
            byte iValue = 0;

            if (byte.TryParse(txbSecond.Text, out iValue) == false)
            {
                txbSecond.Text = OrgDateTime.Substring(13, 2);
            }
        }

        #endregion

        /// <summary>
        /// Returns false at the first field out of range, checked in the order year, month, day,
        /// hour, minute, second, and focuses only that field.
        /// </summary>
        private bool CheckInputValue()
        {
            bool isStatus = false;

            Int16 year = Convert.ToInt16(txbYear.Text);
            byte month = Convert.ToByte(txbMonth.Text);
            byte day = Convert.ToByte(txbDay.Text);
            byte hour = Convert.ToByte(txbHour.Text);
            byte minute = Convert.ToByte(txbMinute.Text);
            byte second = Convert.ToByte(txbSecond.Text);

            // The day limit depends on month and year: month 2 gives 29 in a leap year and 28
            // otherwise, month 4 gives 30.
            int dayOfMonth = DateTime.DaysInMonth(year, month);

            if (year < 2000 || year > 2099)
            {
                txbYear.Focus();
            }
            else if (month < 1 || month > 12)
            {
                txbMonth.Focus();
            }
            else if (day < 1 || day > dayOfMonth)
            {
                txbDay.Focus();
            }
            else if (hour < 0 || hour > 23)
            {
                txbHour.Focus();
            }
            else if (minute < 0 || minute > 59)
            {
                txbMinute.Focus();
            }
            else if (second < 0 || second > 59)
            {
                txbSecond.Focus();
            }
            else
            {
                isStatus = true;
            }

            return isStatus;
        }
    }
}
