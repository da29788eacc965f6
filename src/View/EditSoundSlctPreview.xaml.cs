/*
 * Lists the .aac files of a folder by name without extension, lets the user play one as a preview
 * through a MediaElement, and writes the chosen name to the main window's txbSoundAddFile. The
 * preview toggle button drives playback: checking it starts the file. Unchecking it, a change of
 * selection, the end or failure of the media, and OK or Cancel all stop playback through
 * meViewStop. Playback rebuilds the path as folder plus name plus ".aac", so each list entry must
 * match a file in that folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.IO;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Util;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// EditSoundSlctPrivew.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditSoundSlctPrivew : System.Windows.Window
    {
        #region Property.
        
        private MainWindowView m_MainWindow;
        private string m_FldPath;
        #endregion
        #region Custom Function.
        /// <summary>
        /// An empty pFldPath leaves the list empty.
        /// </summary>
        public EditSoundSlctPrivew(MainWindowView pMainWindow, string pFldPath)
        {
            InitializeComponent();
            m_MainWindow = pMainWindow;
            m_FldPath = pFldPath;
        }
        #endregion
        #region Custom Event Handler
        private void Grid_Loaded_1(object sender, RoutedEventArgs e)
        {
            //Fill data
            if (m_FldPath != string.Empty)
            {
                DirectoryInfo di = new DirectoryInfo(m_FldPath);
                foreach (FileInfo fi in di.GetFiles())
                {
                    // The extension is lower-cased first, so ".AAC" also matches; files with other
                    // extensions are skipped.
                    if (fi.Extension.ToLower() == ".aac")
                    {
                        this.lstPreviewList.Items.Add(System.IO.Path.GetFileNameWithoutExtension(fi.Name));
                    }
                }
            }
        }
        #region Custom Function.
        private void lstPreviewList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A preview that is playing stops when the selection moves, and the toggle is reset so
            // the next check plays the newly selected file.
            meViewStop();
            this.btPreview.IsChecked = false;
            this.btPreview.IsEnabled = true;
            this.btnOK.IsEnabled = true;
        }
        #endregion
        #endregion
        #region Custom Event Handler.
        private void btPreview_Checked(object sender, RoutedEventArgs e)
        {
            string strPath = this.lstPreviewList.SelectedItem.ToString();
            // For example, folder C:\s and entry "bell" give C:\s\bell.aac.
            strPath = m_FldPath + "\\" + strPath + ".aac";
            this.meView.Source = null;
            this.meView.Source = new Uri(strPath);
            this.meView.Play();
            lblPlayStatus.Content = KeyMissionUtility.Properties.Resources.I_5077.ToString() + " \n " + this.lstPreviewList.SelectedItem.ToString();
            imgHorn.Visibility = Visibility.Visible;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            meViewStop();
            DialogResult = false;
            this.Close();
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            meViewStop();
            m_MainWindow.txbSoundAddFile.Text = lstPreviewList.SelectedItem.ToString();
            DialogResult = true;
            this.Close();
        }
        private void meView_MediaEnded(object sender, RoutedEventArgs e)
        {
            // After playback ends, the toggle is unchecked and left enabled so the same file can
            // be played again.
            imgHorn.Visibility = Visibility.Hidden;
            meViewStop();
            this.btPreview.IsChecked = false;
            this.btPreview.IsEnabled = true;
        }
        private void meView_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            imgHorn.Visibility = Visibility.Hidden;
            meViewStop();
            this.btPreview.IsChecked = false;
            this.btPreview.IsEnabled = true;
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        #endregion

        private void btPreview_Unchecked(object sender, RoutedEventArgs e)
        {
            imgHorn.Visibility = Visibility.Hidden;
            meViewStop();
        }
        /// <summary>
        /// Stops playback and clears the status label; any exception from Stop is swallowed, and
        /// the label then keeps its text.
        /// </summary>
        private void meViewStop()
        {
            try
            {
                this.meView.Stop();
                lblPlayStatus.Content = string.Empty;
            }
            catch (Exception)
            {
                return;
            }

            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.lstPreviewList.Focus();
            // Selecting the first entry on load runs the selection handler, which enables the
            // preview and OK buttons.
            this.lstPreviewList.SelectedIndex = 0;
        }

        
    }
}
