using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// Shows the program's name and version, read from the assembly.
    /// </summary>
    public partial class AboutAppView : Window
    {
        public AboutAppView()
        {
            InitializeComponent();
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            tbVersion.Text = fileVersionInfo.ProductName + " Ver." + fileVersionInfo.FileMajorPart + "." + fileVersionInfo.FileMinorPart + "." + fileVersionInfo.FileBuildPart;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
