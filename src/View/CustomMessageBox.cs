namespace KeyMissionUtility.View
{
    using KeyMissionUtility.Properties;
    using KeyMissionUtility.Util;

    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// Class show CustomMessageBox message if an error exception happen.
    /// </summary>
    internal class CustomMessageBox
    {
        /// <summary>
        /// An Int32 value is WH_CBT.
        /// </summary>
        private const int WH_CBT = 5;

        /// <summary>
        /// An Int32 value is HCBT_ACTIVATE.
        /// </summary>
        private const int HCBT_ACTIVATE = 5;

        /// <summary>
        /// An Int32 value is ID_BUT_OK.
        /// </summary>
        private const int ID_BUT_OK = 1;

        /// <summary>
        /// An Int32 value is ID_BUT_CANCEL.
        /// </summary>
        private const int ID_BUT_CANCEL = 2;

        /// <summary>
        /// An Int32 value is ID_BUT_ABORT.
        /// </summary>
        private const int ID_BUT_ABORT = 3;

        /// <summary>
        /// An Int32 value is ID_BUT_RETRY.
        /// </summary>
        private const int ID_BUT_RETRY = 4;

        /// <summary>
        /// An Int32 value is ID_BUT_IGNORE.
        /// </summary>
        private const int ID_BUT_IGNORE = 5;

        /// <summary>
        /// An Int32 value is ID_BUT_YES.
        /// </summary>
        private const int ID_BUT_YES = 6;

        /// <summary>
        /// An Int32 value is ID_BUT_NO.
        /// </summary>
        private const int ID_BUT_NO = 7;

        /// <summary>
        /// HOOKPROC structure object.
        /// </summary>
        private static HOOKPROC hp;
        
        /// <summary>
        /// Delegate of HOOKPROC structure.
        /// </summary>
        /// <param name="nCode">Get code of structure.</param>
        /// <param name="wParam">Get store window process.</param>
        /// <param name="lParam">Get store window currently.</param>
        /// <returns>Return of value.</returns>
        private delegate IntPtr HOOKPROC(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Gets or sets CustomButtonText property.
        /// </summary>
        public CustomButtonText ButtonText { get; set; }

        /// <summary>
        /// SetWindowsHookEx function.
        /// </summary>
        /// <param name="idHook">An int value get.</param>
        /// <param name="lpfn">An argument of type HOOKPROC.</param>
        /// <param name="hInstance">An IntPtr value to get process dll.</param>
        /// <param name="threadId">An IntPtr value get thread id.</param>
        /// <returns>Return a value for threadid = 0.</returns>
        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HOOKPROC lpfn, IntPtr hInstance, IntPtr threadId);

        /// <summary>
        /// UnhookWindowsHookEx method.
        /// </summary>
        /// <param name="hHook">An IntPtr value to call CallNextHookEx method.</param>
        /// <returns>Return a boolean value.</returns>
        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hHook);

        /// <summary>
        /// CallNextHookEx method of windows.
        /// </summary>
        /// <param name="hHook">An IntPtr value to get IntPtr after UnhookWindowEx called.</param>
        /// <param name="nCode">An int value to store Key messages.</param>
        /// <param name="wParam">An IntPtr value used to store IntPtr from UnhookWindowsHookEx.</param>
        /// <param name="lParam">Ab IntPtr value to store.</param>
        /// <returns>Return of value.</returns>
        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hHook, int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// GetCurrentThreadId method of windows.
        /// <remarks>
        /// Returns of value to use SetWindowHookEx.
        /// </remarks>
        /// </summary>
        /// <returns>Return of value SetWindowHookEx for threadid = 0.</returns>
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentThreadId();

        /// <summary>
        /// SetDlgItemText method of windows.
        /// <remarks>
        /// Change caption's of windows to MessageBoxw.
        /// </remarks>
        /// </summary>
        /// <param name="hWnd">An IntPtr value used to get IntPtr from wParam.</param>
        /// <param name="nIDDlgItem">An int value store language's caption.</param>
        /// <param name="lpString">A String value show a caption's of window.</param>
        /// <returns>Return boolean value.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetDlgItemText(IntPtr hWnd, int nIDDlgItem, string lpString);

        /// <summary>
        /// An IntPtr value to store IntPtr.
        /// </summary>
        private IntPtr hHook = IntPtr.Zero;

        /// <summary>
        /// A String value used to get content from resource.resx foder.
        /// </summary>
        private string text = string.Empty;

        /// <summary>
        /// A String value used to get caption from resource.resx folder.
        /// </summary>
        private string caption = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomMessageBox"/> class.
        /// </summary>
        public CustomMessageBox()
        {
            // HookProc reads ButtonText members without a null check, so ButtonText must not be
            // null while a box is shown.
            this.ButtonText = new CustomButtonText();
        }

        /// <summary>
        /// ShowErrorDialog method used to show group of error message.
        /// </summary>
        /// <param name="type">An int value check type to get caption and message error.</param>
        /// <returns>Return of Dialog Result.</returns>
        public DialogResult ShowErrorDialog(int type)
        {
            DialogResult result;
            try
            {
                this.BeginHook();
                // A fresh, all-null CustomButtonText keeps every button on its system caption and
                // discards any text set earlier through ButtonText.
                this.ButtonText = new CustomButtonText();

                // Types 2 and 5 show the same message, and every type uses the same caption. Any
                // other type leaves text and caption as the previous call on this instance set
                // them, or empty on a new instance.
                switch (type)
                {
                case 0:
                    this.text = Resources.M_848.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 1:
                    this.text = Resources.M_836.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 2:
                    this.text = Resources.M_902.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 3:
                    this.text = Resources.I_5014.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 4:
                    this.text = Resources.T_0108.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 5:
                    this.text = Resources.M_902.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                case 6:
                    this.text = Resources.M_959.ToString();
                    this.caption = Resources.I_5195.ToString();
                    break;
                default:
                    break;
                }
                
                result = this.ShowMessageBox(this.text, this.caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The finally block removes the hook even when no window was activated or
                // MessageBox.Show threw, so the hook never outlives the call.
                this.EndHook();
            }

            return result;
        }

        /// <summary>
        /// ShowResultDialog used to show result message.
        /// </summary>
        /// <param name="type">An int value check type to get message deepen on type.</param>
        /// <returns>Return of Dialog Result.</returns>
        public DialogResult ShowResultDialog(int type)
        {
            DialogResult result;
            try
            {
                this.BeginHook();
                this.ButtonText = new CustomButtonText();
                // Types 0 and 2 share one message, while type 1 and any unknown type fall to the
                // other. The caption is always empty.
                switch (type)
                {
                case 0:
                case 2:
                    this.text = Resources.M_901.ToString();
                    this.caption = string.Empty;
                    break;
                case 1:
                default:
                    this.text = Resources.I_5078.ToString();
                    this.caption = string.Empty;
                    break;
                }

                result = this.ShowMessageBox(this.text, this.caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.EndHook();
            }

            return result;
        }

        /// <summary>
        /// Show method use to show messagebox .
        /// </summary>
        /// <param name="text">An string value is text content of messageBox.</param>
        /// <param name="caption">A string value to get messagebox's caption.</param>
        /// <param name="buttons">An MessageBoxButtons value store button of messagebox.</param>
        /// <param name="icons">An MessageBoxIcon values.</param>
        /// <returns>Return of dialog result.</returns>
        public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icons)
        {
            try
            {
                this.BeginHook();

                string appName = AppDomain.CurrentDomain.FriendlyName;
                // LastIndexOf returns -1 for a name without a dot, which makes Substring throw.
                // The finally block still removes the hook.
                Process.GetProcessesByName(appName.Substring(0, appName.LastIndexOf('.')));
                
                // Show, unlike the two dialog methods, keeps whatever ButtonText the caller set,
                // so custom button captions apply only through this method.
                return this.ShowMessageBox(text, caption, buttons, icons);
            }
            finally
            {
                this.EndHook();
            }
        }

        /// <summary>
        /// ShowMessageBox use to show MessageBox.
        /// </summary>
        /// <param name="text">A string value deepen on read caption and message from resource folder on different.</param>
        /// <param name="caption">A string value deepen on read caption and message from resource folder on different.</param>
        /// <param name="buttons">An MessageBoxButtons value store button of messageBox.</param>
        /// <param name="icons">An MessageBowIcon value store icons of MessageBox.</param>
        /// <returns>Value of Dialog Result.</returns>
        private DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icons)
        {
            // The top-level window handle becomes the owner, so the box is modal to that window.
            // WindowWrapper only adapts a raw handle to the IWin32Window that Windows Forms
            // expects.
            var wind = new WindowWrapper(WindowExtension.GetTopLevelWindowHandle());
            return System.Windows.Forms.MessageBox.Show(wind, text, caption, buttons, icons);
        }

        /// <summary>
        /// BeginHook use to ensure SetWindowsHookEx called and pop-up MessageBox.
        /// </summary>
        private void BeginHook()
        {
            // Any hook this instance still holds is removed first, so each instance installs at
            // most one hook at a time.
            this.EndHook();
            // The delegate is kept in a static field so the garbage collector cannot reclaim it
            // while the native hook still holds a pointer to it. A delegate held only by a local
            // could be collected before the box appears.
            hp = this.HookProc;
            // A CBT hook on the current thread only sees windows created on this thread, which
            // includes the message box shown right after.
            this.hHook = SetWindowsHookEx(WH_CBT, hp, IntPtr.Zero, GetCurrentThreadId());
        }

        /// <summary>
        /// HookProc structure to ensure MessageBox's caption and message deepen on ErrorType show on messageBox.
        /// </summary>
        /// <param name="nCode">An int value to get DialogBox's caption and messages.</param>
        /// <param name="wParam">An IntPtr value store messageBox process.</param>
        /// <param name="lParam">An IntPtr value to identifies and caption</param>
        /// <returns>Return of value.</returns>
        private IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // HCBT_ACTIVATE arrives when a window is about to be activated, and wParam is that
            // window's handle, here the message box dialog.
            if (nCode == HCBT_ACTIVATE)
            {
                // The button IDs match the standard message box control IDs. A null text leaves
                // that button with its system caption.
                if (this.ButtonText.Abort != null)
                {
                    SetDlgItemText(wParam, ID_BUT_ABORT, this.ButtonText.Abort);
                }

                if (this.ButtonText.Cancel != null)
                {
                    SetDlgItemText(wParam, ID_BUT_CANCEL, this.ButtonText.Cancel);
                }

                if (this.ButtonText.Ignore != null)
                {
                    SetDlgItemText(wParam, ID_BUT_IGNORE, this.ButtonText.Ignore);
                }

                if (this.ButtonText.No != null)
                {
                    SetDlgItemText(wParam, ID_BUT_NO, this.ButtonText.No);
                }

                if (this.ButtonText.OK != null)
                {
                    SetDlgItemText(wParam, ID_BUT_OK, this.ButtonText.OK);
                }

                if (this.ButtonText.Retry != null)
                {
                    SetDlgItemText(wParam, ID_BUT_RETRY, this.ButtonText.Retry);
                }

                if (this.ButtonText.Yes != null)
                {
                    SetDlgItemText(wParam, ID_BUT_YES, this.ButtonText.Yes);
                }

                // The hook is removed on the first activation, so only the first window activated
                // on this thread gets renamed buttons. Later windows keep their own captions.
                this.EndHook();
            }

            // Passes the event on to the rest of the hook chain. After the first activation hHook
            // is already zero here.
            return CallNextHookEx(this.hHook, nCode, wParam, lParam);
        }

        /// <summary>
        /// End hook method if hHook not equals zero.
        /// </summary>
        private void EndHook()
        {
            // Clearing the handle makes repeated calls do nothing, so BeginHook, HookProc and the
            // finally blocks never unhook the same handle twice.
            if (this.hHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(this.hHook);
                this.hHook = IntPtr.Zero;
            }
        }

        /// <summary>
        /// A wrapper window class of custommessagebox.
        /// </summary>
        public class WindowWrapper : IWin32Window
        {
            /// <summary>
            /// An IntPtr value identifies windows.
            /// </summary>
            private IntPtr _hwnd;

            /// <summary>
            /// Initializes a new instance of the <see cref="WindowWrapper"/> class.
            /// </summary>
            /// <param name="handle">An argument of type IntPtr.</param>
            public WindowWrapper(IntPtr handle)
            {
                this._hwnd = handle;
            }

            /// <summary>
            /// Gets Hande's value.
            /// </summary>
            public IntPtr Handle
            {
                get
                {
                    return this._hwnd;
                }
            }
        }

        /// <summary>
        /// Class stores customButtonText.
        /// </summary>
        public class CustomButtonText
        {
            /// <summary>
            /// Gets or sets OK's value.
            /// <remarks>
            /// <para>Text for custommessageBox's OK button.</para>
            /// </remarks>
            /// </summary>
            public string OK { get; set; }

            /// <summary>
            /// Gets or sets Cancel's value.
            /// <remarks>
            /// <para>Text for custommessagebox's Cancel button.</para>
            /// </remarks>
            /// </summary>
            public string Cancel { get; set; }

            /// <summary>
            /// Gets or sets Abort's value.
            /// <remarks>
            /// <para>Text for custommessagebox's Abort button.</para>
            /// </remarks>
            /// </summary>
            public string Abort { get; set; }

            /// <summary>
            /// Gets or sets Retry's vaue.
            /// <remarks>
            /// <para>Text for custommessagebox's Retry button.</para>
            /// </remarks>
            /// </summary>
            public string Retry { get; set; }

            /// <summary>
            /// Gets or sets Ignore's value.
            /// <remarks>
            /// <para>Text for custommessagebox's Ignore button.</para>
            /// </remarks>
            /// </summary>
            public string Ignore { get; set; }

            /// <summary>
            /// Gets or sets Yes's value.
            /// <remarks>
            /// <para>Text for custommessagebox's Yes button.</para>
            /// </remarks>
            /// </summary>
            public string Yes { get; set; }

            /// <summary>
            /// Gets or sets No's value.
            /// <remarks>
            /// <para>Text for custommessagebox's No button.</para>
            /// </remarks>
            /// </summary>
            public string No { get; set; }
        }
    }
}
