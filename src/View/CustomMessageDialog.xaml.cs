namespace KeyMissionUtility.View
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Interaction logic for CustomMessageDialog.xaml.
    /// </summary>
    public partial class CustomMessageDialog : Window, IComponentConnector
    {
        /// <summary>
        /// A constant value of - 16.
        /// </summary>
        private const int GWL_STYLE = -16;

        /// <summary>
        /// A constant value of 524288.
        /// </summary>
        private const int WS_SYSMENU = 0x00080000;

        /// <summary>
        /// MessageBox's result to custommessageBox from dll user32.
        /// </summary>
        public System.Windows.Forms.DialogResult CustomMessageDialogResult;

        /// <summary>
        /// Icon data.
        /// </summary>
        private System.Drawing.Icon systemIconData;
        
        /// <summary>
        /// GetWindowLong object.
        /// </summary>
        /// <param name="hWnd">An IntPtr value.</param>
        /// <param name="nIndex">An int value.</param>
        /// <returns>A windows process.</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        /// <summary>
        /// SetWindowLong function to process windows.
        /// </summary>
        /// <param name="hWnd">An IntPtr value.</param>
        /// <param name="nIndex">An int value.</param>
        /// <param name="dwNewLong">An int value.</param>
        /// <returns>A Return value windows process.</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        
        /// <summary>
        /// Gets or sets a value IsVisibileCtrlBtn show messagebox.
        /// </summary>
        public bool isVisibleCtrlBtn
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }

        /// <summary>
        /// Event Initiates and Source to get handle.
        /// </summary>
        /// <param name="e">An argument of type EventArgs.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (!isVisible)
            {
                IntPtr hwnd = new WindowInteropHelper(this).Handle;
                int value = GetWindowLong(hwnd, GWL_STYLE);
                value = value & ~WS_SYSMENU;
                SetWindowLong(hwnd, GWL_STYLE, value);
            }
        }

        /// <summary>
        /// Gets or sets system icon data's value.
        /// </summary>
        public System.Drawing.Icon systemIcon
        {
            get
            {
                return this.systemIconData;
            }

            set
            {
                this.systemIconData = value;
                this.setSystemIconSource();
            }
        }

        /// <summary>
        /// A boolean value show messageBox.
        /// </summary>
        private bool isVisible = true;
        
        /// <summary>
        /// setSystemIconSource to read image from StreamResource.
        /// </summary>
        private void setSystemIconSource()
        {
            if (systemIconData != null)
            {
                CustomMsgImg.Visibility = Visibility.Visible;
                CustomMsgImg.Stretch = Stretch.None;
                CustomMsgImg.Width = this.systemIconData.Width;
                CustomMsgImg.Height = this.systemIconData.Height;
                CustomMsgImg.Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                        systemIconData.Handle,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                CustomMsgTextBlock.Margin = new Thickness(
                        CustomMsgImg.Margin.Left + this.systemIconData.Width + 8, 
                        CustomMsgImg.Margin.Top, 
                        35, 
                        40);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMessageDialog"/> class.
        /// </summary>
        public CustomMessageDialog()
        {
            this.InitializeComponent();
            SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
        }

        /// <summary>
        /// Click action on messagebox button.
        /// </summary>
        /// <param name="sender">An object clicked.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button No.
        /// </summary>
        /// <param name="sender">An object clicked.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnNo_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button Cancel.
        /// </summary>
        /// <param name="sender">An object clicked.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button Retry.
        /// </summary>
        /// <param name="sender">A clicked object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnRetry_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.Retry;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button Yes.
        /// </summary>
        /// <param name="sender">A clicked object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnYes_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button Abort.
        /// </summary>
        /// <param name="sender">A clicked object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnAbort_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.Abort;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button Ignore.
        /// </summary>
        /// <param name="sender">A clicked object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnIgnore_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.Close();
        }

        /// <summary>
        /// Click action on messagebox button None.
        /// </summary>
        /// <param name="sender">A clicked object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        public void btnNone_Click(object sender, RoutedEventArgs e)
        {
            this.CustomMessageDialogResult = System.Windows.Forms.DialogResult.None;
            this.Close();
        }
    }
}
