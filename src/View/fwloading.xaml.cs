/*
 * Code-behind for a loading window whose constructor only builds its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// FWLoading.xaml 的交互逻辑
    /// </summary>
    public partial class FWLoading : Window
    {
        public FWLoading()
        {
            this.InitializeComponent();
        }
    }    
}
