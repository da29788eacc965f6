#region using

using KeyMissionUtility.Common.Enums;
using KeyMissionUtility.Util;
using KeyMissionUtility.UtilityClass;
using KeyMissionUtility.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Shapes;
using Path = System.IO.Path;
#endregion

namespace KeyMissionUtility.View
{
    public partial class MainWindowView : Window, IComponentConnector
	{

        #region "BGM,EFFECT関連"
        //--------------------------------------------
        /// <summary>
        /// 選択したスライダーエリアに対して修正箇所を補正する処理
        /// </summary>
        private void setThumbPosition()
        {
            //表示は既にされているが左スライダーが自身の保存をしていない状態（SystemEDITかmp4タグ未編集状態・拡張ボタン非選択状態）で表示されている場合、
            //左スライダーを左に寄せたい。操作が終了しているので、位置調整
            if ((rbTagEdit.IsChecked == true) && 
                (sldPlay.Visibility == Visibility.Visible))
            {
                // In the edit tab the range slider is only ever made visible here, for trimming,
                // sound or effect with radioCamera unchecked; in every other case its visibility
                // is left as it was, so callers that want it hidden must hide it before calling.
                if (((rbtnTrimming.IsChecked == true)
                    || (rbtnSoundAdd.IsChecked == true)
                    || (rbtnEffectAdd.IsChecked == true))&&
                    (radioCamera.IsChecked != null) &&
                    (!(bool)radioCamera.IsChecked))
                {
                    rangeSlider1.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Outside the edit tab, or while the play slider is hidden, the range is always
                // hidden.
                rangeSlider1.Visibility = Visibility.Hidden;
            }
            // Both thumbs take the play slider's bounds, so their values are in the same unit as
            // sldPlay.Value and can be handed on directly as start and end times.
            rangeSlider1.LowerSlider.Minimum = sldPlay.Minimum;
            rangeSlider1.LowerSlider.Maximum = sldPlay.Maximum;
            rangeSlider1.UpperSlider.Minimum = sldPlay.Minimum;
            rangeSlider1.UpperSlider.Maximum = sldPlay.Maximum;
            // The range is reset to the whole clip: the lower thumb goes to sldPlay.Minimum and
            // the upper to sldPlay.Maximum, which LowerSlider.Maximum was just set to.
            rangeSlider1.LowerSlider.Value = rangeSlider1.LowerSlider.Minimum;
            rangeSlider1.UpperSlider.Value = rangeSlider1.LowerSlider.Maximum;

            rangeSlider1.MinimumDifference = 100; // 動画１フレーム先

            // Resetting the range discards any pending trim, sound or effect choice, so every call
            // of this method also clears these three flags.
            isTrimmingClipSelected = false; // トリミング用フラグ OFF
            isSoundAddSelected = false; // BGM用フラグ OFF
            isEffectSelected = false; // 効果用フラグ OFF

            if (rangeSlider1.Visibility == Visibility.Visible)
            {
                PrintSlider();
            }
            else
            {
                // Rectangle1 in sldPlay's template is the painted range; a width of zero clears it
                // while the range is hidden.
                Rectangle trace1 = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;
                trace1.Width = 0;
            }
        }

        /// <summary>
        /// Draws the range chosen with rangeSlider1 on sldPlay (Rectangle1 of its template), placed
        /// like the highlight tags: the slider width times the value over the slider maximum.
        /// Nothing is drawn while the range slider is hidden.
        /// </summary>
        private void PrintSlider()
        {
            Rectangle trace1 = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;
            // Without a Rectangle1 in the applied template there is nothing to paint.
            if (trace1 == null)
            {
                return;
            }
            // A maximum of zero or less would divide by zero below, so the painted range is
            // cleared instead.
            if (rangeSlider1.Visibility != Visibility.Visible || sldPlay.Maximum <= 0)
            {
                trace1.Width = 0;
                return;
            }
            double sldWidth = sldPlay.ActualWidth;
            // Values map linearly to pixels across the slider's full width: with ActualWidth 400,
            // Maximum 10000, Lower 2500 and Upper 7500, the rectangle starts at 100 and is 200
            // wide.
            double left = sldWidth * rangeSlider1.LowerSlider.Value / sldPlay.Maximum;
            trace1.Margin = new Thickness(left, trace1.Margin.Top, 0, trace1.Margin.Bottom);
            // Math.Max keeps the width at zero rather than negative if the upper thumb lies left
            // of the lower one.
            trace1.Width = Math.Max(0, sldWidth * rangeSlider1.UpperSlider.Value / sldPlay.Maximum - left);
        }

        /// <summary>
        /// The range can be changed only while the movie does not play.
        /// </summary>
        private void SetEnabledRangeSlider()
        {
            rangeSlider1.IsEnabled = !IsMoviePlay;
        }

        /// <summary>
        /// Moves a thumb of rangeSlider1: 0 the lower (start), 1 the upper (end).
        /// </summary>
        private void MoveRangeSliderThumb(int thumb, double value)
        {
            // Any value other than 0 moves the upper thumb.
            if (thumb == 0)
            {
                rangeSlider1.LowerSlider.Value = value;
            }
            else
            {
                rangeSlider1.UpperSlider.Value = value;
            }
        }


         /// <summary>
        /// ClipSaveボタンのクリック処理
        /// </summary>
        private void btnTrimmingClipClick(object sender, RoutedEventArgs e)
        {

            // 動画ファイル選択では選ばれない対策
            if (false == System.IO.File.Exists(SelectFileName))
            {
                // Without an existing source file nothing is trimmed and no save dialog opens.
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                return;
            }

            // 圧縮ファイル名の取得
            string Outfilename = string.Empty;
            // 動画ファイル保存ダイアログを開く
            GetFileNameBySaveFileDialog(SelectFileName, ref Outfilename, false, false, TypeSaveAsFile.FileName);

            // 更新ボタンの処理が途中で抜けた場合は何もせずに処理を終える
            if (!string.IsNullOrEmpty(Outfilename))
            {
                // File types 1 and 2 are trimmed as movies; every other type goes through the
                // still-image clip with Exif, and the same range values are passed in both cases.
                int type = GetSelectFileType(); //選択されているファイルが何か
                int res = int.MinValue;     //結果格納用
                if ((type == 1) || (type == 2))
                {
                    //movやmp4の場合
                    res = ProgressDialog(SelectFileName, Outfilename, (int)EffectType.EFFECT_NORMAL, (long)rangeSlider1.LowerSlider.Value, (long)rangeSlider1.UpperSlider.Value, 0, ProgressDialogType.TrimMovie);
                }
                else
                {
                    //それ以外の場合
                    res = ProgressDialog(SelectFileName, Outfilename, (int)EffectType.EFFECT_NORMAL, (long)rangeSlider1.LowerSlider.Value, (long)rangeSlider1.UpperSlider.Value, 0, ProgressDialogType.ImageClipRectWithExif);
                }

                // A movie's trim succeeds with SUCCEEDED, a still's crop with TRUE. Anything else is
                // recorded as failure in ProgressDialog_Status, which decides whether focus is restored below.
                if (res == (((type == 1) || (type == 2)) ? (int)RETURN_CODE_00.RETURN_CODE_SUCCEEDED : (int)RETURN_CODE_01.RETURN_CODE_TRUE))
                {
                    //トリミング選択状態を戻す
                    isTrimmingClipSelected = false;     
                    // Success sets isCloseMainWindow and sets ProgressDialog_Status to 1, and that
                    // status makes the focus step below run.
                    isCloseMainWindow = true;
                    ProgressDialog_Status = 1;

                    //WFからの呼び出しの場合はフォーカス設定
                    if (IsCallerWFMessage())
                    {
                        // When IsCallerWFMessage is true, focus is set here and then set again
                        // after the thumbnail update.
                        FocusControlAfterWithout();
                    }
                }
                else
                {
                    ProgressDialog_Status = 0;      //失敗にして終了
                }

                // The thumbnail background is updated whether the trim succeeded or failed.
                ThumbnailBackgroundUpdate(); //変更：サムネイル背景の制御
                if (ProgressDialog_Status != 0)
                {
                    FocusControlAfterWithout(); //フォーカス設定 
                    return;
                }
            }
            else
            {
                // Cancelling the save dialog leaves ProgressDialog_Status untouched and records
                // the cancel in CommonSaveDialog_Status.
                CommonSaveDialog_Status = 0;
            }
        }


        /// <summary>
        /// Trimming radio button: shows the trimming sub-menu with the range slider.
        /// </summary>
        private void rbtnTrimming_Checked(object sender, RoutedEventArgs e)
        {
            // Number 1 is the trimming sub-menu, the only one for which ChangeEditSub keeps the
            // range slider.
            ChangeEditSub(1);
        }


        /// <summary>
        /// Start button of trimming, sound and effect: moves the range's lower thumb to the play
        /// position.
        /// </summary>
        private void startTrim_Click(object sender, RoutedEventArgs e)
        {
            // Together with endTrim_Click, this lets the user mark the range by playing to a point
            // and pressing a button.
            MoveRangeSliderThumb(0, sldPlay.Value);
        }


        /// <summary>
        /// End button of trimming, sound and effect: moves the range's upper thumb to the play
        /// position.
        /// </summary>
        private void endTrim_Click(object sender, RoutedEventArgs e)
        {
            // The upper thumb takes the current play position, mirroring startTrim_Click.
            MoveRangeSliderThumb(1, sldPlay.Value);
        }


        /// <summary>
        /// Switches to the trimming, YouTube or highlight-movie sub-menu; of these only trimming
        /// uses the range slider.
        /// </summary>
        /// <param name="subNo">Sub-menu number as ShowEditSubX takes it</param>
        private void ChangeEditSub(int subNo)
        {
            // Clearing addList and delList drops highlight additions and deletions not yet saved,
            // so ShowHighLightTags later shows the file's own tags only.
            delList.Clear();
            addList.Clear();
            // Passing nulls calls the pause handler directly, stopping playback before the range
            // is reset.
            Button_Click_Pause(null, null);
            // In the edit tab the range is reset to the whole clip (and hidden where unused)
            if ((rbTagEdit.IsChecked == true) && (sldPlay.Visibility == Visibility.Visible))
            {
                // Hiding first matters because setThumbPosition, in the edit tab, never hides the
                // range itself and only turns it visible for trimming, sound or effect.
                if (subNo != 1)
                {
                    rangeSlider1.Visibility = Visibility.Hidden;
                }
                setThumbPosition();
            }

            SetEditFunEnable();
            ShowEditSubX(subNo);
            SetEditSubX(subNo);
        }



        /// <summary>
        /// ⑤切り出しラジオボタンのイベント処理
        /// </summary>
        private void rbtnStillCut_Checked(object sender, RoutedEventArgs e)
        {
            delList.Clear();
            addList.Clear();
            Button_Click_Pause(null, null);//動画一時停止
            // A still cut uses only the play position, so both the range slider and its painted
            // rectangle are removed.
            rangeSlider1.Visibility = Visibility.Hidden;

            Rectangle trace1 = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;
            trace1.Width = 0;

            //編集系ボタンの有効無効を設定
            SetEditFunEnable();
            //選択した機能のSubMenuを表示
            ShowEditSubX(2);

            // BGM,effect,tagedit,STILLCUT共通
            SetEditSubX(2);

            // With no selected list item, the highlight marks are not redrawn.
            LVData selectData = listMediaLocal.SelectedItem as LVData;

            // The full path joins the folder tree's selected directory, which is cast to
            // BindDirectory, with the item's name.
            if (selectData != null)
            {
                // ハイライト情報表示
                ShowHighLightTags(selectData, System.IO.Path.Combine(((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path, selectData.Name), listMediaLocal.SelectedItems.Count);

            }
        }


        /// <summary>
        /// ⑤切り出しのクリックイベント処理
        /// </summary>
        private void btnStillCut_Click(object sender, RoutedEventArgs e)
        {
            // The play position is read before pausing and written back afterwards, so the cut
            // uses the frame that was on screen when the user clicked.
            double play_lvalue = sldPlay.Value;
            Button_Click_Pause(null, null);
            sldPlay.Value = play_lvalue;
            lPos = WrapPlayPause(lPos);//クリックしたときに再生していたら即停止命令 
            MediaElementStop();
            // The Play button is shown and Pause hidden to match the stopped player.
            btnPlay.Visibility = System.Windows.Visibility.Visible;
            btnPause.Visibility = System.Windows.Visibility.Hidden;

            //トリミング系と違い元データを修正しないのでファイル選択を先にして、ファイル名を決めてから書き出し
            //ファイル保存時ファイル指定ダイアログ表示
            string savefile = string.Empty;
            GetFileNameBySaveFileDialog(selectFileName, ref savefile, true, false, TypeSaveAsFile.Image);//保存するファイル名を決定

            if (string.IsNullOrEmpty(savefile))
            {
                // Cancelling the save dialog ends the cut before any temporary file is named or
                // written.
                CommonSaveDialog_Status = 0;
                return;
            }

            string strName = Path.GetFileName(savefile);                             //ファイル名部分
            // Both temporary names sit in g_TempOutputPath: tmp_ plus the target's file name, and
            // the source's file name plus .bak; both are handed to saveFile and deleted
            // afterwards.
            string tmp_file = g_TempOutputPath + "\\tmp_" + strName;            //一時保存フォルダーのパス

            string strSaveName = Path.GetFileName(SelectFileName);
            string bakFile = g_TempOutputPath + "\\" + strSaveName + ".bak";    //.bakの一時保存フォルダーのパス

            //後で削除する一時ファイルたち
            List<string> removeFileList = new List<string>();
            // removeFileList collects the temporary files that deleteTempFiles removes on each
            // outcome below.
            removeFileList.Add(tmp_file);
            removeFileList.Add(bakFile);

            int ret = -99;
            // Only the temporary path is checked; at 260 characters or more the cut stops with an
            // error before any file is written and before ProgressDialog_Status is set.
            if (tmp_file.Length >= 260)
            {
                ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_32);
                return;
            }

            // The clip result is used twice: checkPlateCarreeForPcResult maps it for the disk-full
            // test, and below a non-zero value goes on to saving while zero counts as failure.
            ret = ImageClipWithExif(SelectFileName, tmp_file, savefile);     //静止画切り出し処理
           
            int result = checkPlateCarreeForPcResult(ret, ProgressDialogType.ImageClipWithExif);
            // On disk full the temporary files are deleted and the error is shown, and the method
            // still goes on to set ProgressDialog_Status to 1 at the end.
            if (result == ERROR_DISK_FULL)
            {
                // 容量オーバー時、一時ファイル削除
                 deleteTempFiles(removeFileList, ProgressDialogType.ImageClipWithExif);
                 ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_112);
            }
            else
            {
                // 保存先にファイルが存在するかチェック(上書きの場合はtrue）
                bool isPreFile = false;
                // isPreFile records whether savefile existed before saving, and SaveRetry takes it
                // to treat the save as an overwrite.
                if (File.Exists(savefile))
                {
                    isPreFile = true;
                }

                //処理結果で分岐
                if (ret != 0)
                {
                    // saveFile's result selects the outcome: 0 saved, 1 disk full, 2 retry, and
                    // any other value the generic error set as the default just below.
                    ret = saveFile(savefile, tmp_file, savefile, bakFile, ProgressDialogType.ImageClipWithExif); //上書き保存処理

                    // These defaults are the dialog used when saveFile returns a value other than
                    // 0, 1 or 2.
                    int dialogResult = (int)ERROR_TYPE.ERROR_TYPE_RETRY;
                    int message = (int)ERROR_MESSAGE_ID.MESSAGEID_32;

                    if (ret == 0)//"0":
                    {
                        dialogResult = (int)ERROR_TYPE.ERROR_TYPE_OK;
                        message = (int)ERROR_MESSAGE_ID.MESSAGEID_08;   //"ファイル保存が完了しました"

                        // 一時ファイルの削除
                        deleteTempFiles(removeFileList, ProgressDialogType.ImageClipWithExif);
                        ShowErrorDialog(dialogResult, message);

                        // サムネイルファイル作成
                        string thumbName = g_TempPath + "$Temp\\" + Path.GetFileName(savefile);
                        string file_extension = Path.GetExtension(savefile).ToUpper();
                        // Images and movies both get their size from CalcThumbnailSize; a saved
                        // file with neither kind of extension gets no thumbnail.
                        if (KeyMissionUtility.Util.KMUFileUtility.IsImageExtension(savefile))//静止画
                        {
                            int nThumbWidth = 0;
                            int nThumbHeight = 0;
                            CalcThumbnailSize(savefile, ref nThumbWidth, ref nThumbHeight);

                            // 静止画のサムネイル取得
                            SaveThumbnail(savefile, thumbName, nThumbWidth, nThumbHeight, file_extension);
                        }
                        else if (KeyMissionUtility.Util.KMUFileUtility.IsMovieExtension(savefile))//動画
                        {
                            //動画サムネイル画像作成 
                            int nThumbWidth = 0;
                            int nThumbHeight = 0;
                            CalcThumbnailSize(savefile, ref nThumbWidth, ref nThumbHeight);
                            Util.Mp4ToImage.MP4ToJPG(savefile, thumbName, nThumbWidth, nThumbHeight);
                        }

                        // サムネイルリスト再設定
                        // 更新対象のデータを検索
                        LVData updateData = null;
                        LVData removeData = null;
                        // Only the first entry whose Pic equals thumbName is taken.
                        foreach (LVData wk in LVDatas)
                        {
                            if (wk.Pic.Equals(thumbName))     //thumbNameのサムネイルと同じ画像を表示しているものが１つだけあった（1枚のはず）
                            {
                                updateData = wk;
                                removeData = wk;
                                break;
                            }
                        }
                        // 古いデータをリストから削除
                        if (removeData != null)
                        {
                            // The matched entry is removed and added back to LVDatas; with no
                            // match, neither step runs.
                            LVDatas.Remove(removeData);
                        }
                        // 更新したデータを追加
                        if (updateData != null)
                        {
                            LVDatas.Add(updateData);
                        }
                    }
                    else if (ret == 1)
                    {
                        dialogResult = (int)ERROR_TYPE.ERROR_TYPE_RETRY;
                        message = (int)ERROR_MESSAGE_ID.MESSAGEID_112;
                        deleteTempFiles(removeFileList, ProgressDialogType.ImageClipWithExif);
                        ShowErrorDialog(dialogResult, message);
                    }
                    else if (ret == 2)
                    {
                        // For result 2, SaveRetry repeats the save and its own result picks the
                        // dialog: 0 success, ERROR_DISK_FULL the disk message, any other value no
                        // dialog here; the temporary files are deleted in every case.
                        result = SaveRetry(savefile, tmp_file, bakFile, removeFileList, ProgressDialogType.ImageClipWithExif, (int)ProCode.ANOTHER, isPreFile);
                        if (result == 0)
                        {
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_OK, (int)ERROR_MESSAGE_ID.MESSAGEID_08);
                        }
                        else if (result == ERROR_DISK_FULL)
                        {
                            ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_112);
                        }
                        deleteTempFiles(removeFileList, ProgressDialogType.ImageClipWithExif);
                    }
                    else
                    {
                        // For results other than 0, 1 and 2 the generic error is shown and the
                        // temporary files are not deleted here.
                        ShowErrorDialog(dialogResult, message);
                    }
                }
                else
                {
                    // A zero clip result is a failed cut: the temporary files are deleted and the
                    // generic error is shown.
                    deleteTempFiles(removeFileList, ProgressDialogType.ImageClipWithExif);
                    ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_32);
                }
            }


