/*
 * Code-behind for the Block user control; its constructor only loads the markup defined in XAML
 * and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace LoadingControl.Control
{
	public partial class Block : UserControl
	{
		public Block()
		{
			this.InitializeComponent();
		}
	}
}
