/*
 * Stops a recording of the player view and saves it, runs edit jobs behind a progress window, and
 * turns player controls on and off. btnRECStart_Click disables most controls, sets isRecording and
 * calls RecClipStart. The stop button goes through ChangePauseVideo to PauseRECStop, which undoes
 * those changes, asks for a file name and calls ProgressDialog. ProgressDialog runs the chosen job
 * (trim, sound, effect, highlight tags, YouTube tag, image clip or recording stop) on a
 * BackgroundWorker into a temp file. saveFile or selectFileOverWrite then moves that file into
 * place with a backup, and deleteTempFiles removes the leftovers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using KeyMissionUtility.Util;
using KeyMissionUtility.Common.Enums;
using Application = System.Windows.Application;
using ListView = System.Windows.Controls.ListView;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using System.Windows.Markup;

namespace KeyMissionUtility.View
{
    public partial class MainWindowView : Window, IComponentConnector
    {
        #region private function
        /// <summary>
        /// Undoes what btnRECStart_Click disabled and asks for a target name. With a name, the
        /// recording is saved through ProgressDialog. Without one, RecClipStop runs with an empty
        /// name instead. In both cases the REC button, the timer and the highlight tags are reset
        /// afterwards.
        /// </summary>
        private void PauseRECStop(string oldFileName)
        {
            // btnRECStop_Click passes null, so the selected file's name becomes the dialog's
            // starting name. If SelectFileName is empty too, oldFileName stays null or empty.
            if (oldFileName == null || oldFileName.Equals(string.Empty))
            {
                if (!SelectFileName.Equals(string.Empty))
                {
                    oldFileName = SelectFileName;
                }
            }

            IsCapturing = false;
            setTagSettingIsEnabled(true);

            rbSpeed1_2.IsEnabled = true;
            rbSpeed1_1.IsEnabled = true;
            rbSpeed2_1.IsEnabled = true;
            rbSpeed5_1.IsEnabled = true;
            rbSpeed1_2.Opacity = 1;
            rbSpeed1_1.Opacity = 1;
            rbSpeed2_1.Opacity = 1;
            rbSpeed5_1.Opacity = 1;


            isRecording = false;

            btnPlayRepeat.IsEnabled = true;

            // With a device connected, btnRECStart_Click disabled both the camera and local
            // radios, so both are enabled again. Otherwise only the local radio was touched.
            if (m_bConnectDevice)
            {
                // キーミッション機種
                radioCamera.IsEnabled = true;
                radioLocal.IsEnabled = true;
            }
            else
            {
                // 端末機種
                radioLocal.IsEnabled = true;
            }
            // DisableCanvas was made visible at REC start and is hidden again here.
            DisableCanvas.Visibility = Visibility.Hidden;


            SetRbTagEditEnabled(true);
            setTagSettingIsEnabled(true);
            // The size and screen buttons, disabled at REC start, come back only while sldZoom is
            // enabled. Otherwise they stay off.
            if (sldZoom.IsEnabled)
            {
                SizeEnable();
                ScreenEnable();
            }
            btnFullScrnBack.IsEnabled = true;
            btnFullScreen.IsEnabled = true;

            MenuItemFile.IsEnabled = true;
            MenuItemInfo.IsEnabled = true;

            string fileName = string.Empty;
            // fileName is filled by ref. If it is still empty after the call, no save takes place.
            this.GetFileNameBySaveFileDialog(oldFileName, ref fileName, false, false, TypeSaveAsFile.Video);

            int result = 0;

            if (!string.IsNullOrEmpty(fileName))
            {
                // A result of 0 sets isCloseMainWindow and ProgressDialog_Status to 1. Any other
                // result sets isCloseMainWindow to false and ProgressDialog_Status to 0, replacing
                // the value ProgressDialog set on entry.
                result = ProgressDialog(oldFileName, fileName, (int)EffectType.EFFECT_NORMAL, 0, 0, 0,
                                ProgressDialogType.RecClipStop);
                if (result == 0)
                {
                    this.isCloseMainWindow = true;
                    this.ProgressDialog_Status = 1;
                }
                else
                {
                    this.isCloseMainWindow = false;
                    this.ProgressDialog_Status = 0;
                }
                // The thumbnails are refreshed after every save attempt, whatever the result.
                ThumbnailBackgroundUpdate();
            }
            else
            {
                CommonSaveDialog_Status = 0;
                // The recording is still stopped, with an empty output name, on the thread pool,
                // so this method does not wait for it.
                Task.Run(() =>
                {
                    RecClipStop(string.Empty);
                });

            }

            btnRECStart.Visibility = Visibility.Visible;
            btnRECStop.Visibility = Visibility.Hidden;
            // The recording time is reset to 0 and the label redrawn from it.
            mlRecTime = 0;
            recTimeShow(mlRecTime);

            // Highlight tags are redrawn only when exactly one item is selected in the list that
            // matches the checked radio.
            if (radioLocal.IsChecked.Value)
            {
                if (listMediaLocal.SelectedItems.Count == 1)
                {
                    LVData lvd = (LVData)listMediaLocal.SelectedItems[0];
                    this.ShowHighLightTags(lvd, SelectFileName,
                            listMediaLocal.SelectedItems.Count);
                }
            }
            else
            {
                if (listMediaCamera.SelectedItems.Count == 1)
                {
                    LVData lvd = (LVData)listMediaCamera.SelectedItems[0];

                    this.ShowHighLightTags(lvd, SelectFileName,
                            listMediaCamera.SelectedItems.Count);
                }
            }
            return;
        }

        /// <summary>
        /// Pauses the movie; while the view is recorded, the recording is then stopped and saved
        /// (PauseRECStop, where a null name stands for the shown file).
        /// </summary>
        private void ChangePauseVideo(string oldFileName)
        {
            // The pause handler is called directly with a null sender and null args. The
            // stop-and-save step runs only while a recording is active.
            Button_Click_Pause(null, null);
            if (isRecording)
            {
                PauseRECStop(oldFileName);
            }
        }

        #region Player controls on and off
        private void ZoomEnable()
        {
            sldZoom.IsEnabled = true;
            btnZoomIn.IsEnabled = true;
            btnZoomOut.IsEnabled = true;
        }

        private void ZoomDisable()
        {
            sldZoom.IsEnabled = false;
            btnZoomIn.IsEnabled = false;
            btnZoomOut.IsEnabled = false;
        }

        /// <summary>
        /// The move buttons and the position guide, which turns the view too.
        /// </summary>
        private void MoveEnable()
        {
            btnMoveDefault.IsEnabled = true;
            btnMoveUp.IsEnabled = true;
            btnMoveDown.IsEnabled = true;
            btnMoveLeft.IsEnabled = true;
            btnMoveRight.IsEnabled = true;
            GridGuide.IsEnabled = true;
        }

        private void MoveDisable()
        {
            btnMoveDefault.IsEnabled = false;
            btnMoveUp.IsEnabled = false;
            btnMoveDown.IsEnabled = false;
            btnMoveLeft.IsEnabled = false;
            btnMoveRight.IsEnabled = false;
            GridGuide.IsEnabled = false;
        }

        /// <summary>
        /// SizeEnable is called from PauseRECStop and SizeDisable from btnRECStart_Click. Both
        /// change only IsEnabled.
        /// </summary>
        private void SizeEnable()
        {
            btnSize4x3.IsEnabled = true;
            btnSize16x9.IsEnabled = true;
        }

        private void SizeDisable()
        {
            btnSize4x3.IsEnabled = false;
            btnSize16x9.IsEnabled = false;
        }

        private void ScreenEnable()
        {
            btnNormalScreen.IsEnabled = true;
            btnSplitScreen.IsEnabled = true;
        }

        private void ScreenDisable()
        {
            btnNormalScreen.IsEnabled = false;
            btnSplitScreen.IsEnabled = false;
        }

        private void SphereEnable()
        {
            chkChangeSphere.IsEnabled = true;
        }

        private void SphereDisable()
        {
            chkChangeSphere.IsEnabled = false;
        }

        /// <summary>
        /// The frame step buttons (back and forward).
        /// </summary>
        private void ForRewardEnable()
        {
            btnReward.IsEnabled = true;
            btnForward.IsEnabled = true;
        }

        private void ForRewardDisable()
        {
            btnReward.IsEnabled = false;
            btnForward.IsEnabled = false;
        }

        /// <summary>
        /// Recording is offered only while a 360 movie plays (Button_Click_Play).
        /// </summary>
        private void RECStartDisable()
        {
            btnRECStart.IsEnabled = false;
            btnRECStart.Opacity = 0.3;
            lbRecTime.Opacity = 0.3;
        }

        /// <summary>
        /// The File menu's Save for YouTube.
        /// </summary>
        private void YouTubeMenuDisable()
        {
            MenuYouTubeEnabledChanged(false);
        }
        #endregion

        /// <summary>
        /// Runs the job chosen by Type on a BackgroundWorker while the modal Progress window is
        /// shown. The job writes to tmpFileName, and saveFile then moves the result to newName,
        /// keeping the previous file at bakName. Returns -2 on failure or cancel and
        /// ERROR_DISK_FULL when the check reports a full disk. Otherwise it returns the job's own
        /// result, or saveFile's result 1 or SaveRetry's result.
        /// </summary>
        private int ProgressDialog(string oldName, string newName, int Effecttype,
                                    long lStartTime, long lEndTime, int margin_min,
                                    ProgressDialogType Type)
        {
            bool IsCancelClick = false;
            // Set to 3 on entry. PauseRECStop overwrites it with 1 or 0 once the call returns.
            this.ProgressDialog_Status = 3;
            string newFileName = Path.GetFileName(newName);
            string oldFileName = Path.GetFileName(oldName);
            string outputDir = Path.GetDirectoryName(newName);
            string bakName = string.Empty;
            string tmpFileName = string.Empty;
            // A recording stop writes into g_TempOutputThumbPath under the bare new name. Edit
            // jobs write into g_TempOutputPath with ".filePath" appended. For newName
            // "D:\\M\\a.mp4" and oldName "C:\\x\\b.mp4", an edit job uses
            // g_TempOutputPath\\a.mp4.filePath as the temp file and g_TempOutputPath\\b.mp4.bak as
            // the backup. Any other Type leaves both names empty.
            switch (Type)
            {
                case ProgressDialogType.RecClipStop:
                    tmpFileName = g_TempOutputThumbPath + "\\" + newFileName;
                    bakName = g_TempOutputThumbPath + "\\" + oldFileName + ".bak";
                    break;
                case ProgressDialogType.AddEffect:
                case ProgressDialogType.TrimMovie:
                case ProgressDialogType.AddSound:
                case ProgressDialogType.AddHighlightTags:
                case ProgressDialogType.GenerateHighlightTagVideo:
                    tmpFileName = g_TempOutputPath + "\\" + newFileName
                                                    + ".filePath";
                    bakName = g_TempOutputPath + "\\" + oldFileName + ".bak";

                    break;
                case ProgressDialogType.SaveYouTubeTag:
                    tmpFileName = g_TempOutputPath + "\\" + newFileName
                                                    + ".filePath";
                    bakName = g_TempOutputPath + "\\" + oldFileName + ".bak";
                    outputDir = Path.GetDirectoryName(newName);
                    break;
                case ProgressDialogType.ImageClipRectWithExif:
                    tmpFileName = g_TempOutputPath + "\\" + newFileName;
                    bakName = g_TempOutputPath + "\\" + oldFileName + ".bak";
                    break;
                default:
                    break;
            }

            // The temp file and the backup are listed together, so one deleteTempFiles call clears
            // both after success, failure or cancel.
            List<string> tmpFileNameList = new List<string>();
            ProgressDialogType progType;

            progType = Type;
            tmpFileNameList.Clear();
            tmpFileNameList.Add(tmpFileName);
            tmpFileNameList.Add(bakName);

            int resultCode = 0;
            // -2 is the failure value throughout. The worker, the cancel handler and the
            // completion handler all write this captured variable.
            int iResult = -2;
            Progress frmLoading = new Progress();
            var bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            System.Threading.Thread workerThread = null;
            bw.DoWork += (senders, ee) =>
            {
                workerThread = Thread.CurrentThread;
                // The bar is set to 99 at once and stays there while the job runs. It reaches 100
                // only if the result check passes.
                bw.ReportProgress(99);

                try
                {
                    switch (Type)
                    {
                        case ProgressDialogType.TrimMovie:
                            iResult = TrimMovie(oldName, tmpFileName, lStartTime, lEndTime);
                            break;
                        case ProgressDialogType.AddSound:
                            iResult = soundAddRun(tmpFileName, lStartTime, lEndTime);
                            break;
                        case ProgressDialogType.GenerateHighlightTagVideo:

                            iResult = GenerateHighlightTagVideo(oldName, tmpFileName, margin_min);
                            break;
                        case ProgressDialogType.RecClipStop:
                            iResult = RecClipStop(tmpFileName);
                            break;
                        case ProgressDialogType.SaveYouTubeTag:
                            iResult = SaveYouTubeTag(oldName, tmpFileName, outputDir);
                            break;
                        case ProgressDialogType.AddHighlightTags:
                            {
                                // The frame numbers are copied from highLightListTags in list
                                // order, and the count is passed alongside the array.
                                int cnt = highLightListTags.Count;
                                uint[] frameTags = new uint[cnt];
                                for (int ii = 0; ii < cnt; ii++)
                                {
                                    TagCanvas tag = highLightListTags[ii];
                                    frameTags[ii] = tag.FrameNumber;
                                }

                                iResult = AddHighlightTags(oldName, tmpFileName,
                                        cnt, frameTags);
                            }
                            break;
                        case ProgressDialogType.AddEffect:
                            // Every effect except fade-in goes through AddEffectSetting with its
                            // type as given. Fade-in goes through AddEffectSettingFinout instead.
                            if (Effecttype != (int)EffectType.EFFECT_FADEIN)
                            {
                                iResult = AddEffectSetting(tmpFileName, Effecttype, lStartTime,
                                                                lEndTime);
                            }
                            else
                            {
                                iResult = AddEffectSettingFinout(tmpFileName, 6,
                                                        lStartTime, lEndTime);
                            }

                            break;
                        case ProgressDialogType.ImageClipRectWithExif:
                            // CreateTempImageClipRect sets WindowHostElement's visibility, so it
                            // is run on the UI thread through Dispatcher.Invoke. The worker blocks
                            // until the int result comes back.
                            iResult = (int)this.Dispatcher.Invoke(
                                new Func<string, string, int>
                                (
                                    (tempFile, newFile) =>
                                    {
                                        return CreateTempImageClipRect(tempFile, newFile);
                                    }
                                ), tmpFileName, newName);
                            break;
                        default:
                            iResult = -2;
                            break;
                    }
                }
                catch (Exception)
                {
                    // Any exception from a job counts as failure and still passes through the
                    // result check below.
                    iResult = -2;
                }
                // The check returns 0 on success. A nonzero code forces -2, deletes the temp
                // files, shows the full-disk message for ERROR_DISK_FULL and leaves the worker
                // without reporting 100.
                resultCode = checkPlateCarreeForPcResult(iResult, progType);
                if (resultCode != 0)
                {
                    iResult = -2;
                    deleteTempFiles(tmpFileNameList, progType);
                    if (resultCode == ERROR_DISK_FULL)
                    {
                        this.ShowErrorDialog((short)ERROR_TYPE.ERROR_TYPE_RETRY,
                            (short)ERROR_MESSAGE_ID.MESSAGEID_112);
                    }
                    return;
                }
                bw.ReportProgress(100);
            };
            // Disabling the button stops a second press. frmLoading.cancel, -2 and IsCancelClick
            // together suppress the generic error dialog and force the final return value to -2.
            frmLoading.btnCancel.Click += (senders, ee) =>
            {
                frmLoading.btnCancel.IsEnabled = false;
                setEditCancel();
                frmLoading.cancel = true;
                iResult = -2;
                IsCancelClick = true;
            };
            // Raised on the thread that called RunWorkerAsync, here the UI thread, so the progress
            // controls can be set directly.
            bw.ProgressChanged += (senders, ee) =>
                {
                    frmLoading.progressBar1.Value = ee.ProgressPercentage;
                    frmLoading.textBlock1.Text = Properties.Resources.M_879;
                };
            bw.RunWorkerCompleted += (senders, ee) =>
            {

                // These defaults give the generic retry message. They remain only when saveFile
                // returns a value other than 0 or 1.
                int resultStatus = (int)ERROR_TYPE.ERROR_TYPE_RETRY;
                int msgId = (int)ERROR_MESSAGE_ID.MESSAGEID_32;

                frmLoading.Hide();

                // Redraws the highlight tags for the first selected item of the checked list. With
                // no selection, SelectedItems[0] throws and the empty catch swallows it.
                frmLoading.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        if (radioLocal.IsChecked.Value)
                        {
                            LVData lvd = (LVData)listMediaLocal.SelectedItems[0];
                            this.ShowHighLightTags(lvd, SelectFileName,
                                    listMediaLocal.SelectedItems.Count);
                        }
                        else
                        {
                            LVData lvd = (LVData)listMediaCamera.SelectedItems[0];
                            this.ShowHighLightTags(lvd, SelectFileName,
                                            listMediaCamera.SelectedItems.Count);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }));
                // Results are handled in order: a full disk first, then failure, which shows the
                // error dialog unless cancel was pressed, then success. On success the file is
                // saved unless frmLoading.cancel was set.
                if (resultCode == ERROR_DISK_FULL)
                {
                    iResult = resultCode;
                }
                else if (iResult == -2)
                {
                    if (!IsCancelClick)
                    {
                        this.ShowErrorDialog(resultStatus, msgId);
                    }
                }
                else
                {
                    if (!frmLoading.cancel)
                    {
                        int saveResult = 0;
                        bool isNewNameExist = false;
                        {
                            // Whether newName already existed is recorded before saving, because
                            // SaveRetry needs it after saveFile may have moved files.
                            if (File.Exists(newName))
                            {
                                isNewNameExist = true;
                            }

                            switch (Type)
                            {
                                case ProgressDialogType.RecClipStop:
                                case ProgressDialogType.AddEffect:
                                case ProgressDialogType.TrimMovie:
                                case ProgressDialogType.AddSound:
                                case ProgressDialogType.SaveYouTubeTag:
                                case ProgressDialogType.AddHighlightTags:
                                case ProgressDialogType.GenerateHighlightTagVideo:
                                case ProgressDialogType.ImageClipRectWithExif:
                                    saveResult = saveFile(newName, tmpFileName,
                                        oldName, bakName, progType);
                                    break;
                                default:
                                    // ここには入らない
                                    iResult = -2;
                                    break;
                            }
                            // 0 means saved: OK message, temp files removed, and trimming
                            // selection cleared after a trim or an image clip. 1 means not enough
                            // free space. 2 hands over to SaveRetry, which shows its own dialogs
                            // and returns before the slider and message handling below.
                            switch (saveResult)
                            {
                                case 0:
                                    resultStatus = (int)ERROR_TYPE.ERROR_TYPE_OK;
                                    msgId = (int)ERROR_MESSAGE_ID.MESSAGEID_08;
                                    deleteTempFiles(tmpFileNameList, progType);
                                    switch (Type)
                                    {
                                        case ProgressDialogType.ImageClipRectWithExif:
                                        case ProgressDialogType.TrimMovie:
                                            {
                                                isTrimmingClipSelected = false;
                                            }
                                            break;
                                    }

                                    break;
                                case 1:
                                    resultStatus = (int)ERROR_TYPE.ERROR_TYPE_RETRY;
                                    msgId = (int)ERROR_MESSAGE_ID.MESSAGEID_112;
                                    deleteTempFiles(tmpFileNameList, progType);
                                    iResult = saveResult;
                                    break;
                                case 2:
                                    saveResult = SaveRetry(newName, tmpFileName,
                                          bakName, tmpFileNameList,
                                          ProgressDialogType.SaveAs, (int)ProCode.SAVE,
                                          isNewNameExist);
                                    if (saveResult == 0)
                                    {
                                        this.ShowErrorDialog((short)ERROR_TYPE.ERROR_TYPE_OK,
                                            (short)ERROR_MESSAGE_ID.MESSAGEID_08);
                                    }
                                    else if (saveResult == ERROR_DISK_FULL)
                                    {
                                        this.ShowErrorDialog((short)ERROR_TYPE.ERROR_TYPE_RETRY,
                                            (short)ERROR_MESSAGE_ID.MESSAGEID_112);
                                    }
                                    deleteTempFiles(tmpFileNameList, progType);
                                    iResult = saveResult;
                                    return;
                                default:
                                    break;
                            }
                        }
                        // The range slider is hidden while GridPlay is visible and otherwise
                        // follows sldPlay's visibility. It is hidden in any case unless trim,
                        // sound or effect mode is checked.
                        if (this.GridPlay.Visibility == Visibility.Visible)
                        {
                            this.rangeSlider1.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                            this.rangeSlider1.Visibility = this.sldPlay.Visibility;
                        }
                        if (!this.rbtnTrimming.IsChecked.Value && !this.rbtnSoundAdd.IsChecked.Value && !this.rbtnEffectAdd.IsChecked.Value)
                        {
                            this.rangeSlider1.Visibility = Visibility.Hidden;
                        }
                        this.ShowErrorDialog(resultStatus, msgId);
                    }
                    else
                    {
                        // Cancel was set after the job finished, so only the temp files are
                        // removed and no dialog is shown.
                        deleteTempFiles(tmpFileNameList, progType);
                    }
                }
                return;
            };
            // The worker starts before the window is shown. The UI thread then sleeps 200 ms
            // before opening the modal window.
            bw.RunWorkerAsync();
            System.Threading.Thread.Sleep(200);
            frmLoading.Owner = this;
            frmLoading.ShowInTaskbar = false;
            frmLoading.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Blocks until the progress window is no longer shown. iResult is read afterwards,
            // once the handlers have set it.
            frmLoading.ShowDialog();
            iResult = IsCancelClick ? -2 : iResult;
            return iResult;
        }

        /// <summary>
        /// Clips selectFileName with a fixed rectangle at the origin, 587 by 440, into
        /// tempFileName, making WindowHostElement visible first. ProgressDialog calls it on the UI
        /// thread.
        /// </summary>
        private int CreateTempImageClipRect(string tempFileName, string newFileName)
        {
            System.Windows.Rect cropRect = new System.Windows.Rect();
            cropRect.X = 0;
            cropRect.Y = 0;
            cropRect.Width = 587 ;
            cropRect.Height = 440 ;

            WindowHostElement.Visibility = Visibility.Visible;
            return ImageClipRectWithExif((int)cropRect.X, (int)cropRect.Y,
                (int)cropRect.Width, (int)cropRect.Height, selectFileName,
                tempFileName, newFileName);
        }

        /// <summary>
        /// Returns 0 when saved, 1 when the target drive lacks free space, and 2 for any other
        /// failure. If newName is the selected file (compared ignoring case), it is replaced
        /// through selectFileOverWrite. Otherwise any existing newName is moved to bakName first,
        /// and the backup stays until ProgressDialog deletes it after a 0 result.
        /// </summary>
        private int saveFile(string newName, string tmpFileName, string oldName, string bakName,
                                            ProgressDialogType progType)
        {
            if (this.SelectFileName.ToLower() == newName.ToLower())
            {
                // An empty tmpFileName skips the overwrite and goes to the directory check at the
                // end.
                if (!tmpFileName.Equals(string.Empty))
                {
                    latestSelectFileName = this.SelectFileName;
                    if (selectFileOverWrite(tmpFileName, bakName, oldName, progType))
                    {
                        if (Directory.Exists(Path.GetDirectoryName(newName)))
                        {
                            return 0;
                        }
                    }
                    return 2;
                }
            }
            else
            {
                try
                {
                    // Free space is checked only when newName's root appears in
                    // GlobalVar.rootdrive. Any exception while checking, such as a missing temp
                    // file, gives 2.
                    if (GlobalVar.rootdrive.Contains(Path.GetPathRoot(newName)))
                    {
                        if (!checkSaveArea(newName, tmpFileName))
                        {
                            return 1;
                        }
                    }
                }
                catch (Exception)
                {
                    return 2;
                }
                if (File.Exists(newName))
                {
                    // 既存のファイルの名前を変更
                    try
                    {
                        // An older backup with the same name is removed first, so the move of the
                        // existing target to bakName can succeed.
                        if (File.Exists(bakName))
                        {
                            File.Delete(bakName);
                        }
                        File.Move(newName, bakName);
                    }
                    catch (Exception)
                    {
                        return 2;
                    }
                    try
                    {
                        File.Move(tmpFileName, newName);
                    }
                    catch
                    {
                        try
                        {
                            // The backup is moved back to newName; the result is still a failure.
                            File.Move(bakName, newName);
                            return 2;
                        }
                        catch
                        {
                            return 2;
                        }
                    }
                }
                else
                {
                    try
                    {
                        File.Move(tmpFileName, newName);
                    }
                    catch
                    {
                        return 2;
                    }
                }
            }

            // Success also requires that the target's directory exists at the end.
            if (Directory.Exists(Path.GetDirectoryName(newName)))
            {
                return 0;
            }
            return 2;
        }

        /// <summary>
        /// Replaces oldName with the temp file and keeps the old content at bakName. Returns false
        /// if either move fails. First, on the UI thread, the local list's selection is cleared and
        /// the list is focused.
        /// </summary>
        private bool selectFileOverWrite(string tmpFileName, string bakName, string oldName, ProgressDialogType progType)
        {
            bool renameFlg;
            {
                renameFlg = false;
                // renameFlg is set when the replaced file is the selected file (compared ignoring
                // case), and only then is its thumbnail rebuilt below.
                if (this.SelectFileName.ToLower() == oldName.ToLower())
                {
                    renameFlg = true;
                }
                int idx = 0;
                this.listMediaLocal.Dispatcher.Invoke(new Action(() =>
                {
                    idx = this.listMediaLocal.SelectedIndex;
                    this.listMediaLocal.UnselectAll();
                    this.listMediaLocal.UpdateLayout();
                    this.listMediaLocal.Focus();
                }));
            }

            // 元ファイル名を一時ファイル名に変更
            try
            {
                File.Move(oldName, bakName);
            }
            catch (Exception ex)
            {
                return false;
            }

            //  ファイルの名前を作業ファイルの名前に変更
            try
            {
                File.Move(tmpFileName, oldName);
            }
            catch
            {
                // The backup is moved back before returning false. An exception from this restore
                // move is not caught here.
                File.Move(bakName, oldName);
                return false;
            }

            // The thumbnail goes to g_TempPath + "$Temp\\" under the file's own name: 192 by 96
            // for images, and for movies the size from CalcThumbnailSize. Thumbnail errors are
            // ignored and the method still returns true.
            if (renameFlg)
            {
                // リネームファイル処理
                string bakPicName = this.g_TempPath + "$Temp\\" + Path.GetFileName(oldName).ToString();
                FileInfo fi = new FileInfo(Path.GetFileName(oldName).ToString());

                try
                {
                    if (File.Exists(oldName))
                    {
                        if (KMUFileUtility.IsImageExtension(fi.Name))
                        {
                            this.SaveThumbnail(oldName, bakPicName,
                                192,
                                96,
                                fi.Extension);
                        }
                        else if (KMUFileUtility.IsMovieExtension(fi.Name))
                        {
                            int width = 0;
                            int height = 0;

                            CalcThumbnailSize(oldName, ref width, ref height);

                            Util.Mp4ToImage.MP4ToJPG(oldName, bakPicName, width, height);
                        }
                    }
                }
                catch (Exception)
                {
                }
                this.listMediaLocal.Dispatcher.Invoke(new Action(() =>
                {
                    this.listMediaLocal.UpdateLayout();
                }));
            }

            return true;
        }


        /// <summary>
        /// Maps a job's return value to 0 for success, or to an error code. Recording and movie
        /// edit jobs count RETURN_CODE_SUCCEEDED as success, while the tag and image clip jobs
        /// count RETURN_CODE_TRUE. On failure the code comes from getErrorCodeInCreateFile, and 0
        /// there becomes -1, so a failure never maps to 0. Unlisted types always give 0.
        /// </summary>
        private int checkPlateCarreeForPcResult(int iResult, ProgressDialogType type)
        {
            int resultCode = 0;

            switch (type)
            {
                case ProgressDialogType.RecClipStop:
                case ProgressDialogType.AddEffect:
                case ProgressDialogType.TrimMovie:
                case ProgressDialogType.AddSound:
                case ProgressDialogType.GenerateHighlightTagVideo:
                    if (iResult != (int)RETURN_CODE_00.RETURN_CODE_SUCCEEDED)
                    {
                        resultCode = getErrorCodeInCreateFile();
                        if (resultCode == 0)
                        {
                            resultCode = -1;
                        }

                    }
                    break;
                case ProgressDialogType.SaveYouTubeTag:
                case ProgressDialogType.AddHighlightTags:
                case ProgressDialogType.ImageClipWithExif:
                case ProgressDialogType.ImageClipRectWithExif:
                    if (iResult != (int)RETURN_CODE_01.RETURN_CODE_TRUE)
                    {
                        resultCode = getErrorCodeInCreateFile();
                        if (resultCode == 0)
                        {
                            resultCode = -1;
                        }
                    }

                    break;
            }

            return resultCode;
        }


        /// <summary>
        /// False when the temp file's size is at least the free space of the target's drive. For
        /// example, a 5 GB file with exactly 5 GB free gives false. FileInfo.Length throws if the
        /// temp file is missing, and saveFile turns that into 2.
        /// </summary>
        private bool checkSaveArea(string savePath, string tempPath)
        {
            bool rc = true;
            FileInfo fi = new FileInfo(tempPath);
            long fileSize = fi.Length;
            string pathRoot = Path.GetPathRoot(savePath);
            DriveInfo di = new DriveInfo(pathRoot);
            if (fileSize >= di.TotalFreeSpace)
            {
                rc = false;
            }
            return rc;
        }

        /// <summary>
        /// Deletes each listed file that exists. For a recording stop it also runs RecClipStop with
        /// an empty name on the thread pool. Any exception ends the loop and skips that call, and
        /// is swallowed.
        /// </summary>
        private void deleteTempFiles(List<string> tmpFileNameList, ProgressDialogType Type)
        {
            try
            {
                foreach (string fileName in tmpFileNameList)
                {
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
                if (Type == ProgressDialogType.RecClipStop)
                {
                    Task.Run(() =>
                    {
                        RecClipStop(string.Empty);
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region eventhandler

        /// <summary>
        /// [撮影/停止]ボタン押下時（PC単体撮影時）
        /// </summary>
        /// <param name="sender">[撮影/停止]ボタン</param>
        /// <param name="e">イベントパラメータ</param>
        private void btnRECStart_Click(object sender, RoutedEventArgs e)
        {
            // Each change here is undone by PauseRECStop: speed buttons, repeat, radios, tag
            // editing, screen and size buttons, full screen and menus.
            IsCapturing = true;
            rbSpeed1_2.IsEnabled = false;
            rbSpeed1_1.IsEnabled = false;
            rbSpeed2_1.IsEnabled = false;
            rbSpeed5_1.IsEnabled = false;
            rbSpeed1_2.Opacity = 0.3;
            rbSpeed1_1.Opacity = 0.3;
            rbSpeed2_1.Opacity = 0.3;
            rbSpeed5_1.Opacity = 0.3;

            isRecording = true;

            btnPlayRepeat.IsEnabled = false;
            btnPlayRepeat.IsChecked = false;

            btnRECStart.Visibility = Visibility.Hidden;
            btnRECStop.Visibility = Visibility.Visible;

            //録画前の再生モードを取得
            if (radioCamera.IsEnabled)
            {
                RECStartCameraFlg = true;
            }
            else
            {
                RECStartCameraFlg = false;
            }

            // Mirrors PauseRECStop: both radios are disabled with a device connected, only the
            // local radio without one.
            if (m_bConnectDevice)
            {
                // キーミッション機種
                radioCamera.IsEnabled = false;
                radioLocal.IsEnabled = false;
            }
            else
            {
                // 端末機種
                radioLocal.IsEnabled = false;
            }
            // DisableCanvas stays visible until PauseRECStop hides it.
            DisableCanvas.Visibility = Visibility.Visible;

            rbTagEdit.IsEnabled = false;
            setTagSettingIsEnabled(false);

            //再生UIの制御
            ScreenDisable();
            SizeDisable();

            btnFullScrnBack.IsEnabled = false;
            btnFullScreen.IsEnabled = false;

            MenuItemFile.IsEnabled = false;
            MenuItemInfo.IsEnabled = false;

            // The start time is stored before RecClipStart is called.
            mRecDateTime = DateTime.Now;
            RecClipStart();

        }

        /// <summary>
        /// The REC stop button: pauses the movie, stops the recording and saves it.
        /// </summary>
        private void btnRECStop_Click(object sender, RoutedEventArgs e)
        {
            // Passing null makes PauseRECStop start from the selected file's name.
            ChangePauseVideo(null);
        }

        /// <summary>
        /// 初回起動時は画面切替を行わず、イベントパラメータのみ保持する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNormalScreen_Checked_FirstTime(object sender, RoutedEventArgs e)
        {
            //イベント発生パラメータを保存
            mRoutedEventArgs = e;
        }

        private void btnNormalScreen_Checked(object sender, RoutedEventArgs e)
        {
            // The split mode is kept in sChangeSplit and passed to the static PlayChangeViewSplit.
            // btnSplitScreen_Checked does the same with SPLIT_PLATECARREE.
            sChangeSplit = PlateCarreeSetting.SPLIT_ORTHO;
            MainWindowView.PlayChangeViewSplit(sChangeSplit);
        }

        private void btnSplitScreen_Checked(object sender, RoutedEventArgs e)
        {
            sChangeSplit = PlateCarreeSetting.SPLIT_PLATECARREE;
            MainWindowView.PlayChangeViewSplit(sChangeSplit);
        }

        private void btnSize4x3_Checked(object sender, RoutedEventArgs e)
        {
            // The chosen size is kept in sChangSize before it is applied. btnSize16x9_Checked does
            // the same for 16:9.
            sChangSize = VIDEO_PLAY_SIZE_4x3;
            PlayChangeSize(sChangSize);
        }

        private void btnSize16x9_Checked(object sender, RoutedEventArgs e)
        {
            sChangSize = VIDEO_PLAY_SIZE_16x9;
            PlayChangeSize(sChangSize);
        }

        /// <summary>
        /// Checked shows the picture as a half (180) sphere, unchecked as the whole (360) sphere.
        /// </summary>
        private void chkChangeSphere_Checked(object sender, RoutedEventArgs e)
        {
            // bChangeSphere is false while the box is checked and true while it is unchecked, and
            // is passed on as is.
            bChangeSphere = false;
            PlayChangeSphere(bChangeSphere);
        }

        private void chkChangeSphere_Unchecked(object sender, RoutedEventArgs e)
        {
            bChangeSphere = true;
            PlayChangeSphere(bChangeSphere);
        }

        /// <summary>
        /// The zoom buttons and the mouse wheel (HwndHandler) move sldZoom one step; its value
        /// goes to the renderer, the higher the closer.
        /// </summary>
        private void btnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // WPF coerces Value into the slider's Minimum to Maximum range, so presses at either
            // end change nothing and raise no ValueChanged.
            sldZoom.Value += 1;
        }

        private void btnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            sldZoom.Value -= 1;
        }

        private void sldZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider's double value is truncated to int before it reaches PlayChangeZoom.
            PlayChangeZoom((int)e.NewValue);
        }

        /// <summary>
        /// Each press moves the view m_lMoveUnit pixels of the play view: PlayMoveView moves it by
        /// the difference of its two points, as a mouse drag does (ControlMsgFilter).
        /// </summary>
        private void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            // The first point stays at 0,0 and the second carries the offset, so up is a negative
            // y. MoveGuideCross runs after every move so the guide cross follows the view.
            PlayMoveView(0, 0, 0, -m_lMoveUnit);
            MoveGuideCross();
        }

        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            PlayMoveView(0, 0, 0, m_lMoveUnit);
            MoveGuideCross();
        }

        private void btnMoveLeft_Click(object sender, RoutedEventArgs e)
        {
            PlayMoveView(0, 0, -m_lMoveUnit, 0);
            MoveGuideCross();
        }

        private void btnMoveRight_Click(object sender, RoutedEventArgs e)
        {
            PlayMoveView(0, 0, m_lMoveUnit, 0);
            MoveGuideCross();
        }

        private void btnMoveDefault_Click(object sender, RoutedEventArgs e)
        {
            // Resets the view to its default, then moves the guide cross to match.
            PlaySetDefaultView();
            MoveGuideCross();
        }

        /// <summary>
        /// [ダウンロードボタン]クリック時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // Nothing selected: nothing is downloaded and the final sleep is skipped.
            if (listMediaCamera.SelectedItems.Count == 0)
            {
                return;
            }

            string fileNameRtn = string.Empty;
            if (listMediaCamera.SelectedItems.Count == 1)
            {
                List<LVData> listData =
                    listMediaCamera.SelectedItems.Cast<LVData>().ToList();

                LVData lvdTarget = (LVData)listMediaCamera.SelectedItems[0];
                string remoteFileName = lvdTarget.Pic.Replace(
                    string.Format("Thumbnail_{0}_", lvdTarget.FileId), string.Empty);
                // A single item is saved under the name from the save dialog, and Downloadfile
                // gets false. Any exception from it shows the retry message.
                this.GetFileNameBySaveFileDialog(selectFileName, ref fileNameRtn, true,
                                    false, TypeSaveAsFile.FileName);

                if (!string.IsNullOrEmpty(fileNameRtn) && lvdTarget != null)
                {
                    try
                    {
                        Downloadfile(listData, fileNameRtn, false);
                    }
                    catch (Exception exc)
                    {
                        ShowErrorDialog((short)ERROR_TYPE.ERROR_TYPE_RETRY,
                            (short)ERROR_MESSAGE_ID.MESSAGEID_32);
                    }
                }
            }
            else
            {
                List<LVData> listData =
                    listMediaCamera.SelectedItems.Cast<LVData>().ToList();

                // Several items go to a folder. The browser starts in Pictures, or in Videos if
                // any selected item is a movie or a 360 movie. Cancel returns at once.
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                fbd.SelectedPath = Environment.GetFolderPath(
                    Environment.SpecialFolder.MyPictures);

                foreach (var item in listData)
                {
                    if (item.Type == THUMBNAIL_FILETYPE_360_MOVIE
                        || item.Type == THUMBNAIL_FILETYPE_MOVIE)
                    {
                        fbd.SelectedPath = Environment.GetFolderPath(
                            Environment.SpecialFolder.MyVideos);
                        break;
                    }
                }

                var result = fbd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                fileNameRtn = fbd.SelectedPath;
                if (listData.Count > 0)
                {
                    try
                    {
                        // Downloadfile gets true for the folder case. Any exception shows the same
                        // retry message as the single-file case.
                        Downloadfile(listData, fileNameRtn, true);
                    }
                    catch (Exception exc)
                    {
                        ShowErrorDialog((short)ERROR_TYPE.ERROR_TYPE_RETRY,
                            (short)ERROR_MESSAGE_ID.MESSAGEID_32);
                    }
                }
            }

            // The UI thread sleeps 100 ms on every path that reaches the end.
            System.Threading.Thread.Sleep(100);

        }

        #endregion


    }
}