            // This runs after every outcome except the empty-name and path-length returns,
            // failures included.
            ProgressDialog_Status = 1;                       //保存終了
            ThumbnailBackgroundUpdate();                                     //変更：サムネイル背景の制御  
        }


        /// <summary>
        /// ⑧音楽付加ラジオボタンのイベント処理
        /// </summary>
        private void rbtnSoundAdd_Checked(object sender, RoutedEventArgs e)
        {
            delList.Clear();
            addList.Clear();
            LVData selectData = null;
            // In the edit tab the range is shown and painted at once; setThumbPosition below then
            // resets it to the whole clip and clears isSoundAddSelected.
            if (rbTagEdit.IsChecked == true)
            {
                rangeSlider1.Visibility = Visibility.Visible;

            }
            PrintSlider();
            Button_Click_Pause(null, null);//動画一時停止
            //MP4タグ編集のところで、スライダーの最終値を表示したい
            if (rbTagEdit.IsChecked != null)
            { 
                // A null IsChecked on rbTagEdit skips the reset entirely.
                if (((bool)rbTagEdit.IsChecked) && (sldPlay.Visibility == Visibility.Visible))
                {
                    setThumbPosition();
                }
            }

            //編集系ボタンの有効無効を設定
            SetEditFunEnable();
            //選択した機能のSubMenuを表示
            ShowEditSubX(3);

            // BGM,effect,tagedit,STILLCUT共通
            SetEditSubX(3);

            // The highlight marks are redrawn only when a list item is selected.
            selectData = listMediaLocal.SelectedItem as LVData;
            if (selectData != null)
            {
                // ハイライト情報表示
                ShowHighLightTags(selectData, System.IO.Path.Combine(((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path, selectData.Name), listMediaLocal.SelectedItems.Count);

            }
        }


        /// <summary>
        /// 音楽付加の[…]ボタン押下時の処理
        /// </summary>
        private void btnSoundAddSel_Click(object sender, RoutedEventArgs e)
        {
            // BGMフォルダのパスを取得
            string dirName = string.Empty;
            // The sample sound folder depends on the bitness of Windows: on 64-bit Windows the
            // 32-bit common files live under Program Files (x86).
            if (Environment.Is64BitOperatingSystem)
            {
                dirName = @"C:\Program Files (x86)\Common Files\Bellerio\Musics\KeyMission Utility\SampleBGM";
            }
            else
            {
                dirName = @"C:\Program Files\Common Files\Bellerio\Musics\KeyMission Utility\SampleBGM";
            }

            // BGMフォルダが無い場合
            if (false == Directory.Exists(dirName))
            {
                // Without the folder, the selection dialog opens with an empty folder and the
                // method returns, so no path, sound length, flag or button state is updated.
                EditSoundSlctPrivew edit = new EditSoundSlctPrivew(this, string.Empty);
                edit.Owner = this;
                edit.ShowDialog();
                return;
            }

            EditSoundSlctPrivew soundSlctPrivew = new EditSoundSlctPrivew(this, dirName);
            // The text from before the dialog is kept, so a different text afterwards counts as a
            // new choice.
            string soundName = txbSoundAddFile.Text;
            soundSlctPrivew.Owner = this;
            soundSlctPrivew.ShowDialog();
            // The path is built from the folder, the text box and .aac, so the text box holds the
            // name without its extension.
            mAddSoundFilePath = dirName + "\\" + txbSoundAddFile.Text + ".aac";

            // 収録時間初期化
            this.mlSoundTime = 0;
            // GetSoundTime gives 0 when the length cannot be read, so mlSoundTime then stays 0.
            long soundTime = GetSoundTime(mAddSoundFilePath);
            if (soundTime > 0)
            {
                this.mlSoundTime = soundTime; //KMUBGM の再生可能時間(ms)
            }

            // 音楽再生
            if (!(string.IsNullOrEmpty(txbSoundAddFile.Text)))
            {
                // With a sound chosen the player loads it; an empty choice reloads the player with
                // an empty path.
                MediaElementInit(mAddSoundFilePath);
            }
            else
            {
                MediaElementInit(string.Empty); //ファイル選択が空なら動画を開いた仕様の再生状態にする
            }

            // 編集ファイルが変わるかチェック
            if (!(string.IsNullOrEmpty(txbSoundAddFile.Text)))
            {
                // The flag is set only while the sound radio button is checked and the name has
                // changed; choosing the same sound again leaves the flag as it was.
                if ((rbtnSoundAdd.IsChecked == true) && (!(txbSoundAddFile.Text.Equals(soundName))))
                {
                    isSoundAddSelected = true;
                }
            }

            //選択後のBGMに修正が必要な場合はスライドバーを移動
            if (isSoundAddSelected) // BGMファイルを選択したのか
            {
                // Only in single-play mode (loop unchecked, see cbSoundLoop_Click) is the range
                // shortened to the sound.
                if (Soundtype == (int)SoundPlayType.SoundPlay_Shot)
                {
                    double lsrSliderValue = this.rangeSlider1.LowerSlider.Value;
                    double ursSliderValue = this.rangeSlider1.UpperSlider.Value;
                    // Example: lower 2000, upper 12000 and a sound of 5000 move the upper thumb to
                    // 7000. A sound of 10000 or more leaves posSliderValue at 0 and the range
                    // unchanged, as does a zero-length sound at lower 0.
                    double posSliderValue = 0;

                    // 選択区間内にBGMが収まるか判定
                    if (this.mlSoundTime < (long)(ursSliderValue - lsrSliderValue))
                    {
                        posSliderValue = lsrSliderValue + this.mlSoundTime; // 選択範囲開始位置 + BGM時間
                    }

                    if (0 < posSliderValue)
                    {
                        // 選択範囲の右左スライダーの位置を選択BGMの再生時間に合わせる
                        MoveRangeSliderThumb(1, posSliderValue);

                        if (rangeSlider1.Visibility == Visibility.Visible)
                        {
                            PrintSlider();
                        }
                    }
                }
            }

            // BGM編集実行ボタンON/OFF
            if (!(string.IsNullOrEmpty(txbSoundAddFile.Text)))
            {
                // Run is enabled whenever a sound name is present, and dimmed to 0.3 opacity
                // otherwise.
                btnSounAddRun.IsEnabled = true;
                btnSounAddRun.Opacity = 1.0;
            }
            else
            {
                btnSounAddRun.IsEnabled = false;
                btnSounAddRun.Opacity = 0.3;
            }
        }


        /// <summary>
        /// aac から Get Sound Time(ms)
        /// KMU BGM は再生時間（ms）×2/3 で登録
        /// </summary>
        /// <param name="sSoundFileName">aacファイル名</param>
        /// <returns>再生時間(ms)</returns>
        private long GetSoundTime(string sSoundFileName)
        {
            long lTime = 0;

            try
            {
                // ffmpeg is started by its bare name, so it must be found through the process's
                // normal executable search.
                Process proc = new Process();
                // ffmpegを直接起動する
                proc.StartInfo.FileName = "ffmpeg";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.RedirectStandardInput = false;
                proc.StartInfo.CreateNoWindow = true; // コンソールウィンドウを開かない
                // With only an input and no output, ffmpeg prints the stream information,
                // including the Duration line, to standard error; the quotes keep paths with
                // spaces in one argument.
                proc.StartInfo.Arguments = "-i \"" + sSoundFileName + "\"";

                proc.Start();
                // Standard error is read to the end before WaitForExit, so the child cannot block
                // on a full pipe while this method waits.
                string oStrings = proc.StandardError.ReadToEnd();
                proc.WaitForExit();
                proc.Close();

                System.Text.RegularExpressions.Regex re =
                    new System.Text.RegularExpressions.Regex("Duration: [0-9]{2}:[0-9]{2}:[0-9]{2}.[0-9]{2}",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                System.Text.RegularExpressions.Match durMatch = re.Match(oStrings);

                string durS = durMatch.ToString();
                string hourS = string.Empty;
                string minS = string.Empty;
                string secS = string.Empty;
                string msecS = string.Empty;
                float hour = 0;
                float min = 0;
                float sec = 0;
                float msec = 0;

                // Fixed offsets in the matched text "Duration: HH:MM:SS.cc": hours at 10, minutes
                // at 13, seconds at 16 and hundredths at 19. If nothing matched, durS is empty,
                // Substring throws, and the catch handles it as a failure.
                hourS = durS.Substring(10, 2);
                minS = durS.Substring(13, 2);
                secS = durS.Substring(16, 2);
                msecS = durS.Substring(19, 2);

                hour = float.Parse(hourS);
                min = float.Parse(minS);
                sec = float.Parse(secS);
                msec = float.Parse(msecS);

                sec = sec + msec / 100f;

                // Example: Duration: 00:01:23.45 gives 83.45 seconds, so lTime is 83450.
                lTime = (long)(((hour * 3600) + (min * 60) + sec) * 1000);

            }
            catch (Exception)
            {
                // On failure, lTime of -1 scales to -0.67 below and the cast to long truncates it
                // to 0, so callers see 0 rather than a negative value.
                lTime = -1;
                // エラーにしない
            }

            // Continuing the example, 83450 times 0.67 gives 55911 after truncation.
            return (long)(lTime * 0.67); // KMU BGM は実時間の2/3
        }



        /// <summary>
        /// ⑧音楽付加実行ボタンのクリックイベント処理
        /// </summary>
        private void btnSoundAddRun_Click(object sender, RoutedEventArgs e)
        {
            // 動画ファイル選択では選ばれない対策
            if (false == System.IO.File.Exists(SelectFileName))
            {
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                return;
            }
            if (string.IsNullOrEmpty(txbSoundAddFile.Text))
            {
                return;
            }

            // The preview player is stopped before the save dialog opens.
            MediaElementStop();
            string fileExtend = Path.GetExtension(mAddSoundFilePath).ToLower();
            string newName = string.Empty;

            GetFileNameBySaveFileDialog(selectFileName, ref newName, true, false, TypeSaveAsFile.FileName);     //保存するファイル名を決定
            if (!string.IsNullOrEmpty(newName))
            {
                // 時間指定
                long startTime = (long)rangeSlider1.LowerSlider.Value;
                // The range thumbs' values are passed as the start and end of the added sound.
                long endTime = (long)rangeSlider1.UpperSlider.Value;

                // 音楽付加プログレスダイアログの呼び出し
                int procRes = ProgressDialog(SelectFileName, newName, (int)EffectType.EFFECT_NORMAL, startTime, endTime, 0, ProgressDialogType.AddSound);
                // Here a result of 0 means success, while trimming compares with the named return
                // codes.
                if (procRes == 0)
                {
                    //エディット内容を戻す
                    isSoundAddSelected = false;
                    isCloseMainWindow = true;
                    ProgressDialog_Status = 1;

                    //WFからの呼び出しの場合はフォーカス設定
                    if (IsCallerWFMessage())
                    {
                        FocusControlAfterWithout();
                    }
                }
                else
                {
                    // On failure isSoundAddSelected stays set and isCloseMainWindow is cleared, so
                    // the chosen sound remains pending.
                    isSoundAddSelected = true;
                    isCloseMainWindow = false;
                    ProgressDialog_Status = 0;      //失敗にして終了
                }
                ThumbnailBackgroundUpdate();                                     //変更：サムネイル背景の制御  
                if (ProgressDialog_Status != 0)
                {
                    FocusControlAfterWithout(); //フォーカス設定
                    return;
                }
            }
            else
            {

                CommonSaveDialog_Status = 0;
            }
        }

        /// <summary>
        /// Works out how many times the sound must repeat to cover the range, then calls AddSound;
        /// returns AddSound's result, or -1 after showing an error if it throws.
        /// </summary>
        private int soundAddRun(string newName, long lStartTime, long lEndTime)
        {
            // 音楽ファイル
            string sMusicFile = this.mAddSoundFilePath;

            // 繰り返し数 N
            int nLoopNum = 1;

            int ret = -1;
            // The checkbox is read through its Dispatcher, so this method can be called from a
            // non-UI thread. A null IsChecked counts as unchecked, which means a single pass, as
            // does a sound whose length is unknown (0).
            if (this.mlSoundTime > 0 && this.cbSoundLoop.Dispatcher.Invoke(
                new Func<bool?>(() => { return this.cbSoundLoop.IsChecked; })).GetValueOrDefault())
            {
                // ループボタンが押されていたら繰り返し数 N を計算する
                long wkTime = lEndTime - lStartTime - 1;
                // Example: start 0, end 10001 and a sound of 3000 give wkTime 10000; 10000 / 3000
                // is 3 with a remainder of 1000, so the count rounds up to 4 passes.
                long lOverTime = wkTime / this.mlSoundTime;
                if (wkTime % this.mlSoundTime != 0)
                {
                    lOverTime++;
                }
                nLoopNum = (int)lOverTime;
            }

            try
            {
                // Any exception from AddSound is turned into the generic error dialog and a result
                // of -1.
                ret = AddSound(nLoopNum, lStartTime, lEndTime, sMusicFile, newName);
            }
            catch (Exception)
            {
                ShowErrorDialog((int)ERROR_TYPE.ERROR_TYPE_RETRY, (int)ERROR_MESSAGE_ID.MESSAGEID_32);
                ret = -1;
            }
            return ret;
        }


        /// <summary>
        /// Sound loop check box: a looped sound no longer limits the range to the sound's length
        /// (RangeSlider limits it only for SoundPlay_Shot).
        /// </summary>
        private void cbSoundLoop_Click(object sender, RoutedEventArgs e)
        {
            // Soundtype is read by btnSoundAddSel_Click, where only SoundPlay_Shot shortens the
            // range to the sound's length.
            Soundtype = (cbSoundLoop.IsChecked == true) ? (int)SoundPlayType.SoundPlay_Loop : (int)SoundPlayType.SoundPlay_Shot;
        }


        /// <summary>
        /// ⑨エフェクト付加ラジオボタンのイベント処理
        /// </summary>
        private void rbtnEffectAdd_Checked(object sender, RoutedEventArgs e)
        {
            delList.Clear();
            addList.Clear();
            LVData selectData = null;
            if (rbTagEdit.IsChecked == true)
            {
                rangeSlider1.Visibility = Visibility.Visible;

            }
            PrintSlider();
            Button_Click_Pause(null, null);//動画一時停止
            // The effect kind is cleared, so the next choice in btnEffectAddSel_Click counts as a
            // change.
            txbEffectAddKind.Text = string.Empty;
            //MP4タグ編集のところで、スライダーの最終値を表示したい
            if (rbTagEdit.IsChecked != null)
            {
                if (((bool)rbTagEdit.IsChecked) && (sldPlay.Visibility == Visibility.Visible))
                {
                    isSoundAddSelected = false; //BGMの選択フラグを初期化する
                    setThumbPosition();
                }
            }

            //編集系ボタンの有効無効を設定
            SetEditFunEnable();
            //選択した機能のSubMenuを表示
            ShowEditSubX(4);

            // BGM,effect,tagedit,STILLCUT共通
            SetEditSubX(4);

            selectData = listMediaLocal.SelectedItem as LVData;

            if (selectData != null)
            {
                // ハイライト情報表示
                ShowHighLightTags(selectData, System.IO.Path.Combine(((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path, selectData.Name), listMediaLocal.SelectedItems.Count);

            }
        }


        /// <summary>
        /// ⑨エフェクト付加 […]ボタン押下時処理
        /// </summary>
        private void btnEffectAddSel_Click(object sender, RoutedEventArgs e)
        {

            // The kind from before the dialog is kept, so a different text afterwards sets
            // isEffectSelected.
            string sTmpKind = txbEffectAddKind.Text;
            EditEffectSlctPrivew view = new EditEffectSlctPrivew(this);
            view.Owner = this;
            bool? ret = view.ShowDialog();

            // 編集内容が変わるかチェック
            if (!(string.IsNullOrEmpty(txbEffectAddKind.Text)))
            {
                if (!(txbEffectAddKind.Text.Equals(sTmpKind)))
                {
                    isEffectSelected = true;
                }
            }

            // Run is enabled only when an effect kind is present and the effect radio button is
            // checked; otherwise it is disabled and dimmed.
            if ((!(string.IsNullOrEmpty(txbEffectAddKind.Text))) &&
                ((rbtnEffectAdd.IsChecked == true)))
            {
                btnEffectAddRun.IsEnabled = true;
                btnEffectAddRun.Opacity = 1.0;
            }
            else
            {
                btnEffectAddRun.IsEnabled = false;
                btnEffectAddRun.Opacity = 0.3;
            }
        }



        /// <summary>
        /// ⑨エフェクト付加実行ボタンのクリックイベント処理
        /// </summary>
        private void btnEffectAddRun_Click(object sender, RoutedEventArgs e)
        {
            // 動画ファイル選択では選ばれない対策
            if (false == System.IO.File.Exists(SelectFileName))
            {
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                return;
            }
            if (string.IsNullOrEmpty(txbEffectAddKind.Text))
            {
                return;
            }
            string newName = string.Empty;
            GetFileNameBySaveFileDialog(selectFileName, ref newName, true, false, TypeSaveAsFile.FileName);
            if (!string.IsNullOrEmpty(newName))
            {
                long startTime = (long)rangeSlider1.LowerSlider.Value;
                long endTime = (long)rangeSlider1.UpperSlider.Value;

                // エフェクト付加プログレスダイアログの呼び出し
                int procRes = ProgressDialog(SelectFileName, newName, Effecttype, startTime, endTime, 0, ProgressDialogType.AddEffect);
                // The chosen Effecttype and the range go to ProgressDialog; 0 is success, and any
                // failure keeps isEffectSelected set.
                if (procRes == 0)
                {
                    isEffectSelected = false;
                    isCloseMainWindow = true;
                    ProgressDialog_Status = 1;
                }
                else
                {
                    isEffectSelected = true;
                    isCloseMainWindow = false;
                    ProgressDialog_Status = 0;      //失敗にして終了
                }
                // Unlike trimming and sound, no focus is set after the thumbnail update.
                ThumbnailBackgroundUpdate();                     //サムネイル背景制御 
            }
        }


        /// <summary>
        /// Save-for-YouTube radio button: shows its sub-menu.
        /// </summary>
        private void rbtnSaveYoutube_Checked(object sender, RoutedEventArgs e)
        {
            // Number 6 is the YouTube sub-menu; ChangeEditSub hides the range for it.
            ChangeEditSub(6);
        }


        /// <summary>
        /// Save-for-YouTube button of the edit tab: the same save as the File menu item.
        /// </summary>
        private void btnSaveYoutube_Click(object sender, RoutedEventArgs e)
        {
            // The click is forwarded with its own sender and arguments.
            miSaveForYouTube_Click(sender, e);
        }


        #region  動画編集1.1対応Script移動
        private void rctProcBar_SizeChanged(object sender, RoutedEventArgs e)
        {
            // Each size change of rctProcBar sends the current effect information again.
            SendEffectInformation();
        }

        private void SendEffectInformation()
        {
            // エフェクト情報
            if (txbEffectAddKind.Text == string.Empty || txbSoundAddFile.Text == null)
            {
                // Nothing is sent without an effect kind; the second test checks the sound text
                // for null.
                return;
            }

            // An effecttype of EFFECT_NORMAL means there is no effect to send.
            if (effecttype == (int)EffectType.EFFECT_NORMAL)
            {
                return;
            }

            // The effect is sent with the range thumbs' values and the play position lPos.
            long lStartTime = (long)rangeSlider1.LowerSlider.Value;
            long lEndTime = (long)rangeSlider1.UpperSlider.Value;

            setEffectInfo(Effecttype, lStartTime, lEndTime, lPos);
        }
        #endregion
        #region ハイライト編集

        /// <summary>
        /// ⑮ハイライト編集の処理
        /// 右側（編集）ボタンを押して選択されたときの処理
        /// </summary>
        private void rbtnHighlightEdit_Checked(object sender, RoutedEventArgs e)
        {

            delList.Clear();
            addList.Clear();
            Button_Click_Pause(null, null);//動画一時停止

            // Highlight editing works on single frames, so the range slider and its painted
            // rectangle are removed.
            rangeSlider1.Visibility = Visibility.Hidden;  //ハイライト編集等ではスライダーバーのスライダーを非表示状態に

            Rectangle trace1 = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;       //最終的にスライダの左側を塗りつぶすRect(プログレスバー)
            trace1.Width = 0;

            //編集系ボタンの有効無効を設定
            SetEditFunEnable();
            //選択した機能のSubMenuを表示
            ShowEditSubX(5);

            SetEditSubX(5);
            SetHighlightButton();       //ADD/DELボタン

            foreach (TagCanvas oldTagCanvas in highLightListTags)
            {
                // Old marks are taken off GridSlideArea first; the list itself is cleared only
                // when an item is selected, and ShowHighLightTags resets it again.
                GridSlideArea.Children.Remove(oldTagCanvas);
            }

            // ハイライト情報表示
            LVData selectData = listMediaLocal.SelectedItem as LVData;

            if (selectData != null)
            {
                highLightListTags.Clear();
                ShowHighLightTags(selectData, System.IO.Path.Combine(((BindDirectory)ListFolderLocal.DirectoryTree.SelectedItem).Path, selectData.Name), listMediaLocal.SelectedItems.Count);
            }

            //リストの中にタグがあり、スライドバーを最終フレームまで移動後、ADD⇒DELボタンに変わる為、初期表示がDELボタンになってしまう
            long lastFrameNum = msec2Frame(lMovieTime);
            // msec2Frame(lMovieTime) gives the last frame; DEL is shown only for a tag at lPos
            // that does not lie beyond that frame, which overrides what SetHighlightButton chose
            // earlier.
            if (highLightListTags.Any(a => a.LPos == lPos && !(a.FrameNumber > lastFrameNum)))
            {
                btnHighlightADD.Visibility = System.Windows.Visibility.Hidden;
                btnHighlightDEL.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnHighlightADD.Visibility = System.Windows.Visibility.Visible;
                btnHighlightDEL.Visibility = System.Windows.Visibility.Hidden;
            }
        }


        /// <summary>
        /// ハイライト編集（ADD/DEL）ボタンの表示状態を切り替える
        /// </summary>
        private void SetHighlightButton()
        {

            //リストの先頭にタグがあり、かつスライドバーが先頭にある場合
            if (highLightListTags.Count > 0 && highLightListTags[0].LPos == 0 && sldPlay.Value == 0)
            {
                // Only the first tag is tested, so DEL is chosen here only when that tag and the
                // play slider are both at 0.
                btnHighlightADD.Visibility = System.Windows.Visibility.Hidden;
                btnHighlightDEL.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnHighlightADD.Visibility = System.Windows.Visibility.Visible;
                btnHighlightDEL.Visibility = System.Windows.Visibility.Hidden;
            }

        }

        /// <summary>
        /// ファイル取得する際のハイライトの分類処理、および不正ハイライト修正。
        /// 不正ハイライトをファイルから読み込んできた場合の修正処理。
        /// </summary>
        private void ShowHighLightTags(LVData selectData, string selectFileName, int selectCount)
        {
            double sldWidth, left;
            // 表示する択がなければ存在しない
            if (selectCount == 0)
            {
                // With nothing selected, the existing marks are left as they are.
                return;
            }

            // The marks are cleared so that the rebuilt list does not hold duplicates.
            resetTagsList();            //リセット処理を入れる

            // 選択したファイルと前回参照したファイルの比較
            if (selectFileName != lastFilePath)
            {
                // Switching to another file drops the pending additions and deletions; for the
                // same file they are kept and reapplied below.
                lastFilePath = selectFileName;
                delList.Clear();
                addList.Clear();
            }

            HLTG_ATOM highLightData = new HLTG_ATOM();
            //タグのフレームデータを取得
            //(フレーム位置のリストを入れるuint配列, 動画の総フレーム数)
            uint[] retList = new uint[100];     //結果のUint配列
            // retList has room for 100 frame numbers; GetHighLightsFromMedia fills it, writes the
            // total frame count to frameMax, and returns the tag count, where zero or less counts
            // as no tags.
            uint frameMax = 0;
            int totalTag = GetHighLightsFromMedia(selectFileName, retList, ref frameMax);
            //動画の総フレームフレーム数がframeMaxに代入される。

            if (totalTag <= 0)
            {
                highLightData.TotalTags = 0;
            }
            else
            {
                highLightData.TotalTags = totalTag; //現在格納されているラベル数  
            }
            // The tags as read from the file, against which IsEditHighLightTag detects an edit
            originalData = retList.Take(highLightData.TotalTags).Select(a => ChangeFrameNumToSldValue(a)).ToList();
            // originalData, built just above, holds the file's tags as slider values through
            // ChangeFrameNumToSldValue; totalFrame, set below, is shared with
            // btnHighlightEdit_Click and updateDisplayHighlightTags.
            IsOriginalHasTag = highLightData.TotalTags > 0;

            //ハイライト編集(ADD/DELボタン)のボタンの有効無効を設定
            SetHighlightGenEnabled();
            //動画の総フレーム数の保存。
            totalFrame = frameMax;

            //1個もないとき
            if (highLightData.TotalTags == 0)
            {
                resetTagsList();
            }

            // Marks are placed at slider width times frame over total frames: with a width of 500,
            // frame 300 of 1500 sits at 100.
            sldWidth = sldPlay.ActualWidth - 0;

            //現在格納されているラベルのループ
            for (int index = 0; index < highLightData.TotalTags; index++)
            {
                //TagCanvas生成
                TagCanvas capTag = new TagCanvas(this, index);

                //sldPlayの幅 * 格納値 / タグの総フレーム数 + スライダーの左側の空間
                left = sldWidth * retList[index] / frameMax + 0;
                //タグの左端の座標     
                capTag.setLeft(left);
                //タグの情報(index番目)にフレーム数を格納
                capTag.FrameNumber = retList[index];
                //タグの情報(index番目)にラベルの現在位置を格納
                capTag.LPos = ChangeFrameNumToSldValue(retList[index]);

                // 削除対象かどうかチェックする
                if (!delList.Contains(capTag.FrameNumber) || highLightListTags.Contains(capTag))
                {
                    // A file tag whose frame is in delList is skipped, so a deletion made earlier
                    // for this file stays in effect.
                    GridSlideArea.Children.Add(capTag);        //capTag(TagCanvas型)をslider操作の場所に追加
                    highLightListTags.Add(capTag);             //capTagをスライダーの下にある丸いやつにする
                }
            }

            // 追加リストを表示する
            addList.ForEach(a =>
            {
                // Frames from addList are appended after the file's tags, each taking the current
                // count as its index.
                TagCanvas capTag = new TagCanvas(this, highLightListTags.Count);
                //sldPlayの幅 * 格納値 / タグの総フレーム数 + スライダーの左側の空間
                left = sldWidth * a / frameMax + 0;
                capTag.setLeft(left);
                capTag.FrameNumber = a;
                capTag.LPos = ChangeFrameNumToSldValue(a);

                GridSlideArea.Children.Add(capTag);        //capTag(TagCanvas型)をslider操作の場所に追加
                highLightListTags.Add(capTag);             //capTagをスライダーの下にある丸いやつにする
            });

            // ADD is the default; DEL is chosen when a tag lies on the play position's frame, and
            // the list is then sorted by frame.
            btnHighlightADD.Visibility = System.Windows.Visibility.Visible;
            btnHighlightDEL.Visibility = System.Windows.Visibility.Hidden;
            //フレームの位置がホーム位置と等しい場合のボタン切り替えとListの順序変更
            foreach (TagCanvas tagHighLight in highLightListTags)
            {
                if (tagHighLight.FrameNumber == ChangeSldValueToFrameNum(lPos))
                {
                    // Sorting assigns a new list to highLightListTags; the loop goes on
                    // enumerating the list it started with.
                    highLightListTags = highLightListTags.OrderBy(o => o.FrameNumber).ToList();
                    btnHighlightADD.Visibility = System.Windows.Visibility.Hidden;
                    btnHighlightDEL.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Removes each mark from GridSlideArea and then empties the list; both steps are needed,
        /// or marks would stay on screen without being tracked.
        /// </summary>
        public void resetTagsList()
        {
            foreach (TagCanvas canvus in highLightListTags)
            {
                GridSlideArea.Children.Remove(canvus);
            }
            highLightListTags.Clear();

        }

        /// <summary>
        /// Moves the tag marks to their frames after the play slider changed its width.
        /// </summary>
        private void updateDisplayHighlightTags()
        {
            // No movie's tags read yet
            if (totalFrame == 0)
            {
                // totalFrame stays 0 until ShowHighLightTags has read a movie's frame count, which
                // also avoids dividing by zero frames.
                return;
            }
            foreach (TagCanvas tag in highLightListTags)
            {
                // Same scaling as in ShowHighLightTags, so the marks keep their frames when the
                // slider's width changes.
                tag.setLeft(sldPlay.ActualWidth * tag.FrameNumber / totalFrame);
            }
        }



        /// <summary>
        /// ⑮ハイライト編集の処理
        /// ハイライト編集(ADD/DELボタン)がクリックされたときのイベント処理
        /// </summary>
        private void btnHighlightEdit_Click(object sender, RoutedEventArgs e)
        {
            // The flag is recomputed by IsEditHighLightTag at the end of both the delete and the
            // add branch; only the return at the maximum count leaves it set to true.
            isFirstEditHighlight = true;    //ハイライト編集をしたことを示すフラグを立てる
            //lPos : 再生位置をセットする[msec] 初期値 0
            //sldPlay.value : 再生位置
            lPos = (long)sldPlay.Value;
            // Tags are matched by frame number, so any play position within the same frame toggles
            // that tag.
            uint selectedFrameNum = ChangeSldValueToFrameNum(lPos);

            //既存のものと現在のスライダーの位置と同じものを探す
            foreach (TagCanvas oldTag in highLightListTags)
            {
                //現在の再生位置と一致するフレームがあったら(すでにハイライトとして登録されていたら)削除の機能を動かす
                if (oldTag.FrameNumber == selectedFrameNum)
                {
                    // A deletion is recorded in delList so that a redraw of the same file drops
                    // the file's tag; a frame added in this session is also taken out of addList.
                    delList.Add(oldTag.FrameNumber);

                    //一致したハイライトポイントを削除し、一からソートし直し。
                    GridSlideArea.Children.Remove(oldTag);
                    highLightListTags.Remove(oldTag);
                    highLightListTags = highLightListTags.OrderBy(o => o.FrameNumber).ToList();  //LINQで昇順に並び替え
                    btnHighlightADD.Visibility = System.Windows.Visibility.Visible;
                    btnHighlightDEL.Visibility = System.Windows.Visibility.Hidden;
                    if (addList.Contains(oldTag.FrameNumber))
                    {
                        addList.Remove(oldTag.FrameNumber);
                    }

                    // 初期状態に対してのチェック
                    IsEditHighLightTag();
                    // The loop must stop here because highLightListTags has just been changed.
                    return;
                }
            }

            //既に最大数のハイライトポイントが存在していたら
            if (highLightListTags.Count >= HighLightCountMax)
            {
                // At HighLightCountMax nothing is added and no message is shown.
                return;
            }

            //新規ハイライト登録処理
            int idx = -1;
            // Both branches give the current count as the new index.
            if (highLightListTags.Count <= 0)
            {
                idx = 0;
            }
            else
            {
                idx = highLightListTags.Count;
            }
            //新規リストの作成
            TagCanvas newTag = new TagCanvas(this, idx);

            newTag.FrameNumber = selectedFrameNum;
            double sldWidth = (int)sldPlay.ActualWidth - 0;         //スライダ自体の大きさ
            // Same scaling as in ShowHighLightTags, using the frame count stored in totalFrame.
            double left = sldWidth * newTag.FrameNumber / totalFrame + 0;
            //既存の処理の踏襲（左端の座標）
            newTag.setLeft(left);
            //キャンパス左端を原点とするスライダー上の位置
            newTag.LPos = (uint)lPos;

            // The LPos just set is the raw play position lPos, while tags read from the file take
            // ChangeFrameNumToSldValue of their frame.
            GridSlideArea.Children.Add(newTag);        //newTagをスライダーの下にある丸いやつにする
            highLightListTags.Add(newTag);
            highLightListTags = highLightListTags.OrderBy(o => o.FrameNumber).ToList();  //LINQで昇順に並び替え
            btnHighlightDEL.Visibility = System.Windows.Visibility.Visible;
            btnHighlightADD.Visibility = System.Windows.Visibility.Hidden;

            // addList holds each frame only once.
            if (!addList.Contains(newTag.FrameNumber))
            {
                addList.Add(newTag.FrameNumber);
            }
            IsEditHighLightTag();
        }

        /// <summary>
        /// 編集の判定処理
        /// ハイライトが初期状態から変更されたか判定する
        /// </summary>
        private void IsEditHighLightTag()
        {
            // ハイライトが変更されたか判定
            isFirstEditHighlight = false;

            // Any difference in count is an edit; for example, one deleted tag out of three gives
            // 2 against 3.
            if (highLightListTags.Count() != originalData.Count)
            {
                isFirstEditHighlight = true;
                return;
            }

            // Otherwise each tag's LPos must appear in originalData: originals 1000 and 5000
            // against tags at 1000 and 6000 have equal counts, but 6000 is missing, so the tags
            // count as edited.
            highLightListTags.ToList().ForEach(a =>
            {
                if (!originalData.Contains(a.LPos))
                {
                    isFirstEditHighlight = true;
                }
            });
        }


        /// <summary>
        /// Highlight-movie radio button: shows its sub-menu.
        /// </summary>
        private void rbtnHighlightGen_Checked(object sender, RoutedEventArgs e)
        {
            ChangeEditSub(7);
            // The length that "continue without saving" goes back to; nothing is pending yet
            ComboItemMemo = cbxHighlightTime.SelectedItem as ComboBoxItem;
            // Entering the sub-menu leaves no highlight-movie edit pending.
            isFirstEditHighlightGen = false;
        }


        /// <summary>
        /// A length chosen from the drop-down: a length other than the remembered one is an edit
        /// pending until the movie is generated.
        /// </summary>
        private void cbxHighlightLen_DropDownClosed(object sender, EventArgs e)
        {
            // The items are compared by reference, and an edit is pending only while the
            // highlight-movie radio button is checked.
            isFirstEditHighlightGen = (rbtnHighlightGen.IsChecked == true) && (cbxHighlightTime.SelectedItem != ComboItemMemo);
        }


        /// <summary>
        /// A length changed with the drop-down closed (keys, "continue without saving") is judged
        /// the same way; while it is open the choice is judged when it closes.
        /// </summary>
        private void cbxHighlightTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While the drop-down is open the check is left to DropDownClosed, so it runs once per
            // choice.
            if (!cbxHighlightTime.IsDropDownOpen)
            {
                cbxHighlightLen_DropDownClosed(sender, e);
            }
        }


        /// <summary>
        /// Generate button: writes the highlight movie through the progress dialog.
        /// </summary>
        private void btnHighlightGen_Click(object sender, RoutedEventArgs e)
        {
            if (false == System.IO.File.Exists(SelectFileName))
            {
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                return;
            }

            // Length in minutes: c1, c3, c5
            int marginMin = 1;
            // c3 gives 3 minutes and c5 gives 5; any other selection, including none, keeps 1.
            if (cbxHighlightTime.SelectedItem == c3)
            {
                marginMin = 3;
            }
            else if (cbxHighlightTime.SelectedItem == c5)
            {
                marginMin = 5;
            }

            string newName = string.Empty;
            GetFileNameBySaveFileDialog(selectFileName, ref newName, true, false, TypeSaveAsFile.FileName);
            if (!string.IsNullOrEmpty(newName))
            {
                // Start and end are passed as 0, and the length in minutes goes in the argument
                // that the range-based runs pass as 0.
                int procRes = ProgressDialog(SelectFileName, newName, (int)EffectType.EFFECT_NORMAL, 0, 0, marginMin, ProgressDialogType.GenerateHighlightTagVideo);
                if (procRes == 0)
                {
                    // The generated length becomes the remembered one
                    ComboItemMemo = cbxHighlightTime.SelectedItem as ComboBoxItem;
                    isFirstEditHighlightGen = false;
                    isCloseMainWindow = true;
                    ProgressDialog_Status = 1;
                }
                else
                {
                    // On failure, the remembered length and isFirstEditHighlightGen stay as they
                    // were, so the chosen length remains pending.
                    isCloseMainWindow = false;
                    ProgressDialog_Status = 0;
                }
                ThumbnailBackgroundUpdate();
            }
            else
            {
                CommonSaveDialog_Status = 0;
            }
        }
        #endregion

    }
    #endregion
}
