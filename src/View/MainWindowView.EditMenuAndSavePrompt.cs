/*
 * Drives the main window's edit tab and the prompt about unsaved edits. SetEditMenuDisp,
 * ShowEditSubX, SetEditSubX and SetEditFunEnable enable, show or hide each edit panel based on
 * three things: the selected file's extension, the item type that GetSelectFileType reads from the
 * local or camera list, and whether a movie is playing. On each close attempt, mainWindow_Closing
 * resets isCloseMainWindow to false, checks five pending-edit flags in a fixed order and shows at
 * most one WFMessage prompt. That prompt's handlers copy its Status into CommonSaveDialog_Status,
 * and the Continue-without handlers and the save steps shown here set isCloseMainWindow, which
 * decides whether the close goes ahead. Saving highlight tags runs on a BackgroundWorker behind a
 * Progress window and reports through ShowErrorDialog. Mouse, arrow-key and drag previews on list
 * and tree items pass through BeforLeaveEditScreen, which can stop the change.
 */
namespace KeyMissionUtility.View
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Windows.Resources;

    using KeyMissionUtility.Common.Enums;
    using KeyMissionUtility.Util;
    using KeyMissionUtility.View.Controls;
    using System.Windows.Shell;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;

    /// <summary>
    /// MainWindowView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowView : Window
    {
        #region メソッド

        /// <summary>
        /// 編集関数の有効化と無効化をセットする
        /// </summary>
        private void SetEditFunEnable()
        {
            // Read once before any branch: -1 for no selected item or several, 0 for an item of
            // THUMBNAIL_FILETYPE_IMAGE or THUMBNAIL_FILETYPE_360_IMAGE, 2 for
            // THUMBNAIL_FILETYPE_MOVIE, and 1 for any other single item; every branch below keys
            // on this value.
            int FileType = this.GetSelectFileType();

            // The first checked radio in this chain wins, and if none is checked no panel's
            // IsEnabled changes. Each branch first sets its panel to true and then overrides it
            // from FileType, so that first true only survives on paths that return without another
            // assignment.
            if (this.rbtnTrimming.IsChecked == true && this.rbtnTrimming.IsChecked != null)
            {
                //編集タブ：トリミング
                GridTrimming.IsEnabled = true;
                // For trimming with an image type, the selected item of the active list is read.
                // In both inner cases the panel stays as set above, true, except for the two
                // listed types.
                if (FileType == 0)
                {
                    // Only reached when FileType is 0, which requires exactly one selected item,
                    // so index 0 exists. The list is chosen by the same camera-radio test that
                    // GetSelectFileType uses, so this is the item it classified.
                    LVData selectItem = (LVData)(this.radioCamera.IsChecked == true ? this.listMediaCamera : this.listMediaLocal).SelectedItems[0];
                    // With FileType 0 this item is an image or a 360 image: a plain
                    // THUMBNAIL_FILETYPE_IMAGE disables trimming, while a 360 image falls to the
                    // else branch and keeps the panel enabled from above.
                    if (selectItem.Type == THUMBNAIL_FILETYPE_MOVIE || selectItem.Type == THUMBNAIL_FILETYPE_IMAGE)
                    {
                        GridTrimming.IsEnabled = false;
                        return;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (FileType == 1 || FileType == 2)
                {
                    // A single movie or other single item makes trimming available.
                    GridTrimming.IsEnabled = true;
                    return;
                }
                else
                {
                    // FileType -1: with nothing or several items selected, the trimming panel is
                    // off.
                    GridTrimming.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnStillCut.IsChecked == true && this.rbtnStillCut.IsChecked != null)
            {
                //編集タブ：静止画切り取り
                GridStillCut.IsEnabled = true;
                // Still cut, and below it sound, effect, highlight edit, highlight generation and
                // YouTube export, all follow one rule: enabled for FileType 1 or 2, disabled for a
                // still (0) and for an empty or multiple selection (-1).
                if (FileType == 0)
                {
                    GridStillCut.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridStillCut.IsEnabled = true;
                    return;
                }
                else
                {
                    GridStillCut.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnSoundAdd.IsChecked == true && this.rbtnSoundAdd.IsChecked != null)
            {
                //編集タブ：音声追加
                GridSoundAdd.IsEnabled = true;
                // Same rule as still cut; a selected still image gives 0 here and turns sound
                // adding off.
                if (FileType == 0)
                {
                    GridSoundAdd.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridSoundAdd.IsEnabled = true;
                    return;
                }
                else
                {
                    GridSoundAdd.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnEffectAdd.IsChecked == true && this.rbtnEffectAdd.IsChecked != null)
            {
                //編集タブ：エフェクト追加
                GridEffectAdd.IsEnabled = true;
                // Same rule; the effect panel is enabled only for a single non-still item.
                if (FileType == 0)
                {
                    GridEffectAdd.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridEffectAdd.IsEnabled = true;
                    return;
                }
                else
                {
                    GridEffectAdd.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnHighlightEdit.IsChecked == true && this.rbtnHighlightEdit.IsChecked != null)
            {
                //編集タブ：ハイライトタグ編集
                GridHighlightEdit.IsEnabled = true;
                // Same rule for editing highlight tags: example, one selected movie gives 2 and
                // enables the panel.
                if (FileType == 0)
                {
                    GridHighlightEdit.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridHighlightEdit.IsEnabled = true;
                    return;
                }
                else
                {
                    GridHighlightEdit.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnHighlightGen.IsChecked == true && this.rbtnHighlightGen.IsChecked != null)
            {
                //編集タブ：ハイライトタグ付与
                GridHighlightGen.IsEnabled = true;
                // Same rule for generating a highlight movie; several selected items give -1 and
                // disable it.
                if (FileType == 0)
                {
                    GridHighlightGen.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridHighlightGen.IsEnabled = true;
                    return;
                }
                else
                {
                    GridHighlightGen.IsEnabled = false;
                    return;
                }
            }
            else if (this.rbtnSaveYoutube.IsChecked == true && this.rbtnSaveYoutube.IsChecked != null)
            {
                //編集タブ：YouTube書き出し
                GridSaveYoutube.IsEnabled = true;
                // Same rule for the YouTube export panel.
                if (FileType == 0)
                {
                    GridSaveYoutube.IsEnabled = false;
                    return;
                }
                else if (FileType == 1 || FileType == 2)
                {
                    GridSaveYoutube.IsEnabled = true;
                    return;
                }
                else
                {
                    GridSaveYoutube.IsEnabled = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the sub-menu of the chosen edit function and hides the others.
        /// </summary>
        /// <param name="subNo"><c>1</c> trimming, <c>2</c> still cut, <c>3</c> sound, <c>4</c> effect,
        /// <c>5</c> highlight edit, <c>6</c> save for YouTube, <c>7</c> highlight movie</param>
        private void ShowEditSubX(int subNo)
        {
            // Hidden, not Collapsed, so each panel keeps its layout space and the tab area does
            // not resize when switching. A subNo outside 1 to 7 hides all seven panels; example:
            // subNo 3 shows only GridSoundAdd.
            GridTrimming.Visibility = (subNo == 1) ? Visibility.Visible : Visibility.Hidden;
            GridStillCut.Visibility = (subNo == 2) ? Visibility.Visible : Visibility.Hidden;
            GridSoundAdd.Visibility = (subNo == 3) ? Visibility.Visible : Visibility.Hidden;
            GridEffectAdd.Visibility = (subNo == 4) ? Visibility.Visible : Visibility.Hidden;
            GridHighlightEdit.Visibility = (subNo == 5) ? Visibility.Visible : Visibility.Hidden;
            GridSaveYoutube.Visibility = (subNo == 6) ? Visibility.Visible : Visibility.Hidden;
            GridHighlightGen.Visibility = (subNo == 7) ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Enables the buttons of the chosen sub-menu, or disables them while a movie plays.
        /// </summary>
        /// <param name="subNo">Sub-menu number as ShowEditSubX takes it</param>
        private void SetEditSubX(int subNo)
        {
            // While a movie plays, every button of the chosen sub-menu is disabled; otherwise they
            // are enabled. A subNo outside 1 to 7 matches no case and changes nothing.
            bool isEnabled = !this.IsMoviePlay;
            switch (subNo)
            {
                case 1:
                    TrimmingEnabled(isEnabled);
                    break;
                case 2:
                    SaveFrameEnabledChange(isEnabled);
                    break;
                case 3:
                    SoundEnabledChange(isEnabled);
                    break;
                case 4:
                    EffectEnabledChange(isEnabled);
                    break;
                case 5:
                    EditHighLightTagEnabledChange(isEnabled);
                    break;
                case 6:
                    SaveYouTubeEnabledChange(isEnabled);
                    break;
                case 7:
                    EditHighLightMovieEnabledChange(isEnabled);
                    break;
            }
        }

        /// <summary>
        /// Enables the edit menu for the selected file: all of it for a movie, only trimming (the
        /// crop) for a still, none without a file. The highlight movie follows
        /// SetHighlightGenEnabled.
        /// </summary>
        /// <param name="fileName">Path of the selected file</param>
        private void SetEditMenuDisp(string fileName)
        {
            // Both checks use only the file extension. A file whose extension neither check
            // accepts leaves all six radios set here disabled; rbtnHighlightGen is not touched.
            bool isMovie = KMUFileUtility.IsMovieExtension(fileName);
            // Trimming is the only radio a still image enables; the other five need a movie
            // extension.
            this.rbtn_setIsEnabled(rbtnTrimming, isMovie || KMUFileUtility.IsImageExtension(fileName));
            this.rbtn_setIsEnabled(rbtnStillCut, isMovie);
            this.rbtn_setIsEnabled(rbtnSoundAdd, isMovie);
            this.rbtn_setIsEnabled(rbtnEffectAdd, isMovie);
            this.rbtn_setIsEnabled(rbtnSaveYoutube, isMovie);
            this.rbtn_setIsEnabled(rbtnHighlightEdit, isMovie);
        }

        /// <summary>
        /// Trimming's start, end and save buttons.
        /// </summary>
        private void TrimmingEnabled(bool isEnabled)
        {
            // Called from SetEditSubX with the negation of IsMoviePlay, so a playing movie locks
            // both trim marks and the clip button.
            startTrim.IsEnabled = isEnabled;
            endTrim.IsEnabled = isEnabled;
            btnTrimmingClip.IsEnabled = isEnabled;
        }

        /// <summary>
        /// No trimming while not exactly one file is selected; SetEditFunEnable enables it again.
        /// </summary>
        private void TrimmingDisabled()
        {
            GridTrimming.IsEnabled = false;
        }

        /// <summary>
        /// The still cut button.
        /// </summary>
        private void SaveFrameEnabledChange(bool isEnabled)
        {
            btnStillCut.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The sound buttons; the run button only once a sound is chosen.
        /// </summary>
        private void SoundEnabledChange(bool isEnabled)
        {
            btnSoundAddSel.IsEnabled = isEnabled;
            startSound.IsEnabled = isEnabled;
            endSound.IsEnabled = isEnabled;
            cbSoundLoop.IsEnabled = isEnabled;
            // The run button needs both the enable flag and a non-empty txbSoundAddFile; example:
            // isEnabled true with an empty box leaves only the run button disabled.
            btnSounAddRun.IsEnabled = isEnabled && !string.IsNullOrEmpty(txbSoundAddFile.Text);
        }

        /// <summary>
        /// The effect buttons; the run button only once an effect is chosen.
        /// </summary>
        private void EffectEnabledChange(bool isEnabled)
        {
            btnEffectAddSel.IsEnabled = isEnabled;
            startEffect.IsEnabled = isEnabled;
            endEffect.IsEnabled = isEnabled;
            // An empty txbEffectAddKind, as EffectAdd_BtnContinuesWithoutClick leaves it, keeps
            // the run button off on the next call even when isEnabled is true.
            btnEffectAddRun.IsEnabled = isEnabled && !string.IsNullOrEmpty(txbEffectAddKind.Text);
        }

        /// <summary>
        /// The save-for-YouTube button of the edit tab.
        /// </summary>
        private void SaveYouTubeEnabledChange(bool isEnabled)
        {
            btnSaveYoutube.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The highlight edit buttons: add, delete and save.
        /// </summary>
        private void EditHighLightTagEnabledChange(bool isEnabled)
        {
            btnHighlightADD.IsEnabled = isEnabled;
            btnHighlightDEL.IsEnabled = isEnabled;
            btnSaveHighlightEdit.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The highlight movie's length and generate button.
        /// </summary>
        private void EditHighLightMovieEnabledChange(bool isEnabled)
        {
            cbxHighlightTime.IsEnabled = isEnabled;
            btnHighlightGen.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Enables the buttons that jump to the previous and next highlight.
        /// </summary>
        private void HilightEnable()
        {
            btnBackHighLight.IsEnabled = true;
            btnNextHighLight.IsEnabled = true;
        }

        /// <summary>
        /// The File menu's save-for-YouTube item.
        /// </summary>
        private void MenuYouTubeEnabledChanged(bool isEnabled)
        {
            miSaveForYouTube.IsEnabled = isEnabled;
            // Besides IsEnabled, the opacity of the item's foreground brush drops to 0.3 to dim
            // the text and goes back to 1 when enabled.
            miSaveForYouTube.Foreground.Opacity = isEnabled ? 1 : 0.3;
        }

        /// <summary>
        /// Clears every pending-edit flag.
        /// </summary>
        private void ResetEditFlags()
        {
            // These five flags are exactly what mainWindow_Closing checks before prompting, so
            // after this reset a close shows no save prompt; only recording can still stop it.
            isEffectSelected = false;
            isSoundAddSelected = false;
            isTrimmingClipSelected = false;
            isFirstEditHighlight = false;
            isFirstEditHighlightGen = false;
        }

        /// <summary>
        /// ファイルタイプを取得する
        /// </summary>
        /// <returns><c>-1</c>：複数ファイルを選択<br/>
        /// <c>0</c>：画像ファイルを選択<br/>
        /// <c>1</c>：その他のファイルを選択<br/>
        /// <c>2</c>：動画ファイルを選択<br/>
        /// </returns>
        private int GetSelectFileType()
        {
            // Stays -1 unless exactly one item is selected, so both an empty selection and a
            // multi-selection give -1.
            int fileType = -1;
            ThumbnailListBox list = this.listMediaLocal;
            // The camera list is used only when radioCamera is checked; when it is unchecked or
            // unset, the local list is used.
            if (this.radioCamera.IsChecked == true && this.radioCamera.IsChecked != null)
            {
                list = this.listMediaCamera;
            }

            if (list.SelectedItems.Count == 1)
            {
                LVData selectItem = (LVData)list.SelectedItems[0];
                // An image or 360 image gives 0, THUMBNAIL_FILETYPE_MOVIE gives 2, and any other
                // type falls to the last branch and gives 1.
                if (selectItem.Type == THUMBNAIL_FILETYPE_360_IMAGE || selectItem.Type == THUMBNAIL_FILETYPE_IMAGE)
                {
                    fileType = 0;
                }
                else if (selectItem.Type == THUMBNAIL_FILETYPE_MOVIE || selectItem.Type == THUMBNAIL_FILETYPE_IMAGE)
                {
                    fileType = 2;
                }
                else
                {
                    fileType = 1;
                }
            }

            return fileType;
        }

        /// <summary>
        /// 360動画ファイルかどうか
        /// </summary>
        /// <returns>
        /// false：NG <br/>
        /// true：OK 
        /// </returns>
        private bool Is360File()
        {
            // Same list choice as GetSelectFileType.
            ThumbnailListBox list = this.listMediaLocal;
            if (this.radioCamera.IsChecked == true && this.radioCamera.IsChecked != null)
            {
                list = this.listMediaCamera;
            }

            // True only for exactly one selected item of type THUMBNAIL_FILETYPE_360_MOVIE; no
            // selection, several items or any other type give false.
            if (list.SelectedItems.Count == 1)
            {
                LVData selectItem = (LVData)list.SelectedItems[0];
                if (selectItem.Type == THUMBNAIL_FILETYPE_360_MOVIE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ダイアログを表示
        /// </summary>
        /// <param name="rslt">表示ダイアログの選択<br></br>
        /// <c>1.NG</c><br></br>
        /// <c>0.処理成功</c><br></br></param>
        /// <param name="type">表示対象<br></br>
        /// <c>0.該当ファイルない</c><br></br>
        /// <c>1.存在しないファイル</c><br></br>
        /// <c>2.処理成功</c><br></br>
        /// <c>3.処理中止</c><br></br>
        /// <c>4.パラメータ異常</c><br></br>
        /// <c>5.不正なファイル拡張子</c><br></br>
        /// <c>6.ディスクに容量不足</c><br></br>
        /// <c>7.該当ファイルは1つではない</c><br></br></param>
        public void ShowErrorDialog(int rslt, int type)
        {
            // rslt 0 picks the result window SettingResult and any other value picks SetError;
            // type is passed unchanged to either. Both are modal, owned by and centered on this
            // window and kept out of the taskbar, so the caller waits here until the user closes
            // them.
            if (rslt == 0)
            {

                var resultWindow = new SettingResult(type)
                {
                    Owner = this,
                    ShowInTaskbar = false,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                };
                resultWindow.ShowDialog();
            }
            else
            {
                var errorWindow = new SetError(type)
                {
                    Owner = this,
                    ShowInTaskbar = false,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner
                };
                errorWindow.ShowDialog();
            }
        }

        /// <summary>
        /// 選択項目が変更されたときに発生するイベントです　
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクトです。</param>
        /// <param name="e">イベントデータを格納しているクラスです。</param>
        private void TreeView_SelectedItemChanged_Camera(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // INTEG-2247 デバイスリストの変更しない。
            return;
        }

        /// <summary>
        /// OpenGLWindowを起動する
        /// </summary>
        /// <param name="sender">イベント発生源のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void btnStartGL_Click(object sender, RoutedEventArgs e)
        {
            StartOpenGL();
        }

        /// <summary>
        /// Last mouse position in the renderer's window, the start of the next drag step.
        /// </summary>
        private int mGLMouseX, mGLMouseY;

        /// <summary>
        /// Messages of the window that hosts the renderer (ClassWin32): its size goes to onSize,
        /// and a left-button drag turns the view while the move buttons are enabled.
        /// </summary>
        private IntPtr ControlMsgFilter(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The low word of lParam holds x (the width for WM_SIZE), the high word y (the height).
            int x = (short)((long)lParam & 0xFFFF);
            // The short casts sign-extend each 16-bit word, so a point left of or above the client
            // area comes out negative; example: a low word of 0xFFF6 gives x = -10, not 65526.
            int y = (short)(((long)lParam >> 16) & 0xFFFF);
            // Only WM_SIZE and WM_MOUSEMOVE are acted on. Every message returns zero and leaves
            // handled as it came in, so the window's own processing still runs.
            switch (msg)
            {
                case WM_SIZE:
                    onSize(x, y);
                    break;
                case WM_MOUSEMOVE:
                    // wParam bit 0 (MK_LBUTTON) is set while the left button is down.
                    if (((long)wParam & 1) != 0 && btnMoveUp.IsEnabled)
                    {
                        // The drag step goes from the last stored point to the current one, then
                        // the guide cross is redrawn; example: a move from (100, 50) to (104, 47)
                        // passes 100, 50, 104, 47. btnMoveUp.IsEnabled acts as the switch for
                        // whether the view may turn.
                        PlayMoveView(mGLMouseX, mGLMouseY, x, y);
                        MoveGuideCross();
                    }
                    // Stored on every move, with the button up as well, so the first step of a new
                    // drag starts from the last point seen and not from where the previous drag
                    // ended.
                    mGLMouseX = x;
                    mGLMouseY = y;
                    break;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// ミニマムプレイエリアの次のHighLightへ移動する
        /// </summary>
        private void DisNextHighLight()
        {
            // Takes the first tag, in list order, whose LPos lies after the slider, and
            // FirstOrDefault gives 0 when none does. Example: tags at 100, 250 and 400 with the
            // slider at 250 give 400; with the slider at 400 no tag qualifies.
            uint nextTagPosition = highLightListTags.ToList().Where(a => a.LPos > sldPlay.Value).Select(b => b.LPos).FirstOrDefault();
            if (nextTagPosition == 0)
            {
                // A 0 is read as no later tag, so the slider jumps to its end; Convert.ToUInt32
                // rounds the double maximum to a whole number.
                nextTagPosition = Convert.ToUInt32(sldPlay.Maximum);
            }

            sldPlay.Value = nextTagPosition;
            TimerSlidValue = sldPlay.Value;
        }

        /// <summary>
        /// ミニマムプレイエリアの前のHighLightへ移動する
        /// </summary>
        private void DisPreviousHighLight()
        {
            // The last tag, in list order, whose LPos lies before the slider; with none,
            // LastOrDefault gives 0 and the slider goes to the start. Example: tags at 100, 250
            // and 400 with the slider at 250 give 100, and with the slider at 100 give 0.
            uint previousTagPosition = highLightListTags.ToList().Where(a => a.LPos < sldPlay.Value).Select(b => b.LPos).LastOrDefault();
            sldPlay.Value = previousTagPosition;
            TimerSlidValue = sldPlay.Value;
        }

        /// <summary>
        /// 共通のクロージング event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void objWFMessage_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            // Only stores the prompt's Status for the save handlers' later comparisons with 0;
            // isCloseMainWindow stays false, so closing the prompt this way cancels the main
            // window's close.
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// Btnキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void objWFMessage_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            // Cancel likewise only copies Status, leaving isCloseMainWindow false and the main
            // window open.
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// Save btnのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void btnSaveHighlightEdit_Click(object sender, EventArgs e)
        {
            // The sender is a WFMessage only when a prompt calls this handler;
            // HighlightEdit_BtnSaveClick passes null, and for any other sender the as-cast yields
            // null, so nothing is closed a second time.
            WFMessage objWFMessage = sender as WFMessage;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }
            
            string fullPathFileName = string.Empty;
            // An empty path means no file was chosen, and then nothing below runs: tags and flags
            // stay as they are, and isCloseMainWindow stays false, so a pending window close is
            // cancelled.
            GetFileNameBySaveFileDialog(selectFileName, ref fullPathFileName, true, false, TypeSaveAsFile.FileName);
            if (!string.IsNullOrEmpty(fullPathFileName))
            {
                // Choosing a path already counts as leaving the edit: both highlight flags clear
                // and the close is allowed before the write runs, whatever its result.
                this.isFirstEditHighlight = false;
                this.isFirstEditHighlightGen = false;
                this.isCloseMainWindow = true;

                // Copies the tags into a uint array of frame numbers, in list order, for
                // AddHighlightTags; an empty tag list gives size 0 and a zero-length array.
                int size = highLightListTags.Count;
                uint[] tags = new uint[size];
                for (int i = 0; i < size; i++)
                {
                    TagCanvas highLightListTag = highLightListTags[i];
                    tags[i] = highLightListTag.FrameNumber;
                }

                String oldName = this.SelectFileName;
                String orgname = Path.GetFileName(this.SelectFileName);

                // Two temp names under g_TempOutputPath: the source name plus .bak, and the chosen
                // name plus .filePath, which goes to AddHighlightTags and saveFile. Example:
                // clip.mp4 saved as out.mp4 gives clip.mp4.bak and out.mp4.filePath. Both are in
                // tmpFileNameList, so each cleanup call removes them together.
                String bakName = g_TempOutputPath + "\\" + orgname + ".bak";
                String newName = Path.GetFileName(fullPathFileName);
                String tmpFileName = g_TempOutputPath + "\\" + newName + ".filePath";
                List<string> tmpFileNameList = new List<string>();
                tmpFileNameList.Add(tmpFileName);
                tmpFileNameList.Add(bakName);
                // The worker writes resultCode and addTagResult, and RunWorkerCompleted reads
                // them; the BackgroundWorker raises that event only after DoWork returns.
                // resultCode stays 0 when the worker returns early on cancel.
                int resultCode = 0;
                int addTagResult = -1;
                Progress frmLoading = new Progress();
                BackgroundWorker bw = new BackgroundWorker();
                bw.WorkerReportsProgress = true;
                bw.WorkerSupportsCancellation = true;
                bw.DoWork += delegate(object senders, DoWorkEventArgs ee)
                {
                    // This loop drives the bar, not the write: 100 steps of 100 ms take about ten
                    // seconds, and AddHighlightTags runs only after the loop ends.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (bw.CancellationPending)
                        {
                            break;
                        }
                        else
                        {
                            // frmLoading.cancel ends the worker before any tag is written;
                            // returning here skips AddHighlightTags and the result mapping.
                            if (frmLoading.cancel)
                            {
                                bw.CancelAsync();
                                return;
                            }

                            bw.ReportProgress(i);
                            Thread.Sleep(100);
                        }
                    }

                    addTagResult = AddHighlightTags(this.SelectFileName, tmpFileName, size, tags);
                    // The raw result is mapped through checkPlateCarreeForPcResult, and on any
                    // non-zero code both temp files are deleted right away, still on the worker
                    // thread.
                    resultCode = this.checkPlateCarreeForPcResult(addTagResult, ProgressDialogType.AddHighlightTags);
                    if (resultCode != 0)
                    {
                        deleteTempFiles(tmpFileNameList, ProgressDialogType.AddHighlightTags);
                    }
                };

                bw.ProgressChanged += delegate(object senders, ProgressChangedEventArgs ee)
                {
                    // ProgressChanged and RunWorkerCompleted run on the UI thread because the
                    // worker was started from it, so this code may set frmLoading's controls.
                    frmLoading.progressBar1.Value = ee.ProgressPercentage;
                    frmLoading.textBlock1.Text = Properties.Resources.M_879;
                };
                bw.RunWorkerCompleted += delegate(object senders, RunWorkerCompletedEventArgs ee)
                {
                    // The edited tag list is reset on every outcome, including cancel and failure;
                    // the tags are read back from the file after the progress dialog returns.
                    resetTagsList();
                    frmLoading.Hide();

                    if (!frmLoading.cancel)
                    {
                        // A disk-full result skips saveFile and keeps the temp files. Other
                        // non-zero result codes, whose temp file is gone, show the edit error.
                        if (resultCode == ERROR_DISK_FULL)
                        {
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_112);
                            return;
                        }
                        else if (resultCode != 0)
                        {
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_32);
                            return;
                        }
                        // saveFile gets the chosen path, the tagged temp file, the source and the
                        // .bak name. Result 0 deletes the temps and shows MESSAGEID_08, 1 deletes
                        // them and shows MESSAGEID_112, and any other value keeps them and shows
                        // message type 4.
                        int saveFileResult = saveFile(fullPathFileName, tmpFileName, oldName, bakName, ProgressDialogType.AddHighlightTags);
                        if (saveFileResult == 0)
                        {
                            deleteTempFiles(tmpFileNameList, ProgressDialogType.AddHighlightTags);
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_OK, (int)ERROR_MESSAGE_ID.MESSAGEID_08);
                        }
                        else if (saveFileResult == 1)
                        {
                            deleteTempFiles(tmpFileNameList, ProgressDialogType.AddHighlightTags);
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_112);
                        }
                        else
                        {
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, 4);
                        }
                    }
                    else
                    {
                        // On cancel the edit error MESSAGEID_32 appears first, then both temp
                        // files are deleted.
                        ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_32);
                        deleteTempFiles(tmpFileNameList, ProgressDialogType.AddHighlightTags);
                    }
                };
                frmLoading.btnCancel.Click += delegate(object senders, RoutedEventArgs ee)
                {
                    // This click only disables the cancel button; the worker stops by reading
                    // frmLoading.cancel, not through this delegate.
                    frmLoading.btnCancel.IsEnabled = false;
                };
                bw.RunWorkerAsync();
                // The UI thread sleeps 200 ms after starting the worker, then ShowDialog blocks
                // this method while the progress window is shown modally.
                Thread.Sleep(200);
                frmLoading.Owner = this;
                frmLoading.ShowInTaskbar = false;
                frmLoading.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                frmLoading.ShowDialog();

                // After the dialog, the first selected local item's tags are read again from
                // SelectFileName, and Add or Delete is shown for the current position; with no
                // local selection this step is skipped.
                if (listMediaLocal.SelectedItems.Count > 0)
                {
                    var lvItem = (LVData)listMediaLocal.SelectedItems[0];
                    ShowHighLightTags(lvItem, this.SelectFileName, listMediaLocal.SelectedItems.Count);
                    setBtnHighlightVisibility();
                }
            }
           
        }

        private void objWFMessage_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            // Discards the unsaved highlight edits by resetting the list and reloading the tags
            // from SelectFileName. It indexes SelectedItems[0] of the local list, so it expects at
            // least one local item to be selected.
            FocusControlAfterWithout();
            resetTagsList();
            LVData lvItem = (LVData)listMediaLocal.SelectedItems[0];
            ShowHighLightTags(lvItem, this.SelectFileName, listMediaLocal.SelectedItems.Count);
            this.isFirstEditHighlight = false;
            this.isFirstEditHighlightGen = false;
            // Lets mainWindow_Closing finish the close once the prompt returns.
            this.isCloseMainWindow = true;
            setBtnHighlightVisibility();
        }

        /// <summary>
        /// ハイライトタグ設定ボタンの表示を切り替える
        /// </summary>
        private void setBtnHighlightVisibility()
        {
            // lPos is turned into a frame number and compared with each tag's FrameNumber; a tag
            // exactly on that frame shows Delete instead of Add. Example: tags on frames 30 and 90
            // with the position on frame 90 show Delete, and on frame 91 they show Add.
            uint framePosition = ChangeSldValueToFrameNum(lPos);
            btnHighlightADD.Visibility = Visibility.Visible;
            btnHighlightDEL.Visibility = Visibility.Hidden;
            foreach (var tag in highLightListTags)
            {
                if (tag.FrameNumber == framePosition)
                {
                    btnHighlightADD.Visibility = Visibility.Hidden;
                    btnHighlightDEL.Visibility = Visibility.Visible;
                    break;
                }
            }
        }
        
        /// <summary>
        /// win関係のClosing aveent
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void TrimmingClip_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            // As with the other prompts, only Status is stored; isCloseMainWindow stays false, so
            // closing the prompt cancels the main window's close.
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void TrimmingClip_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンコンティniwsのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void TrimmingClip_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            // Discards the pending trim: the thumb goes back, the flag clears, and the prompt's
            // Status is copied into both status fields before the close is allowed.
            setThumbPosition();
            this.isTrimmingClipSelected = false;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            this.ProgressDialog_Status = objWFMessage.Status;
            FocusControlAfterWithout();
            this.isTrimmingClipSelected = false;
            this.isCloseMainWindow = true;
        }

        /// <summary>
        /// wfのsaveボタンclick
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void TrimmingClip_BtnSaveClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }

            // Runs the trim save as its button would, with null arguments. The two status fields,
            // as that call leaves them, decide below whether focus and thumb are reset.
            this.btnTrimmingClipClick(null, null);

            // Both statuses must be non-zero; a 0 in either skips the focus and thumb reset.
            if (this.CommonSaveDialog_Status != 0 && this.ProgressDialog_Status != 0)
            {
                FocusControlAfterWithout();
                setThumbPosition();
            }
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void EffectAdd_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void EffectAdd_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタセーブのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void EffectAdd_BtnSaveClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }

            // If the source file is gone from disk, the save ends here: an error dialog appears,
            // the effect choice is dropped and the close is allowed.
            if (!File.Exists(this.SelectFileName))
            {
                this.ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                this.txbEffectAddKind.Text = string.Empty;
                this.isEffectSelected = false;
                this.isCloseMainWindow = true;
                return;
            }

            string fullPathFileName = string.Empty;
            // An empty path leads to the else branch, which sets CommonSaveDialog_Status to 0 and
            // leaves isCloseMainWindow false, so the main window stays open.
            GetFileNameBySaveFileDialog(selectFileName, ref fullPathFileName, true, false, TypeSaveAsFile.FileName);

            if (!string.IsNullOrEmpty(fullPathFileName))
            {
                this.isCloseMainWindow = true;

                // The range slider's lower and upper values bound the effect, and the casts drop
                // any fraction; example: 12.7 becomes 12.
                long start = (long)this.rangeSlider1.LowerSlider.Value;
                long end = (long)this.rangeSlider1.UpperSlider.Value;

                try
                {
                    // ProgressDialog applies Effecttype from SelectFileName into the chosen file
                    // between start and end; a result of 0 means it succeeded.
                    int dialogResult = this.ProgressDialog(this.SelectFileName, fullPathFileName, this.Effecttype, start, end, 0, ProgressDialogType.AddEffect);
                    if (dialogResult == 0)
                    {
                        this.isEffectSelected = false;
                        this.isCloseMainWindow = true;
                        this.ProgressDialog_Status = 1;
                    }
                    else
                    {
                        // On a non-zero result the effect stays pending and the close is blocked
                        // again, undoing the true set just before the try.
                        this.isEffectSelected = true;
                        this.isCloseMainWindow = false;
                        this.ProgressDialog_Status = 0;
                    }

                    // Thumbnails are refreshed after either result.
                    this.ThumbnailBackgroundUpdate();
                }
                catch (Exception)
                {
                    // On an exception isCloseMainWindow keeps the true set before the try, so the
                    // close goes ahead after the error dialog; ProgressDialog_Status keeps its
                    // earlier value.
                    this.ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                }

                if (this.ProgressDialog_Status != 0)
                {
                    FocusControlAfterWithout();
                }
            }
            else
            {
                this.CommonSaveDialog_Status = 0;
            }

            // setThumbPosition runs only when both the save dialog and the effect run left
            // non-zero statuses.
            if (this.CommonSaveDialog_Status != 0 && this.ProgressDialog_Status != 0)
            {
                setThumbPosition();
            }
        }

        /// <summary>
        /// win ボタンコンティニューウィズアウトのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void EffectAdd_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            this.ProgressDialog_Status = objWFMessage.Status;
            FocusControlAfterWithout();
            // Discarding the effect clears its name, resets the type to EFFECT_NORMAL below and
            // allows the close.
            this.txbEffectAddKind.Text = string.Empty;
            this.isEffectSelected = false;
            setThumbPosition();
            this.isCloseMainWindow = true;
            setEffectType((int)EffectType.EFFECT_NORMAL);
        }

        /// <summary>
        /// win関係のClosing aveent
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void SoundAdd_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void SoundAdd_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタセーブのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void SoundAdd_BtnSaveClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }

            // Runs the sound add as its run button would; as with trimming, the two status fields
            // it leaves decide whether focus and thumb are reset.
            this.btnSoundAddRun_Click(null, null);
            if (this.CommonSaveDialog_Status != 0 && this.ProgressDialog_Status != 0)
            {
                FocusControlAfterWithout();
                setThumbPosition();
            }
        }

        /// <summary>
        /// win ボタンコンティニューウィズアウトのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void SoundAdd_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            this.ProgressDialog_Status = objWFMessage.Status;
            FocusControlAfterWithout();
            // Discarding the sound clears the chosen file, reinitialises the media element with an
            // empty path and allows the close.
            this.txbSoundAddFile.Text = string.Empty;
            this.isSoundAddSelected = false;
            this.MediaElementInit(string.Empty);
            this.isCloseMainWindow = true;
        }

        /// <summary>
        /// win関係のClosing aveent
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightEdit_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightEdit_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタセーブのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightEdit_BtnSaveClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }
            
            // Reuses the highlight save with a null sender, so that method does not try to close
            // the prompt again; focus is reset only when both statuses are non-zero.
            this.btnSaveHighlightEdit_Click(null, null);
            if (this.CommonSaveDialog_Status != 0 && this.ProgressDialog_Status != 0)
            {
                FocusControlAfterWithout();
            }
        }

        /// <summary>
        /// win ボタンコンティniwsのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightEdit_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            // The pending add and delete lists are emptied before the tags are reloaded from the
            // file, so no unsaved change survives; like the other reload paths, this expects a
            // selected local item.
            delList.Clear();
            addList.Clear();
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            this.ProgressDialog_Status = objWFMessage.Status;
            FocusControlAfterWithout();
            resetTagsList();
            LVData lvItem = (LVData)listMediaLocal.SelectedItems[0];
            ShowHighLightTags(lvItem, this.SelectFileName, listMediaLocal.SelectedItems.Count);
            // Only the highlight-edit flag clears here; isFirstEditHighlightGen keeps its value.
            this.isFirstEditHighlight = false;
            this.isCloseMainWindow = true;
            setBtnHighlightVisibility();
        }

        /// <summary>
        /// win関係のClosing aveent
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightGen_BtnClosingClick(object sender, CancelEventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタンキャンセルのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightGen_BtnCancelClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
        }

        /// <summary>
        /// win ボタセーブのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightGen_BtnSaveClick(object sender, EventArgs e)
        {
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            if (objWFMessage != null)
            {
                objWFMessage.Close();
            }

            // The generation flag clears before btnHighlightGen_Click runs.
            this.isFirstEditHighlightGen = false;
            this.btnHighlightGen_Click(null, null);
            if (this.CommonSaveDialog_Status != 0 && this.ProgressDialog_Status != 0)
            {
                FocusControlAfterWithout();
                setThumbPosition();
            }
        }

        /// <summary>
        /// win ボタンコンティニューウィズアウトのclick event 
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void HighlightGen_BtnContinuesWithoutClick(object sender, EventArgs e)
        {
            // Puts the length combo box back to the item held in ComboItemMemo, then discards the
            // tag edits as the highlight-edit path does.
            this.cbxHighlightTime.SelectedItem = ComboItemMemo;
            WFMessage objWFMessage = (WFMessage)sender;
            this.CommonSaveDialog_Status = objWFMessage.Status;
            this.ProgressDialog_Status = objWFMessage.Status;
            FocusControlAfterWithout();
            resetTagsList();
            LVData lvItem = (LVData)listMediaLocal.SelectedItems[0];
            ShowHighLightTags(lvItem, this.SelectFileName, listMediaLocal.SelectedItems.Count);
            this.isFirstEditHighlightGen = false;
            this.isCloseMainWindow = true;
            setBtnHighlightVisibility();
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// MainWindowがClosingされた時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void mainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Each close attempt starts at false; only a handler of the prompt shown below can set
            // it to true, and a false value after a prompt branch cancels the close.
            this.isCloseMainWindow = false;
            // Created on every close, even when no prompt follows; each close gets a new prompt,
            // so no handlers stay attached from an earlier one.
            WFMessage objWFMessage = new WFMessage();
            // While recording, the recording is paused through ChangePauseVideo and the close is
            // cancelled with no prompt.
            if (this.isRecording)
            {
                ChangePauseVideo(null);
                e.Cancel = true;
                return;
            }

            // The order decides which single prompt appears: highlight generation, then highlight
            // edit (each only while its radio is checked), then effect, trimming and sound.
            // Example: an effect and a trim both pending show only the effect prompt. With no flag
            // set, the close proceeds untouched.
            if (this.rbtnHighlightGen.IsChecked == true && this.rbtnHighlightGen.IsChecked != null && this.isFirstEditHighlightGen)
            {
                objWFMessage.BtnClosingClick += this.HighlightGen_BtnClosingClick;
                objWFMessage.BtnCancelClick += this.HighlightGen_BtnCancelClick;
                objWFMessage.BtnSaveClick += this.HighlightGen_BtnSaveClick;
                objWFMessage.BtnContinuesWithoutClick += this.HighlightGen_BtnContinuesWithoutClick;
                // The highlight prompts are topmost and have no Owner, unlike the effect, trimming
                // and sound prompts, which are owned by and centered on this window.
                objWFMessage.Topmost = true;

                objWFMessage.ShowDialog();

                // Read only after ShowDialog returns, so the prompt button that ran decides;
                // Cancel and closing the prompt leave it false.
                if (!this.isCloseMainWindow)
                {
                    e.Cancel = true;
                }
            }
            else if (this.rbtnHighlightEdit.IsChecked == true && this.rbtnHighlightEdit.IsChecked != null && this.isFirstEditHighlight)
            {
                objWFMessage.BtnClosingClick += this.HighlightEdit_BtnClosingClick;
                objWFMessage.BtnCancelClick += this.HighlightEdit_BtnCancelClick;
                objWFMessage.BtnSaveClick += this.HighlightEdit_BtnSaveClick;
                objWFMessage.BtnContinuesWithoutClick += this.HighlightEdit_BtnContinuesWithoutClick;
                objWFMessage.Topmost = true;

                objWFMessage.ShowDialog();

                if (!this.isCloseMainWindow)
                {
                    e.Cancel = true;
                }
            }
            else if (this.isEffectSelected)
            {
                //MainWindow親にする
                objWFMessage.Owner = this;
                objWFMessage.ShowInTaskbar = false;
                objWFMessage.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                objWFMessage.BtnCancelClick += this.EffectAdd_BtnCancelClick;
                objWFMessage.BtnClosingClick += this.EffectAdd_BtnClosingClick;
                objWFMessage.BtnSaveClick += this.EffectAdd_BtnSaveClick;
                objWFMessage.BtnContinuesWithoutClick += this.EffectAdd_BtnContinuesWithoutClick;
                objWFMessage.ShowDialog();

                if (!this.isCloseMainWindow)
                {
                    e.Cancel = true;
                }
            }
            else if (this.isTrimmingClipSelected)
            {
                objWFMessage.BtnClosingClick += this.TrimmingClip_BtnClosingClick;
                objWFMessage.BtnCancelClick += this.TrimmingClip_BtnCancelClick;
                objWFMessage.BtnSaveClick += this.TrimmingClip_BtnSaveClick;
                objWFMessage.BtnContinuesWithoutClick += this.TrimmingClip_BtnContinuesWithoutClick;
                //MainWindow親にする
                objWFMessage.Owner = this;
                objWFMessage.ShowInTaskbar = false;
                objWFMessage.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                objWFMessage.ShowDialog();

                if (!this.isCloseMainWindow)
                {
                    e.Cancel = true;
                }
            }
            else if (this.isSoundAddSelected)
            {
                objWFMessage.BtnClosingClick += this.SoundAdd_BtnClosingClick;
                objWFMessage.BtnCancelClick += this.SoundAdd_BtnCancelClick;
                objWFMessage.BtnSaveClick += this.SoundAdd_BtnSaveClick;
                objWFMessage.BtnContinuesWithoutClick += this.SoundAdd_BtnContinuesWithoutClick;

                //MainWindow親にする
                objWFMessage.Owner = this;
                objWFMessage.ShowInTaskbar = false;
                objWFMessage.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;

                objWFMessage.ShowDialog();

                if (!this.isCloseMainWindow)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// mainWindowのプレビューマウスダウンがクリックされた時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void mainWindow_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// MainWindowでレイアウトが変わった時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void mainWindow_LayoutUpdated(object sender, EventArgs e)
        {
            // Window初期化中に呼ばれないようにする
            if (this.IsLoaded && highLightListTags != null
                && highLightListTags.Count > 0)
            {
                // LayoutUpdated fires after every layout pass, so the tag marks are redrawn only
                // once the window is loaded and has at least one tag.
                this.updateDisplayHighlightTags();
            }
        }

        /// <summary>
        /// 親フォルダを取得する
        /// </summary>
        /// <param name="selectedPath">選択したフォルダのパス</param>
        /// <param name="clickedPath">クリックパス</param>
        /// <returns>クリックパスが親フォルダの場合はtrue</returns>
        private bool GetParentPath(string selectedPath, string clickedPath)
        {
            // Walks up from selectedPath one parent at a time and returns true when a parent plus
            // a separator equals clickedPath, compared case-sensitively. Example: selected
            // C:\a\b\c and clicked C:\a\: C:\a\b\ does not match, so it recurses on C:\a\b, whose
            // parent gives C:\a\ and true. A root, whose parent is null, ends the walk with false.
            DirectoryInfo parent = Directory.GetParent(selectedPath);
            if (parent == null)
            {
                return false;
            }

            string parentPath = Directory.GetParent(selectedPath).FullName ?? string.Empty;
            if (string.IsNullOrEmpty(parentPath))
            {
                return false;
            }

            // clickedPath must end with the separator to match; without one the walk ends false.
            if ((parentPath + Path.DirectorySeparatorChar).Equals(clickedPath))
            {
                return true;
            }

            return this.GetParentPath(parentPath, clickedPath);
        }

        /// <summary>
        /// MainWindowのマウスダウンがクリックされた時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void OnMouseDownMain(object sender, RoutedEventArgs e)
        {
            // Clicks raised by the local folder tree control itself are ignored.
            if (sender is LocalFolderTree)
            {
                return;
            }

            // Any button other than the left is marked handled and goes no further here.
            if (e != null && !((e as MouseButtonEventArgs).ChangedButton).Equals(MouseButton.Left))
            {
                e.Handled = true;
                return;
            }

            // INTEG-2785
            if (sender is ToggleButton && (sender as ToggleButton).DataContext is BindDirectory)
            {
                // 選択フォルダがない
                if (ListFolderLocal.DirectoryTree.SelectedItem == null)
                {
                    return;
                }

                // フォルドリクリックした時に、フォルドの場所が合わせる
                string clickedPath = Path.GetPathRoot(((sender as ToggleButton).DataContext as BindDirectory).Path);
                // Path.GetPathRoot gives the drive root, for example C:\ for C:\a\b; a click on a
                // folder of another drive than the selected one returns here.
                string selectedPath = Path.GetPathRoot((ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory).Path);
                if (clickedPath != selectedPath)
                {
                    return;
                }

                // フォルドリクリックした時に、フォルドの場所が合わない時に、単純対策
                if ((ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory).Path.Equals(((sender as ToggleButton).DataContext as BindDirectory).Path))
                {
                    return;
                }

                if (clickedPath != ((sender as ToggleButton).DataContext as BindDirectory).Path && clickedPath == selectedPath)
                {
                    // When the clicked folder is not a drive root, it must be an ancestor of the
                    // selected folder, as GetParentPath checks, for the method to go on.
                    bool isResult = this.GetParentPath((ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory).Path, ((sender as ToggleButton).DataContext as BindDirectory).Path);
                    if (!isResult)
                    {
                        return;
                    }
                }
            }

            // Splitters, repeat buttons, an already selected tree item and the button named
            // btnDelete never reach the leave check.
            if (sender is GridSplitter || sender is RepeatButton || (sender is TreeViewItem && (sender as TreeViewItem).IsSelected))
            {
                return;
            }
            else if (sender is Button && (sender as Button).Name.Equals("btnDelete"))
            {
                return;
            }

            // A tree item whose content shows the folder already selected, compared by path, is
            // taken as a click on the current folder and ignored.
            if (sender is TreeViewItem && ListFolderLocal.DirectoryTree.SelectedItem != null && (ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory).Path != null && e.Source is ContentPresenter && (e.Source as ContentPresenter).Content is BindDirectory
                && ((e.Source as ContentPresenter).Content as BindDirectory).Path != null && (ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory).Path.Equals(((e.Source as ContentPresenter).Content as BindDirectory).Path))
            {
                return;
            }

            // A Label with no Tag while the local radio is checked, and the radioLocal and
            // rbTagEdit radios themselves, are also let through without the check.
            if ((sender is Label && (radioLocal.IsChecked.Value && (sender as Label).Tag == null)) || (sender is RadioButton && (sender as RadioButton).Name.Equals("radioLocal")))
            {
                return;
            }
            else if (sender is RadioButton && (sender as RadioButton).Name.Equals("rbTagEdit"))
            {
                return;
            }

            if (sender is Button && (sender as Button).Name.Equals("ImageButton"))
            {
                return;
            }

            // Only list items holding an LVData and tree items reach BeforLeaveEditScreen; menu
            // items and the about view are excluded.
            if (!(sender is MenuItem) && !(sender is AboutAppView))
            {
                // 選択したリストのアイテム位置を保存、直前の選択したリストの要素に戻すために
                if ((sender is ListBoxItem && ((ListBoxItem)sender).Content.GetType() == typeof(LVData)) || sender is TreeViewItem)
                {
                    if (sender is ListBoxItem)
                    {
                        LVData linkItem = (LVData)(sender as ListBoxItem).Content;
                        string fileName = Path.GetFileName(this.SelectFileName);
                        // A list item whose name equals the current file's name is not a change of
                        // file, so no check is made.
                        if (fileName.Equals(linkItem.Name))
                        {
                            return;
                        }
                    }

                    this.itemLVDataSelectedOld = (LVData)listMediaLocal.SelectedItem;
                    // A false result from BeforLeaveEditScreen marks the event handled, which
                    // stops the click from changing the selection or folder.
                    if (!this.BeforLeaveEditScreen(sender, e))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// MainWindowのプレビューキーダウンがクリックされた時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void OnPreviewKeyDownMain(object sender, RoutedEventArgs e)
        {
            // Arrow keys on LVData list items or tree items go through the same
            // BeforLeaveEditScreen check as mouse clicks; other keys and senders pass through.
            if (WindowExtension.IsArrowKeyDown(e) && !(sender is MenuItem) && !(sender is AboutAppView))
            {
                if ((sender is ListBoxItem && ((ListBoxItem)sender).Content.GetType() == typeof(LVData)) || sender is TreeViewItem)
                {
                    if (!this.BeforLeaveEditScreen(sender, e))
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// MainWindowのプレビュードラッグイベントがクリックされた時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">イベント データ</param>
        private void OnPreviewDragEventMain(object sender, RoutedEventArgs e)
        {
            // While CanDragAndDrop refuses, a drag event gets no drop effect and is marked
            // handled, so nothing can be dropped; other routed events pass through.
            if (e is DragEventArgs && !WindowExtension.CanDragAndDrop(this))
            {
                DragEventArgs dragEvent = (DragEventArgs)e;
                dragEvent.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        #endregion
    }
}
