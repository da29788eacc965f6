using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using KeyMissionUtility.View.Behave;

namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    ///     Interaction logic for Spinner.xaml
    /// </summary>
    public class Spinner : UserControl, IComponentConnector
    {
        /// <summary>
        ///     A frame-based animation object.
        /// </summary>
        internal FrameBasedAnimation frameAnim;

        /// <summary>
        ///     A canvas object.
        /// </summary>
        internal Canvas canvas;

        /// <summary>
        ///     Nth line object.
        /// </summary>
        internal System.Windows.Shapes.Line n;

        /// <summary>
        ///     NE line object.
        /// </summary>
        internal System.Windows.Shapes.Line ne;

        /// <summary>
        ///     E line object.
        /// </summary>
        internal System.Windows.Shapes.Line e;

        /// <summary>
        ///     SE line object.
        /// </summary>
        internal System.Windows.Shapes.Line se;

        /// <summary>
        ///     S line object.
        /// </summary>
        internal System.Windows.Shapes.Line s;

        /// <summary>
        ///     SW line object.
        /// </summary>
        internal System.Windows.Shapes.Line sw;

        /// <summary>
        ///     W line.
        /// </summary>
        internal System.Windows.Shapes.Line w;

        /// <summary>
        ///     NW line.
        /// </summary>
        internal System.Windows.Shapes.Line nw;

        /// <summary>
        ///     A boolean value check loaded content.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        ///     Initializes a new instance of the <see cref="Spinner" /> class.
        /// </summary>
        public Spinner()
        {
            InitializeComponent();
            
            // The first frame starts at the beginning of the animation.
            var keyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(TimeSpan.FromSeconds(0));

            // Count the number of children in canvas.
            var numChildren = canvas.Children.Count;

            // One second per child makes up the whole animation.
            frameAnim.Duration = new Duration(TimeSpan.FromSeconds(numChildren));

            // Create a frame and add to the frame-based animation.
            for (var i = 0; i < numChildren; i++)
            {
                // Adds a new frame.
                var frame = new KeyMissionUtility.View.Behave.Frame();
                this.frameAnim.Frames.Add(frame);
                frame.KeyTime = keyTime;

                // Wait one second, to proceed to the next frame.
                keyTime = System.Windows.Media.Animation.KeyTime.FromTimeSpan(keyTime.TimeSpan + TimeSpan.FromSeconds(1));

                // Add a setter to a child pulled out by a modulus x, y.
                frame.Add(new Setter(System.Windows.Shapes.Line.Y2Property, "-14", ((System.Windows.Shapes.Line)this.canvas.Children[(i + numChildren - 1) % numChildren]).Name));
                frame.Add(new Setter(System.Windows.Shapes.Line.Y2Property, "-16", ((System.Windows.Shapes.Line)this.canvas.Children[i % numChildren]).Name));
                frame.Add(new Setter(System.Windows.Shapes.Line.Y2Property, "-14", ((System.Windows.Shapes.Line)this.canvas.Children[(i + 1) % numChildren]).Name));

                // Add setters that change the opacity of the lines.
                frame.Add(new Setter(OpacityProperty, "0.2", ((System.Windows.Shapes.Line)this.canvas.Children[(i + numChildren - 4) % numChildren]).Name));
                frame.Add(new Setter(OpacityProperty, "1", ((System.Windows.Shapes.Line)this.canvas.Children[i % numChildren]).Name));
                frame.Add(new Setter(OpacityProperty, "0.2", ((System.Windows.Shapes.Line)this.canvas.Children[(i + 1) % numChildren]).Name));
            }

            frameAnim.Render();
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
            var resourceLocater = new Uri("/KeyMissionUtility;component/view/controls/spinner.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        /// <summary>
        ///     _CreateDelegate.
        /// </summary>
        /// <param name="delegateType">An argument of type Type.</param>
        /// <param name="handler">An argument of type string.</param>
        /// <returns>Create a delegate.</returns>
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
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
            switch (index)
            {
                case 1:
                    this.frameAnim = (FrameBasedAnimation)target;
                    return;
                case 2:
                    this.canvas = (Canvas)target;
                    return;
                case 3:
                    this.n = (System.Windows.Shapes.Line)target;
                    return;
                case 4:
                    this.ne = (System.Windows.Shapes.Line)target;
                    return;
                case 5:
                    this.e = (System.Windows.Shapes.Line)target;
                    return;
                case 6:
                    this.se = (System.Windows.Shapes.Line)target;
                    return;
                case 7:
                    this.s = (System.Windows.Shapes.Line)target;
                    return;
                case 8:
                    this.sw = (System.Windows.Shapes.Line)target;
                    return;
                case 9:
                    this.w = (System.Windows.Shapes.Line)target;
                    return;
                case 10:
                    this.nw = (System.Windows.Shapes.Line)target;
                    return;
            }

            this._contentLoaded = true;
        }
    }
}
