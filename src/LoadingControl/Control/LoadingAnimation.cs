/*
 * Code-behind for the loading animation control; its constructor only loads the XAML.
 */
namespace LoadingControl.Control
{
	public partial class LoadingAnimation
	{
        public LoadingAnimation()
		{
			this.InitializeComponent();
		}
	}
}
