using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    /// Interaction logic for ucSpinnerSwirl.xaml
    /// </summary>
    public class ucSpinnerSwirl : UserControl, IComponentConnector
    {
        /// <summary>
        ///     The user control object.
        /// </summary>
        internal ucSpinnerSwirl UserControl;

        /// <summary>
        ///     A canvas object.
        /// </summary>
        internal Canvas canvas;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ucSpinnerSwirl" /> class.
        /// </summary>
        public ucSpinnerSwirl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        ///     InitializeComponent.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }

            this._contentLoaded = true;
            var resourceLocater = new Uri("/KeyMissionUtility;component/view/controls/ucspinnerswirl.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        ///     IComponentConnector.Connect.
        /// </summary>
        /// <param name="connectionId">An argument of type int.</param>
        /// <param name="target">An argument of type int.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            int index = connectionId;
            if (index == 1)
            {
                this.UserControl = (ucSpinnerSwirl)target;
                return;
            }

            if (index == 2)
            {
                this.canvas = (Canvas)target;
                return;
            }

            this._contentLoaded = true;
        }

        /// <summary>
        ///     A boolean value check loaded content.
        /// </summary>
        private bool _contentLoaded;
    }
}
