using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    ///     Interaction logic for UCMessageBox.xaml
    /// </summary>
    public class UCMessageBox : UserControl, IComponentConnector
    {
        /// <summary>
        ///     Member variables of BtnCancelClick event's EventHandler delegate.
        /// </summary>
        private EventHandler cancelClick;

        /// <summary>
        ///     Member variables of BtnSaveClick event's EventHandler delegate.
        /// </summary>
        private EventHandler saveClick;
        
        /// <summary>
        ///     Member variables of BtnContinuesWithoutClick event's EventHandler delegate.
        /// </summary>
        private EventHandler continuesWithoutClick;
        
        /// <summary>
        ///     Button object.
        /// </summary>
        internal Button btnCancel;
        
        /// <summary>
        ///     Button object.
        /// </summary>
        internal Button btnSave;

        /// <summary>
        ///     Button object.
        /// </summary>
        internal Button btnContinuesWithout;

        /// <summary>
        ///     Label object.
        /// </summary>
        internal Label lblMsg;

        /// <summary>
        ///     A boolean value check loaded content.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        ///     Event to close the window.
        /// </summary>
        public event EventHandler BtnCancelClick
        {
            add
            {
                EventHandler eventHandler = this.cancelClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Combine(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.cancelClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }

            remove
            {
                EventHandler eventHandler = this.cancelClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Remove(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.cancelClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }

        /// <summary>
        /// Event save on window.
        /// </summary>
        public event EventHandler BtnSaveClick
        {
            add
            {
                EventHandler eventHandler = this.saveClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Combine(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.saveClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }

            remove
            {
                EventHandler eventHandler = this.saveClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Remove(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.saveClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }

        /// <summary>
        ///     Event continue without saving on window.
        /// </summary>
        public event EventHandler BtnContinuesWithoutClick
        {
            add
            {
                EventHandler eventHandler = this.continuesWithoutClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Combine(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.continuesWithoutClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }

            remove
            {
                EventHandler eventHandler = this.continuesWithoutClick;

                EventHandler eventHandler2;

                do
                {
                    eventHandler2 = eventHandler;

                    var value2 =
                        (EventHandler)
                        Delegate.Remove(eventHandler2, value);

                    eventHandler =
                        System.Threading.Interlocked.CompareExchange
                            <EventHandler>(ref this.continuesWithoutClick, value2, eventHandler2);
                }
                while ((object)eventHandler != (object)eventHandler2);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UCMessageBox"/> class.
        /// </summary>
        public UCMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event Handle click cancel button.
        /// </summary>
        /// <param name="sender">Button click object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.cancelClick != null)
            {
                this.cancelClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event Handle click save button.
        /// </summary>
        /// <param name="sender">Button click object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.saveClick != null)
            {
                this.saveClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Event Handle click continue without saving button.
        /// </summary>
        /// <param name="sender">Button click object.</param>
        /// <param name="e">An argument of type RoutedEventArgs.</param>
        private void btnContinuesWithout_Click(object sender, RoutedEventArgs e)
        {
            if (this.continuesWithoutClick != null)
            {
                this.continuesWithoutClick(this, new EventArgs());
            }
        }

        /// <summary>
        /// Set Content for button.
        /// </summary>
        /// <param name="textContent">An argument of type string.</param>
        public void SetTextButton(string textContent)
        {
            btnCancel.Content = textContent;
        }
        
        /// <summary>
        ///     InitializeComponent.
        /// </summary>
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }

            this._contentLoaded = true;
            var resourceLocater = new Uri("/KeyMissionUtility;component/view/controls/ucmessagebox.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        ///     IComponentConnector.Connect.
        /// </summary>
        /// <param name="connectionId">An argument of type int.</param>
        /// <param name="target">An argument of type int.</param>
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.btnCancel = (Button)target;
                    this.btnCancel.Click += new RoutedEventHandler(this.btnCancel_Click);
                    return;
                case 2:
                    this.btnSave = (Button)target;
                    this.btnSave.Click += new RoutedEventHandler(this.btnSave_Click);
                    return;
                case 3:
                    this.btnContinuesWithout = (Button)target;
                    this.btnContinuesWithout.Click += new RoutedEventHandler(this.btnContinuesWithout_Click);
                    return;
                case 4:
                    this.lblMsg = (Label)target;
                    return;
            }

            this._contentLoaded = true;
        }
    }
}
