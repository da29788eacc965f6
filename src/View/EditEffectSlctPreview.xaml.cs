/*
 * Lets the user choose one of three effects for the main window and previews each one through
 * native PlateCarreeForPC.dll calls. It shares state with MainWindowView: selectedEffect_tmp holds
 * the committed index, selectedEffect_txt holds its label, and Effecttype holds the current type.
 * Selecting an item sets the native effect type to the candidate, renders a preview bitmap, and
 * then restores the committed type. OK commits the last selection, and Cancel puts back the
 * committed label and type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Resources;
using System.IO;
using System.Runtime.InteropServices;
using KeyMissionUtility.Util;
using KeyMissionUtility.Properties;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// EditEffectSlctPrivew.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EditEffectSlctPrivew : System.Windows.Window
    {
        #region Property.
        public enum SoundPlayType {SoundPlay_Shot = 0, SoundPlay_Loop = 1 };

        private MainWindowView MainWindow;
        private int m_iSelectedEffect;
        #endregion
        public EditEffectSlctPrivew(MainWindowView pMainWindow)
        {
            InitializeComponent();
            MainWindow = pMainWindow;
            #region  effect value
            lstPreviewList.Items.Add(KeyMissionUtility.Properties.Resources.I_4970);
            lstPreviewList.Items.Add(KeyMissionUtility.Properties.Resources.I_5190);
            lstPreviewList.Items.Add(KeyMissionUtility.Properties.Resources.M_927);
            // An empty label on the main window means no effect has been committed yet, so the
            // shared state is reset to EFFECT_NORMAL and the first entry.
            if (MainWindow.txbEffectAddKind.Text == string.Empty)
            {
                MainWindow.selectedEffect_tmp = (int)EffectType.EFFECT_NORMAL;
                m_iSelectedEffect = MainWindow.selectedEffect_tmp;
                MainWindow.selectedEffect_txt = string.Empty;
                lstPreviewList.SelectedIndex = 0;
            }
            else
            {
                // A list position equals its effect index, so selectedEffect_tmp serves both as
                // the list index and as the native effect type.
                lstPreviewList.SelectedIndex = MainWindow.selectedEffect_tmp;
                m_iSelectedEffect = MainWindow.selectedEffect_tmp;
            }
            #endregion
        }
        #region Effect DLL Function
        
        [DllImport("PlateCarreeForPC.dll")]
        public static extern void setEffectType(int etnum);
        [DllImport("PlateCarreeForPC.dll")]
        public static extern int AddEffectImage();
        #endregion
        #region Custom Event Handler.
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (lstPreviewList.SelectedItems.Count > 0)
            {
                MainWindow.txbEffectAddKind.Text = lstPreviewList.SelectedItem.ToString();
                MainWindow.selectedEffect_tmp = lstPreviewList.SelectedIndex;
                MainWindow.selectedEffect_txt = lstPreviewList.SelectedItem.ToString();
            }
            
            // m_iSelectedEffect holds the last selected index, or the initial committed value if
            // nothing was selected since the window opened.
            MainWindow.Effecttype = m_iSelectedEffect;
            setEffectType(m_iSelectedEffect);
            DialogResult = true;
            this.Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Undoes any preview by restoring the label and effect type saved at the last commit.
            MainWindow.txbEffectAddKind.Text = MainWindow.selectedEffect_txt;
            MainWindow.Effecttype = MainWindow.selectedEffect_tmp;
            setEffectType(MainWindow.selectedEffect_tmp);
            DialogResult = false;
            this.Close();
        }
        private void lstPreviewList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            btnOK.IsEnabled = true;
            int iSelectedIndex = (sender as System.Windows.Controls.ListBox).SelectedIndex;
            m_iSelectedEffect = iSelectedIndex;
            MainWindow.Effecttype = iSelectedIndex;
            // The candidate type stays set only while AddEffectImage renders, and the committed
            // type is restored right after, so previewing never changes the committed effect.
            setEffectType(iSelectedIndex);

            int ret = AddEffectImage();
            MainWindow.Effecttype = MainWindow.selectedEffect_tmp;
            setEffectType(MainWindow.selectedEffect_tmp);

            // For example, index 2 reads g_TempOutputPath\tmp_2.bmp, and the file is used only
            // when AddEffectImage returned 0.
            string filePath = MainWindow.g_TempOutputPath + "\\tmp_" + iSelectedIndex + ".bmp";

            if (ret == 0 && File.Exists(filePath))
            {
                MemoryStream ms = new MemoryStream(File.ReadAllBytes(filePath));
                // WriteableBitmap copies the decoded pixels, so the memory stream can be closed
                // afterwards and the file on disk is not held open.
                WriteableBitmap wb1 = new WriteableBitmap(BitmapFrame.Create(ms));
                ms.Close();
                this.previewImage.Source = wb1;
            }

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.lstPreviewList.Focus();
        }
        #endregion
    }
}
