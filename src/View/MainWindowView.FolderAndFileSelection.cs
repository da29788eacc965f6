/*
 * Lists the media of a local folder or of a connected camera's folder, each with a thumbnail, and
 * opens the selected file in the player. For a local folder, the tree handler records the path and
 * starts a timer. The timer's tick runs a worker that hands each supported file to the UI thread,
 * where it is added to LVDatas. For a camera folder, the tree handler empties a hidden temp folder
 * and starts a timer. That tick shows a progress dialog and reruns bgwCamera once per device
 * object, copying the object over PTP and adding it to LVDeviceDatas. Selecting a camera item
 * copies the file first if it is not yet local, then opens it through ViewFileMediaCamera and
 * ViewFileMedia; SelectFileName holds the path of the file shown.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using KeyMissionUtility.Util;
using KeyMissionUtility.Sequence;

using Microsoft.Win32;

namespace KeyMissionUtility.View
{

    /// <summary>
    /// [Summary] MainWindowクラス (Explorer pane)
    /// </summary>
    public partial class MainWindowView : Window
    {

        #region "Grobal"

        /// <summary>
        /// log4net log of the camera folder transfer.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(MainWindowView));

        /// <summary>
        /// 検索時にHighlight作成ボタンがbreakするため、除外
        /// </summary>
        private bool CheckBreakControlbtnHighlightGen(object sender)
        {
            bool result = false;//Ｈｉｇｈｌｉｇｈｔ作成ボタンの変更検索設定を行う

            // Compares the exact runtime type, so a class derived from Button does not match; the
            // name must then be exactly btnHighlightGen. sender must not be null, because GetType
            // is called on it.
            if (sender.GetType() == typeof(Button))
            {
                Button btnHighlightGen = sender as Button;
                if (btnHighlightGen.Name == "btnHighlightGen")
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// 検索時にHighlight Generate時間の変更Comboboxがbreakするため、除外
        /// </summary>
        private bool CheckBreakControlcbxHighlightTime(object sender)
        {
            bool result = false;

            // Any ToggleButton or ComboBoxItem counts, whatever its name. Only these exact types
            // match, not classes derived from them.
            if (sender.GetType() == typeof(System.Windows.Controls.Primitives.ToggleButton))
            {
                result = true;
            }

            if (sender.GetType() == typeof(ComboBoxItem))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// True only when sender is exactly a RadioButton named rbtnTrimming. Like the two checks
        /// above, it compares the exact runtime type, not "is".
        /// </summary>
        private bool IsCheckBreakTrimming(object sender)
        {
            bool isTrimming = false;
            if (sender.GetType() == typeof(RadioButton))
            {
                RadioButton rb = sender as RadioButton;
                if (rb.Name == "rbtnTrimming")
                {
                    isTrimming = true;
                }
            }

            return isTrimming;
        }

        /// <summary>
        /// ファイル名で、最新なアイテムをbindingする
        /// </summary>
        private void SelectedItemInLVData(ObservableCollection<LVData> paramLVDatas, string name)
        {
            // A linear scan selects the first item whose Name matches exactly, with case-sensitive
            // ordinal ==. The item goes into listMediaLocal whatever collection was passed. When
            // no item matches, the current selection is left unchanged. Setting SelectedItem
            // raises SelectionChanged unless the handler is detached, as dispSelectFile does.
            for (int i = 0; i <= (paramLVDatas.Count() - 1); i++)
            {
                if (paramLVDatas[i].Name == name)
                {
                    LVData data = paramLVDatas[i];
                    listMediaLocal.SelectedItem = data;
                    break;
                }
            }
        }

        /// <summary>
        /// リストに存在するかどうか確認
        /// </summary>
        private Boolean CheckExistsMediaItem(ObservableCollection<LVData> ParamLVDatas, LVData paramLVData)
        {
            Boolean result = false;
            // A null item is never counted as present. Otherwise one item with the same Name,
            // compared case-sensitively, is enough to return true.
            if (paramLVData == null)
            {
                result = false;
            }
            else if (ParamLVDatas.Where(p => p.Name == paramLVData.Name).Count() > 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 指定のラジオボタンをCheckedへセット
        /// </summary>
        private void SetIsCheckedToRadio(RadioButton paramRadioButton)
        {
            // Only the direct logical children of GridEdit are searched, and they are matched by
            // Name, not by reference. A radio button nested deeper, or one whose name is not
            // found, leaves every check state as it was.
            System.Collections.IEnumerable dp = LogicalTreeHelper.GetChildren(GridEdit);
            foreach (object snr in dp)
            {
                if (snr.GetType() == typeof(RadioButton))
                {
                    RadioButton rb = snr as RadioButton;
                    if (rb.Name == paramRadioButton.Name)
                    {
                        // Checking one radio button of a WPF group unchecks the others in that
                        // group. The loop stops at the first match.
                        rb.IsChecked = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 指定したフレーム時間のHighLight Tagを削除
        /// </summary>
        private void RemoveHighLightTagByFrameNumber()
        {
            // The slider position lPos is turned into a frame number, and only the first tag on
            // exactly that frame is removed, from both the canvas and the list.
            uint fn = ChangeSldValueToFrameNum(this.lPos);
            foreach (TagCanvas item in this.highLightListTags)
            {
                if (item.FrameNumber == fn)
                {
                    this.GridSlideArea.Children.Remove(item);

                    //リストから削除
                    this.highLightListTags.Remove(item);
                    // The list is replaced by a new sorted copy. The loop must stop right after
                    // the Remove, because going on enumerating a List that was changed inside
                    // foreach throws.
                    this.highLightListTags = this.highLightListTags.OrderBy(o => o.FrameNumber).ToList();
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Clears the three focus and command references, so that later code finds them unset.
        /// </summary>
        private void ResetControlWithout()
        {
            rbtHighlightEditFocus = null;
            mnuMenuItem = null;
            btnAccessCommon = null;
        }

        /// <summary>
        /// 画像ファイルの拡張子かどうか確認
        /// </summary>
        private bool IsImage(string fileName)
        {
            bool result = false;
            // Path.GetExtension keeps the dot and returns an empty string when there is none. A
            // bare extension also works: ".jpg" gives ".jpg", which GetFileNameBySaveFileDialog
            // relies on.
            string ExtensionFile = Path.GetExtension(fileName);
            string[] imageExtensions = new string[] { ".JPG", ".JPEG", ".JPE", ".JFIF", ".PNG", ".GIF", ".TIF", ".TIFF", ".BMP" };
            if (!string.IsNullOrEmpty(ExtensionFile))
            {
                // The extension is upper-cased before the lookup, so "a.Jpeg" gives ".JPEG" and
                // matches. A file with no extension, such as "photo", returns false.
                result = imageExtensions.Where(p => p.Equals(ExtensionFile.ToUpper())).Count() > 0;
            }

            return result;
        }

        /// <summary>
        /// 保存ダイアログで保存先のファイル名を取得
        /// </summary>
        private void GetFileNameBySaveFileDialog(string selectFileName, ref string fileNameFull, bool isFileName, bool OverwritePrompt, TypeSaveAsFile Type)
        {
            // Fills fileNameFull with the path the user chose; it is left empty when the dialog is
            // cancelled. The dialog mode follows Type. For FileName, the selected file's own
            // extension is used, so "clip.MP4" gives ".MP4", the Videos folder and the MP4 filter.
            // Image gives Pictures and JPG. An extension that IsImage does not accept, including
            // an empty one, falls to the movie settings.
            string extension = string.Empty;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.FilterIndex = 1;
            // The dialog adds no extension itself; GetFileNameBySaveFileDialogAddExtension appends
            // .jpg or .mp4 when the typed name lacks one.
            saveFileDialog.AddExtension = false;

            switch (Type)
            {
                case TypeSaveAsFile.FileName:
                    extension = Path.GetExtension(selectFileName).ToUpper();
                    break;
                case TypeSaveAsFile.Image:
                    extension = ".jpg";
                    break;
                case TypeSaveAsFile.Video:
                    extension = ".mp4";
                    break;
            }

            if (IsImage(extension))
            {
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                saveFileDialog.Filter = "JPG(*.jpg)|*.jpg";
            }
            else
            {
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                saveFileDialog.Filter = "MP4(*.mp4)|*.mp4";
            }

            // With isFileName the dialog opens with the selected file's name, without its
            // extension; otherwise the name box starts empty.
            if (isFileName)
            {
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(selectFileName);
            }
            else
            {
                saveFileDialog.FileName = string.Empty;
            }

            // The starting name is kept so that each retry after a rejected path opens with it,
            // not with the name that was just refused.
            string defaultFileName = saveFileDialog.FileName;
            bool isValidPath = GetFileNameBySaveFileDialogAddExtension(saveFileDialog, ref fileNameFull, extension);
            // A warning is shown only when a name was chosen but rejected, and the dialog opens
            // again. A cancelled dialog leaves fileNameFull empty, so it passes through silently.
            while (!isValidPath && !string.IsNullOrEmpty(fileNameFull))
            {
                // The warning text comes from the resource T_0136. After OK, the dialog reopens
                // until a valid path is chosen or the user cancels.
                CustomMessageBox messageBox = new CustomMessageBox();
                messageBox.Show(Properties.Resources.T_0136, string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                saveFileDialog.FileName = Path.GetFileNameWithoutExtension(defaultFileName);
                fileNameFull = string.Empty;
                isValidPath = GetFileNameBySaveFileDialogAddExtension(saveFileDialog, ref fileNameFull, extension);
            }
        }

        /// <summary>
        /// 保存ダイアログを表示し、拡張子を付けたファイル名を取得
        /// </summary>
        private bool GetFileNameBySaveFileDialogAddExtension(SaveFileDialog saveFileDialog, ref string fileNameFull, string fileExtension)
        {
            // Shown modally with this window as owner; only an OK result (true) goes on to the
            // checks.
            bool? dialogResult = saveFileDialog.ShowDialog(this);
            if (dialogResult == true)
            {
                try
                {
                    fileNameFull = saveFileDialog.FileName;
                    // The check follows the dialog mode passed in, not what the user typed. In
                    // image mode, a name that KMUFileUtility does not count as an image, such as
                    // "pic", becomes "pic.jpg"; in movie mode, "pic" becomes "pic.mp4".
                    if (IsImage(fileExtension))
                    {
                        if (!KMUFileUtility.IsImageExtension(fileNameFull))
                        {
                            fileNameFull = fileNameFull + ".jpg";
                        }
                    }
                    else if (!KMUFileUtility.IsMovieExtension(fileNameFull))
                    {
                        fileNameFull = fileNameFull + ".mp4";
                    }

                    FileInfo fileInfo = new FileInfo(fileNameFull);
                    // A full path of 260 characters or more, or a folder path of 248 or more, is
                    // rejected. For example, a 259-character path in a 100-character folder
                    // passes, and a 260-character one does not.
                    if (fileInfo.FullName.Length >= 260 || fileInfo.Directory.FullName.Length >= 248)
                    {
                        return false;
                    }
                }
                catch (PathTooLongException)
                {
                    return false;
                }
            }
            else
            {
                // Cancelling empties fileNameFull. This is what makes the caller's retry loop stop
                // without a warning.
                fileNameFull = string.Empty;
                return false;
            }

            // Reached only when the dialog was accepted and the path is within both limits.
            return true;
        }

        private void ListFolderCamera_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Resets the slider timer and scrolls the camera list to the top before any guard, so
            // even an ignored change resets them.
            TimerSlidValue = 0;
            MoveScrollTop(listMediaCamera);

            // Camera folders are handled only while the camera source radio is enabled and
            // checked.
            if (!radioCamera.IsEnabled || !WindowExtension.IsChecked(radioCamera))
            {
                return;
            }

            // NewValue is null when the tree loses its selection; nothing is listed then.
            if (e.NewValue == null)
            {
                return;
            }

            // Play, download and delete stay off until a file is listed and chosen.
            btnPlay.IsEnabled = false;
            btnDownload.IsEnabled = false;
            btnDelete.IsEnabled = false;

            // The name is appended to g_TempPathForCamera directly, so any separator must already
            // end that path.
            string fullPath = g_TempPathForCamera + "$" + "TempCamera";

            // An existing folder is deleted with its contents and made again, so no files from an
            // earlier camera folder remain in it.
            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }
            else
            {
                Directory.Delete(fullPath, true);
                Directory.CreateDirectory(fullPath);
            }
            File.SetAttributes(fullPath, FileAttributes.Hidden);

            MoveDisable();

            SphereDisable();

            RECStartDisable();

            // Dropping the cached object list makes the next worker pass enumerate the newly
            // chosen device folder.
            objInfoListCamera = null;

            // A fresh lock object lets the worker add items to LVDeviceDatas from its own thread;
            // WPF then synchronizes the bound view through that lock.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(LVDeviceDatas, new object());
            LVDeviceDatas.Clear();

            // The folder id of the chosen node is what PTP_EnumObjects reads during the tick.
            g_dirId = ((BindDeviceDirectory)e.NewValue).DirId;
            // Transferred camera files are written under this path by the tick's worker.
            KeyMissionUtility.Sequence.AsyncPath.Instance().Path = globalPathFolderCameraLocal;
            // The listing runs from the timer tick, after this handler has returned.
            mTimerCameraFolder.Start();

            listMediaCamera.UnselectAll();

            // Clearing beforeData forgets the item that was selected in the previous folder.
            beforeData = null;

            SetLayouInit();
        }
        private void timerCameraFolderTick(object sender, EventArgs e)
        {
            // Stopped at once, so one selection gives a single listing run.
            mTimerCameraFolder.Stop();

            try
            {
                // objInfoList, iMax and iCount are captured by the worker delegates and outlive
                // each pass. iMax stays -1 until the first pass loads the object list, and iCount
                // indexes the file for the current pass.
                List<PTP_ObjectInfo> objInfoList = new List<PTP_ObjectInfo>();
                objInfoList.Clear();
                int iMax = -1;
                int iCount = 0;

                HandleCopyFileProgress frmLoading = new HandleCopyFileProgress();

                // A new worker is made for each listing and stored in bgwCamera, the field that
                // the single-file transfer in listMediaDevice_SelectionChanged also uses.
                bgwCamera = new BackgroundWorker();
                bgwCamera.WorkerReportsProgress = true;
                bgwCamera.WorkerSupportsCancellation = true;
                bgwCamera.WorkerReportsProgress = true;
                // No ProgressChanged handler is attached yet at this point, so this report updates
                // nothing on the dialog.
                bgwCamera.ReportProgress(10);

                //処理実行中関数
                bgwCamera.DoWork += delegate (object bgw_sender, DoWorkEventArgs bgw_e)
                {
                    // Each pass waits on the shared flag and sets it again in finally. This makes
                    // it take turns with the dialog's Loaded and Cancel handlers, which use the
                    // same flag and lock.
                    Sequence.Sequence.Instance().ThdControl.threadFlag.WaitOne(); ;

                    lock (this)
                    {
                        // 強制停止
                        if (bgw_e.Cancel)
                        {
                            frmLoading.DialogResult = false;	//ダイアログのボタンとか押せなくなるよ！

                            return;
                        }

                        try
                        {
                            // Only the first pass fills the list: from the cache when it exists,
                            // otherwise by enumerating the folder into the cache. Later passes
                            // reuse it, and iMax is its count.
                            if (objInfoList.Count == 0)
                            {
                                if (objInfoListCamera == null)
                                {
                                    objInfoListCamera = new List<PTP_ObjectInfo>();
                                    //デバイスにあるファイルをすべて取得する
                                    PTP_EnumObjects(g_dirId, MTP_FORMATCODE.MTP_FORMATCODE_ALLIMAGES, objInfoListCamera);
                                }
                                objInfoList = objInfoListCamera;
                                iMax = objInfoList.Count;
                            }

                            // Each pass takes the next file of the folder. Listing leaves no single
                            // file to show: "-1" is the marker the completion handler checks for that.
                            PTP_ObjectInfo objInfo = (iCount < iMax) ? objInfoList[iCount] : null;
                            bgw_e.Result = "-1";
                            if (objInfo != null)
                            {
                                String strPath = string.Empty;

                                // The file is first written as "Id_FileName", so that two objects
                                // with the same file name do not collide while being copied.
                                strPath = Path.Combine(KeyMissionUtility.Sequence.AsyncPath.Instance().Path, (objInfo.Id + "_" + objInfo.FileName));
                                log.Fatal("strPath:" + strPath);
                                // A result of -1 from the transfer marks the pass as cancelled.
                                // The completion handler then stops the chain and clears the view.
                                int transferResult = PTP_TransferImageObject(objInfo.Id, strPath, bgw_sender, bgw_e, bgwCamera, frmLoading);
                                if (transferResult == -1)
                                {
                                    bgw_e.Cancel = true;
                                    return;
                                }

                                String fileExtention = Path.GetExtension(strPath).ToUpper();
                                string thumbnailPath = string.Empty;
                                // Thumbnails are made only for .JPG and .MP4, upper-cased so that
                                // any case matches. Other files are listed with an empty thumbnail
                                // path.
                                if (fileExtention == ".JPG" || fileExtention == ".MP4")
                                {
                                    //現時点はまだ、360なイメージファイルのサムネイル生成方式が確定されないため、標準ファイルと同じ処理になる
                                    //将来もしサムネイル生成の処理が変わったら以下はMethod分割となる可能性もある
                                    thumbnailPath = KeyMissionUtility.Sequence.AsyncPath.Instance().GetThumbNailPath(objInfo.Id + "_" + objInfo.FileName);
                                    // A thumbnail already on disk is reused; one is made only when
                                    // the transferred file exists.
                                    if (!System.IO.File.Exists(thumbnailPath))
                                    {
                                        if (System.IO.File.Exists(strPath))
                                        {
                                            if (fileExtention == ".JPG")
                                            {
                                                // A JPG thumbnail is saved with the sizes 192 and 96
                                                // passed to SaveThumbnail.
                                                SaveThumbnail(strPath, thumbnailPath, 192, 96, fileExtention);
                                            }

                                            if (fileExtention == ".MP4")
                                            {
                                                int videoW = 0;
                                                int videoH = 0;
                                                // For a movie, CalcThumbnailSize fills the width and
                                                // height, and a frame is written as a JPG at that
                                                // size.
                                                CalcThumbnailSize(strPath, ref videoW, ref videoH);
                                                Util.Mp4ToImage.MP4ToJPG(strPath, thumbnailPath, videoW, videoH);
                                            }
                                        }
                                    }
                                }

                                // The copy takes the plain file name, where the preview looks for it,
                                // and the file is listed with its thumbnail and the badges of its type.
                                string localPath = Path.Combine(KeyMissionUtility.Sequence.AsyncPath.Instance().Path, objInfo.FileName);
                                // File.Delete does nothing when the file is absent. An older copy
                                // with the plain name is replaced by the new transfer.
                                File.Delete(localPath);
                                File.Move(strPath, localPath);
                                PlayImageInfo imageInfo = new PlayImageInfo();
                                GetImageInfoFromUrl(localPath, ref imageInfo);
                                LVData objLVData = CreateLVData(localPath, thumbnailPath, ref imageInfo);
                                objLVData.FileId = objInfo.Id;
                                // Added from the worker thread, which the
                                // EnableCollectionSynchronization call in the selection handler
                                // allows.
                                LVDeviceDatas.Add(objLVData);
                            }
                            // Waits 100 ms after each file before the pass ends.
                            Thread.Sleep(100);
                        }
                        catch (Exception ex)
                        {
                            // A failure in one file is logged and swallowed. Error then stays
                            // null, so the completion handler still moves on to the next file.
                            log.Fatal(ex.StackTrace);
                            log.Fatal(ex.ToString());
                            bgw_e.Result = "-1";
                        }
                        finally
                        {
                            Sequence.Sequence.Instance().ThdControl.threadFlag.Set();
                        }
                    }
                };

                bgwCamera.ProgressChanged += delegate (object bgw_sender, ProgressChangedEventArgs bgw_e)
                {
                    frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
                    frmLoading.pbBar.Value = bgw_e.ProgressPercentage;
                    frmLoading.txtProgress.Text =
                    (((int)((double)bgw_e.ProgressPercentage / (double)(frmLoading.pbBar.Maximum - 1) * 100))).ToString() + "%";
                };

                bgwCamera.RunWorkerCompleted += delegate (object bgw_sender, RunWorkerCompletedEventArgs bgw_e)
                {
                    // The next file of the folder is taken in a new pass until all are listed or
                    // the cancel button is pressed.
                    if (bgw_e.Error == null && !bgw_e.Cancelled && !frmLoading.GetIsCancelClicked() && ++iCount < iMax)
                    {
                        bgwCamera.RunWorkerAsync();
                        return;
                    }

                    // Closing the dialog ends the ShowDialog call at the end of the tick.
                    frmLoading.Close();
                    if (bgw_e.Error == null)
                    {
                        //途中終了ボタンを押したときにフラグON
                        if (bgw_e.Cancelled)
                        {
                            // After a cancel, the player is emptied and the movie state and sphere
                            // toggle are turned off.
                            ClearGLWindow();
                            WrapPlayStop();
                            IsMoviePlay = false;
                            chkChangeSphere.IsChecked = false;

                            ThumnailRemovePlayIconCamera();

                            // The camera list's selection is cleared.
                            listMediaCamera.UnselectAll();
                        }
                        else
                        {
                            // After a full listing, SelectFileName points at the hidden temp
                            // folder, not at a file.
                            SelectFileName = g_TempPathForCamera + "$" + "TempCamera";

                            //selectFileNameはローカルのフルパス
                            if ((string)bgw_e.Result != "-1" && (string)bgw_e.Result != "-1")
                            {
                                //ListBoxにセットしたオブジェクトをそのまま戻すとselect状態が剥がれていく。
                                beforeData = (LVData)listMediaCamera.SelectedItems[0];

                                string[] resultRow = bgw_e.Result.ToString().Trim().Split('#');
                                string resultId = "";
                                string resultName = string.Empty;
                                string resultSrc = string.Empty;
                                string resultDst = string.Empty;
                                string resultRealPath = string.Empty;
                                string result360Path = string.Empty;
                                string resultType = string.Empty;
                                resultId = resultRow[0].Trim();
                                resultName = resultRow[1];
                                resultSrc = resultRow[2];
                                resultRealPath = resultRow[3];
                                result360Path = resultRow[4];
                                resultType = resultRow[5];

                                // The "Id_Name" copy is moved to the plain name in the same
                                // folder, replacing any file already there.
                                resultDst = KeyMissionUtility.Sequence.AsyncPath.Instance().Path + "\\" + resultName;
                                if (System.IO.File.Exists(resultDst))
                                {
                                    System.IO.File.Delete(resultDst);
                                }
                                if (System.IO.File.Exists(resultSrc))
                                {
                                    System.IO.File.Move(resultSrc, resultDst);
                                    log.Fatal("resultDst:" + resultDst);
                                    if (!IsMoviePlay)
                                    {
                                        bool? isChecked = this.radioCamera.IsChecked;
                                        if (listMediaCamera.SelectedItems.Count == 1 && isChecked == true)
                                        {

                                            // For a 360 image, Mrk1 gets the 360 path and Mrk2 the
                                            // real path; every other type gets them the other way
                                            // round.
                                            if (resultType == THUMBNAIL_FILETYPE_360_IMAGE)
                                            {
                                                ViewFileMediaCamera(listMediaCamera, new LVData { FileId = uint.Parse(resultId), Name = resultName, Pic = resultName, Mrk1 = result360Path, Mrk2 = resultRealPath, Type = resultType }, false);
                                            }
                                            else
                                            {
                                                ViewFileMediaCamera(listMediaCamera, new LVData { FileId = uint.Parse(resultId), Name = resultName, Pic = resultName, Mrk1 = resultRealPath, Mrk2 = result360Path, Type = resultType }, false);
                                            }
                                        }

                                        bool? mediaCameraIsChecked = this.radioCamera.IsChecked;
                                        if (mediaCameraIsChecked == true)
                                        {
                                            btnDownload.IsEnabled = false;
                                        }

                                    }
                                    // Set only when the transferred file was actually moved into
                                    // place.
                                    isFileCameraDownloaded = true;
                                }
                            }

                            // The play slider returns to its start and is redrawn.
                            sldPlay.Value = 0;
                            PrintSlider();

                            btnDelete.IsEnabled = true;
                        }

                    }
                    Mouse.OverrideCursor = Cursors.Arrow;
                };
                frmLoading.Owner = Window.GetWindow(this);
                frmLoading.ShowInTaskbar = false;
                frmLoading.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // The worker starts only once the modal dialog has loaded, under the shared flag
                // and the lock, so the dialog is up before any progress arrives.
                frmLoading.Loaded += delegate (object bgw_sender, RoutedEventArgs bgw_e)
                {
                    Sequence.Sequence.Instance().ThdControl.threadFlag.WaitOne(); ;

                    lock (this)
                    {
                        AsyncCommandImpl.Instance().Start(bgwCamera);
                    }
                    Sequence.Sequence.Instance().ThdControl.threadFlag.Set();
                };

                // Cancel shows a wait cursor, hides the bar and shows the text of resource M_880,
                // then asks AsyncCommandImpl to cancel. The wait cursor is put back in the
                // completion handler.
                frmLoading.btnCancel.Click += delegate (object bgw_sender, RoutedEventArgs bgw_e)
                {
                    Sequence.Sequence.Instance().ThdControl.threadFlag.WaitOne(); ;

                    lock (this)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        frmLoading.pbBar.Visibility = Visibility.Hidden;
                        frmLoading.lblToPathFolder.Content = Properties.Resources.M_880;

                        AsyncCommandImpl.Instance().Cancel();
                    }
                    Sequence.Sequence.Instance().ThdControl.threadFlag.Set();
                };

                // Playback is stopped before the modal dialog opens.
                WrapPlayStop();

                // Blocks until the completion handler closes the dialog after the last pass or a
                // cancel.
                frmLoading.ShowDialog();
            }
            catch (Exception)
            {
            }

            // The camera list is bound to LVDeviceDatas once the dialog has closed, with whatever
            // items were added.
            listMediaCamera.ItemsSource = LVDeviceDatas;
        }

        private void TreeView_SelectedItemChanged_Local(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The selection is read from the tree, because e is null when the window replays the
            // first selection, and a folder being selected afresh passes through no selection.
            BindDirectory directory = ListFolderLocal.DirectoryTree.SelectedItem as BindDirectory;
            // A folder that has vanished, or a node that is not a directory, leaves every state
            // unchanged.
            if (directory == null || !Directory.Exists(directory.Path))
            {
                return;
            }

            TimerSlidValue = 0;
            MoveScrollTop(listMediaLocal);

            // The folder is watched for changes, and kept in the config so that the tree opens
            // here the next time it is made.
            g_Path = directory.Path;
            // g_TempPath follows the chosen folder, so its thumbnails go under that folder's
            // "$Temp".
            g_TempPath = directory.Path;
            SetAppConfig("LastPath", g_Path);
            selectedDirectoryWatcher.Path = g_Path;
            selectedDirectoryWatcher.EnableRaisingEvents = true;

            // The list is emptied now; the tick fills it again.
            LVDatas.Clear();
            // The files are listed from a timer tick, so that this selection handler returns first.
            mTimerLocalFolder.Start();
        }

        /// <summary>
        /// Lists the supported files of the chosen local folder with their thumbnails, which are
        /// kept in its hidden $Temp folder. A worker builds them; a listing still running for the
        /// folder before is cancelled and its items are not added.
        /// </summary>
        private void timerlistMediaLocalTick(object sender, EventArgs e)
        {
            // Stopped at once, so one selection starts a single listing.
            mTimerLocalFolder.Stop();

            // The folder is captured, so a later selection that changes g_Path does not affect
            // this worker. The completion check compares against this value.
            string folder = g_Path;
            try
            {
                // CreateDirectory does nothing when the folder already exists; the folder is then
                // marked hidden.
                Directory.CreateDirectory(g_TempPath + "$Temp");
                File.SetAttributes(g_TempPath + "$Temp", FileAttributes.Hidden);
            }
            catch (Exception)
            {
                // A folder that cannot be written gets its thumbnails in the temp folder instead.
            }

            // LVDataCollectionCreateWorker must already hold a worker. The one still listing the
            // previous folder is asked to stop, and the field then takes the new one.
            LVDataCollectionCreateWorker.CancelAsync();
            BackgroundWorker worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            LVDataCollectionCreateWorker = worker;

            worker.DoWork += delegate (object bgw_sender, DoWorkEventArgs bgw_e)
            {
                // Only files directly in the folder are listed, in the order Directory.GetFiles
                // returns them; cancellation is checked before each file.
                foreach (string file in Directory.GetFiles(folder))
                {
                    if (worker.CancellationPending)
                    {
                        bgw_e.Cancel = true;
                        return;
                    }

                    // Files whose extension KMUFileUtility rejects are skipped without a
                    // thumbnail.
                    if (KMUFileUtility.IsValidFileExtension(file))
                    {
                        PlayImageInfo imageInfo = new PlayImageInfo();
                        GetImageInfoFromUrl(file, ref imageInfo);
                        // The item goes to the UI thread through ReportProgress, so LVDatas is
                        // only changed there. The percentage 0 is not used; the item travels in
                        // UserState.
                        worker.ReportProgress(0, CreateLVData(file, g_TempPath + "$Temp\\" + Path.GetFileName(file), ref imageInfo));
                    }
                }
            };

            worker.ProgressChanged += delegate (object bgw_sender, ProgressChangedEventArgs bgw_e)
            {
                // Reports already queued when a newer listing cancelled this worker are dropped,
                // so items of the old folder never reach the new list.
                if (!worker.CancellationPending)
                {
                    LVDatas.Add((LVData)bgw_e.UserState);
                }
            };

            // A file handed in is shown once its folder is listed.
            worker.RunWorkerCompleted += delegate (object bgw_sender, RunWorkerCompletedEventArgs bgw_e)
            {
                // The handed-in file is shown only when its folder equals the listed one, ignoring
                // case and trailing backslashes: "C:\Photos\a.jpg" against "c:\photos\" gives
                // "C:\PHOTOS" on both sides. It is then cleared so it is shown once.
                if (!bgw_e.Cancelled && bgw_e.Error == null && !string.IsNullOrEmpty(exDispFilePath)
                    && Path.GetDirectoryName(exDispFilePath).TrimEnd('\\').ToUpper().Equals(folder.TrimEnd('\\').ToUpper()))
                {
                    dispSelectFile(Path.GetFileName(exDispFilePath));
                    exDispFilePath = string.Empty;
                }
            };

            worker.RunWorkerAsync();
        }

        private void SetSelectedBackground()
        {
            // Colors each row's two text blocks from its template by hand: any selected row gets
            // gray (187,187,187) and the others dark (40,40,40). Each item needs a generated
            // container to be found.
            foreach (var item in listMediaCamera.Items)
            {

                ListBoxItem myListBoxItem = (ListBoxItem)(listMediaCamera.ItemContainerGenerator.ContainerFromItem(item));

                ContentPresenter contentPresenter = this.FindVisualChild<ContentPresenter>(myListBoxItem);

                DataTemplate dataTemplate = contentPresenter.ContentTemplate;
                TextBlock textBlock = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamera", contentPresenter);
                TextBlock textBlockAlternate = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamerabd", contentPresenter);

                if (myListBoxItem.IsSelected == true)
                {
                    if (listMediaCamera.SelectedItems.Count == 1)
                    {
                        textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                        textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                    }

                    if (listMediaCamera.SelectedItems.Count >= 2)
                    {
                        textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                        textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                    }
                }
                else
                {
                    textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));
                    textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));
                }
            }
        }

        /// <summary>
        /// Puts the player back in its no-file state for the camera list: layout, slider, size,
        /// screen, REC, sphere and time labels off, the play timer stopped and the file name
        /// cleared.
        /// </summary>
        private void SetControlForCamera()
        {
            SetLayouInit();
            TimerSlidValue = 0;
            ChangeSldValueToFrameNum(lPos);

            SetSelectedBackground();

            SelectFileName = string.Empty;

            SizeDisable();

            ScreenDisable();

            lbTimeLeft.Visibility = Visibility.Hidden;
            lbTimeRight.Visibility = Visibility.Hidden;

            IsMoviePlay = false;

            this.SetEnabledRangeSlider();

            if (mTimerPlay.Enabled) { mTimerPlay.Stop(); }

            WrapPlayStop();

            resetSelectFileName();

            RECStartDisable();

            SphereDisable();

            chkChangeSphere.IsChecked = false;

            ThumnailRemovePlayIcon();

            // A visible Play button is only disabled. When Pause is showing instead, as it is
            // while a movie plays, the buttons are swapped back and both forward and rewind are
            // turned off.
            if (btnPlay.Visibility == Visibility.Visible)
            {
                btnPlay.IsEnabled = false;
            }
            else
            {
                if (btnPlay.Visibility == Visibility.Hidden && btnPause.Visibility == Visibility.Visible)
                {
                    btnPause.Visibility = Visibility.Hidden;
                    btnPlay.Visibility = Visibility.Visible;
                    btnPlayRepeat.Visibility = Visibility.Visible;
                    btnPlay.IsEnabled = false;
                    ForRewardDisable();
                }
            }

            // Repeat playback is switched off for the next file.
            btnPlayRepeat.IsChecked = false;
        }

        private void listMediaDevice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TimerSlidValue = 0;
            // The arrow cursor is set before the guard, so it is reset even when the change is
            // ignored.
            this.Cursor = Cursors.Arrow;

            // Camera selections are handled only while the camera source radio is enabled and
            // checked.
            if (!radioCamera.IsEnabled || !WindowExtension.IsChecked(radioCamera))
            {
                return;
            }

            this.resetTagsList();
            // With nothing selected the player is emptied and delete and download are turned off.
            if (this.listMediaCamera.SelectedItems.Count == 0)
            {
                this.resetSelectFileName();
                this.btnDelete.IsEnabled = false;
                this.btnDownload.IsEnabled = false;
                SetSelectedBackground();
                this.SetControlForCamera();
                return;
            }

            this.IsMoviePlay = false;
            this.SetEnabledRangeSlider();
            if (this.mTimerPlay.Enabled) { this.mTimerPlay.Stop(); }
            this.GetSelectFileType();
            ClearGLWindow();
            WrapPlayStop();

            chkChangeSphere.Visibility = Visibility.Visible;

            ThumnailRemovePlayIconCamera();

            // The first selected item decides the file path, which is its name in the camera's
            // local folder.
            LVData selectData = (LVData)listMediaCamera.SelectedItems[0];
            string filePath = globalPathFolderCameraLocal + "\\" + selectData.Name;

            // With several files selected nothing is shown; they can be downloaded or deleted
            // together.
            if (listMediaCamera.SelectedItems.Count >= 2)
            {
                this.resetSelectFileName();
                this.btnDownload.IsEnabled = true;
                this.btnDelete.IsEnabled = true;
                this.SetControlForCamera();
                return;
            }

            g_SelectId = selectData.FileId;
            btnDownload.IsEnabled = false;
            btnDelete.IsEnabled = true;

            // Reselecting the file that is already shown only redraws the row colors.
            if (SelectFileName == filePath)
            {
                SetSelectedBackground();
                return;
            }

            MenuYouTubeEnabledChanged(this.Is360File());
            miSaveAs.IsEnabled = true;
            miSaveAs.Foreground.Opacity = 1;

            // A file already copied to the local folder is shown at once, with no transfer from
            // the device.
            if (IsExistsFileInCameraLocal(selectData.Name, globalPathFolderCameraLocal) && listMediaCamera.SelectedItems.Count >= 1)
            {
                ViewFileMediaCamera(listMediaCamera, selectData, false);
                this.Cursor = Cursors.Arrow;
                SetSelectedBackground();
                beforeData = selectData;
                PrintSlider();
                return;
            }

            // Delete stays off while the transfer runs; the completion handler enables it again.
            btnDelete.IsEnabled = false;
            //波紋ではない転送中ダイアログを作成
            HandleCopyFileProgress frmLoading = new HandleCopyFileProgress();

            bgwCamera = new BackgroundWorker();
            bgwCamera.WorkerReportsProgress = true;
            bgwCamera.WorkerSupportsCancellation = true;
            bgwCamera.WorkerReportsProgress = true;

            //処理実行中関数
            bgwCamera.DoWork += delegate (object bgw_sender, DoWorkEventArgs bgw_e)
            {
                try
                {
                    //ファイルを転送する関数を記載する
                    string strPath = string.Empty;
                    // The argument is the selected item, passed by RunWorkerAsync in the dialog's
                    // Loaded handler.
                    LVData objLVDataTemp = (LVData)bgw_e.Argument;
                    string path360 = objLVDataTemp.Mrk2;
                    string pathReal = objLVDataTemp.Mrk1;
                    string fileType = objLVDataTemp.Type;

                    //メモリキャッシュを使ってデータを読み込む必要がある
                    if (objInfoListCamera == null)
                    {
                        objInfoListCamera = new List<PTP_ObjectInfo>();
                        //デバイスにあるファイルをすべて取得する
                        PTP_EnumObjects(g_dirId, MTP_FORMATCODE.MTP_FORMATCODE_ALLIMAGES, objInfoListCamera);
                    }

                    // The object is looked up by FileId. An id no longer on the device gives "-1"
                    // and nothing is shown.
                    PTP_ObjectInfo objInfo = objInfoListCamera
                      .Where(p => p.Id == objLVDataTemp.FileId)
                      .FirstOrDefault();
                    if (objInfo != null)
                    {
                        // The transfer is written as "Id_FileName" in the camera's local folder
                        // and renamed in the completion handler.
                        strPath = System.IO.Path.Combine(globalPathFolderCameraLocal, (objInfo.Id + "_" + objInfo.FileName));
                        int transferResult = PTP_TransferImageObject(objInfo.Id, strPath, bgw_sender, bgw_e, bgwCamera, frmLoading);
                        if (transferResult == -1)
                        {
                            bgw_e.Cancel = true;
                            return;
                        }

                        String fileExtention = Path.GetExtension(strPath).ToUpper();
                        string thumbnailPath = string.Empty;
                        if (fileExtention == ".JPG" || fileExtention == ".MP4")
                        {
                            // The thumbnail is named "Thumbnail_Id_FileName" in the same local
                            // folder.
                            thumbnailPath = globalPathFolderCameraLocal + "\\Thumbnail_" + objInfo.Id + "_" + objInfo.FileName;
                            if (!System.IO.File.Exists(thumbnailPath))
                            {
                                if (System.IO.File.Exists(strPath))
                                {
                                    if (fileExtention == ".JPG")
                                    {
                                        SaveThumbnail(strPath, thumbnailPath, 192, 96, fileExtention);
                                    }

                                    if (fileExtention == ".MP4")
                                    {
                                        int videoW = 0;
                                        int videoH = 0;
                                        CalcThumbnailSize(strPath, ref videoW, ref videoH);
                                        Util.Mp4ToImage.MP4ToJPG(strPath, thumbnailPath, videoW, videoH);
                                    }
                                }
                            }
                        }
                        bgw_e.Result = (objInfo.Id + "#" + objInfo.FileName + "#" + strPath + "#" + path360);
                        // The second assignment replaces the first. For id 12 and file A.JPG, the
                        // result starts "12#A.JPG#" followed by the "12_A.JPG" path, the real
                        // path, the 360 path and the type.
                        bgw_e.Result = (objInfo.Id + "#" + objInfo.FileName + "#" + strPath + "#" + pathReal + "#" + path360 + "#" + fileType);
                    }
                    else
                    {
                        bgw_e.Result = "-1";
                    }
                    // Waits 100 ms before the worker ends.
                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                    // Any failure leaves "-1", which the completion handler treats as no file to
                    // show.
                    bgw_e.Result = "-1";
                }
            };

            bgwCamera.ProgressChanged += delegate (object bgw_sender, ProgressChangedEventArgs bgw_e)
            {
                frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
                frmLoading.pbBar.Value = bgw_e.ProgressPercentage;
                // While Maximum is still int.MaxValue, as the Loaded handler sets it, the bar
                // moves but no percentage is written. With Maximum 200 and progress 50, the text
                // would read "25%".
                if (frmLoading.pbBar.Maximum != Int32.MaxValue)
                {
                    frmLoading.txtProgress.Text =
                    ((int)((double)bgw_e.ProgressPercentage / (double)frmLoading.pbBar.Maximum * 100)).ToString() + "%";
                }
            };

            bgwCamera.RunWorkerCompleted += delegate (object bgw_sender, RunWorkerCompletedEventArgs bgw_e)
            {
                // The dialog closes first, which ends ShowDialog in the handler.
                frmLoading.Close();
                if (bgw_e.Error == null)
                {
                    //途中終了ボタンを押したときにフラグON
                    if (bgw_e.Cancelled)
                    {
                        ClearGLWindow();
                        WrapPlayStop();
                        IsMoviePlay = false;
                        chkChangeSphere.IsChecked = false;

                        ThumnailRemovePlayIconCamera();

                        // sender is the SelectionChanged sender captured by the closure, the list
                        // whose selection is cleared after a cancel.
                        ListBox lb = sender as ListBox;
                        lb.UnselectAll();
                    }
                    else
                    {
                        //selectFileNameはローカルのフルパス
                        SelectFileName = filePath;

                        if ((string)bgw_e.Result != "-1" && (string)bgw_e.Result != "-1")
                        {
                            // beforeData keeps the item that was last shown.
                            beforeData = selectData;

                            string[] resultRow = bgw_e.Result.ToString().Trim().Split('#');

                            //既存の動画とファイル名が同じの場合、最後に転送したファイルと再生してしまう
                            string resultId = "";
                            string resultName = string.Empty;
                            string resultSrc = string.Empty;
                            string resultDst = string.Empty;
                            string resultRealPath = string.Empty;
                            string result360Path = string.Empty;
                            string resultType = string.Empty;
                            resultId = resultRow[0].Trim();
                            resultName = resultRow[1];
                            resultSrc = resultRow[2];
                            resultRealPath = resultRow[3];
                            result360Path = resultRow[4];
                            resultType = resultRow[5];

                            // The "Id_Name" copy is moved to the plain name, replacing any file
                            // already there.
                            resultDst = globalPathFolderCameraLocal + "\\" + resultName;
                            if (System.IO.File.Exists(resultDst))
                            {
                                System.IO.File.Delete(resultDst);
                            }
                            if (System.IO.File.Exists(resultSrc))
                            {
                                System.IO.File.Move(resultSrc, resultDst);
                                if (!IsMoviePlay)
                                {
                                    bool? isChecked = this.radioCamera.IsChecked;
                                    if (listMediaCamera.SelectedItems.Count == 1 && isChecked == true)
                                    {

                                        // For a 360 image, Mrk1 gets the 360 path and Mrk2 the
                                        // real path; other types get them the other way round.
                                        if (resultType == THUMBNAIL_FILETYPE_360_IMAGE)
                                        {
                                            ViewFileMediaCamera(listMediaCamera, new LVData { FileId = uint.Parse(resultId), Name = resultName, Pic = resultName, Mrk1 = result360Path, Mrk2 = resultRealPath, Type = resultType }, false);
                                        }
                                        else
                                        {
                                            ViewFileMediaCamera(listMediaCamera, new LVData { FileId = uint.Parse(resultId), Name = resultName, Pic = resultName, Mrk1 = resultRealPath, Mrk2 = result360Path, Type = resultType }, false);
                                        }
                                    }
                                    else
                                    {
                                        // When the file is not shown, because the selection
                                        // changed or the camera radio is off, download is still
                                        // offered if the camera radio is checked.
                                        bool? mediaCameraIsChecked = this.radioCamera.IsChecked;
                                        if (mediaCameraIsChecked == true)
                                        {
                                            btnDownload.IsEnabled = true;
                                        }
                                    }
                                }
                                isFileCameraDownloaded = true;
                            }
                        }

                        // The play slider returns to its start; delete is enabled again.
                        sldPlay.Value = 0;
                        PrintSlider();
                        btnDelete.IsEnabled = true;
                    }
                }
                // Clears the wait cursor that the Cancel button set.
                Mouse.OverrideCursor = Cursors.Arrow;
            };

            frmLoading.Owner = Window.GetWindow(this);
            frmLoading.ShowInTaskbar = false;
            frmLoading.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            frmLoading.Loaded += delegate (object bgw_sender, RoutedEventArgs bgw_e)
            {
                // sender is the outer event's sender. bgw_sender is the dialog, whose bar is set
                // to 0..int.MaxValue before the worker starts with selectData.
                if (sender != null)        //ファイル選択されたら
                {
                    HandleCopyFileProgress fDialog = bgw_sender as HandleCopyFileProgress;
                    fDialog.pbBar.Minimum = 0;
                    fDialog.pbBar.Maximum = int.MaxValue;
                    fDialog.pbBar.Visibility = Visibility.Visible;
                    frmLoading.lblToPathFolder.Content = Properties.Resources.M_879.ToString();
                    bgwCamera.RunWorkerAsync(selectData);
                }
                else
                {
                    frmLoading.Close();
                }
            };

            frmLoading.btnCancel.Click += delegate (object bgw_sender, RoutedEventArgs bgw_e)
            {
                // Cancel disables its own button and asks the worker to stop. The transfer
                // receives the worker, and its -1 result becomes Cancel.
                if (sender != null)        //ファイル選択されたら
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    Button fDialogBtn = bgw_sender as Button;
                    fDialogBtn.IsEnabled = false;
                    bgwCamera.CancelAsync();
                }
                else
                {
                    frmLoading.Close();
                }
            };

            WrapPlayStop();

            // Blocks until the completion handler closes the dialog; the REC controls are dimmed
            // after it.
            frmLoading.ShowDialog();

            btnRECStart.IsEnabled = false;
            btnRECStart.Opacity = 0.3;
            lbRecTime.Opacity = 0.3;

            // Redraws the row colors as SetSelectedBackground does, but any failure, for example a
            // row without a generated container, is swallowed.
            try
            {
                foreach (var item in listMediaCamera.Items)
                {

                    ListBoxItem myListBoxItem = (ListBoxItem)(listMediaCamera.ItemContainerGenerator.ContainerFromItem(item));

                    ContentPresenter contentPresenter = this.FindVisualChild<ContentPresenter>(myListBoxItem);

                    DataTemplate dataTemplate = contentPresenter.ContentTemplate;
                    TextBlock textBlock = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamera", contentPresenter);
                    TextBlock textBlockAlternate = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamerabd", contentPresenter);

                    if (myListBoxItem.IsSelected == true)
                    {
                        if (listMediaCamera.SelectedItems.Count == 1)
                        {
                            textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                            textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                        }

                        if (listMediaCamera.SelectedItems.Count >= 2)
                        {
                            textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                            textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 187, 187, 187));
                        }
                    }
                    else
                    {
                        textBlock.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));
                        textBlockAlternate.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));
                    }
                }
            }
            catch (Exception)
            {
            }

            // The slider is redrawn for whatever file is now shown.
            PrintSlider();
        }

        private void listMediaLocal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TimerSlidValue = 0;

            // Local selections are handled only while the local source radio is checked.
            if (!WindowExtension.IsChecked(radioLocal))
            {
                return;
            }

            this.resetTagsList();
            // With one file selected it is shown. With none or several the player is emptied,
            // and several can still be deleted.
            if (listMediaLocal.SelectedItems.Count != 1)
            {
                resetSelectFileName();
                ResetMainFormAfterDeleteFile();
                btnDelete.IsEnabled = listMediaLocal.SelectedItems.Count > 1;
                ThumbnailBackgroundUpdate();
                return;
            }

            // SelectFileName holds g_Path + name, the same form that dispSelectFile hands to
            // ViewFileMedia.
            LVData selectData = (LVData)listMediaLocal.SelectedItems[0];
            // Selecting the file that is already shown only refreshes the row highlight.
            if (SelectFileName != g_Path + selectData.Name)
            {
                dispSelectFile(selectData.Name);
            }

            // Row backgrounds are refreshed on every path that gets past the guards.
            ThumbnailBackgroundUpdate();
        }

        /// <summary>
        /// Selects the named file of the local folder in its list and shows it in the player.
        /// fileName may be a full path; its folder is taken to be the one listed.
        /// </summary>
        private void dispSelectFile(string fileName)
        {
            // Reduced to a bare name, because list items are matched by Name.
            string name = Path.GetFileName(fileName);

            // The selection handler is detached, so the selection does not show the file again.
            listMediaLocal.SelectionChanged -= listMediaLocal_SelectionChanged;
            SelectedItemInLVData(LVDatas, name);
            listMediaLocal.SelectionChanged += listMediaLocal_SelectionChanged;

            LVData selectData = listMediaLocal.SelectedItem as LVData;
            // Shown only when the selection really holds the file. A name not in LVDatas leaves
            // the previous selection, whose name differs, so nothing opens.
            if (selectData != null && selectData.Name == name)
            {
                ViewFileMedia(listMediaLocal, g_Path + name, selectData);
            }
        }

        /// <summary>
        /// Shows a camera file, already in the camera's local folder, in the player; then it can
        /// be downloaded. With isPlay a movie starts playing at once.
        /// </summary>
        private void ViewFileMediaCamera(ListBox list, LVData selectData, bool isPlay)
        {
            // Camera files are always read from the camera's local folder by name.
            ViewFileMedia(list, globalPathFolderCameraLocal + "\\" + selectData.Name, selectData);
            btnDownload.IsEnabled = true;

            if (isPlay)
            {
                // Play is started as if the Play button had been clicked, with no sender or
                // arguments.
                Button_Click_Play(null, null);
            }
        }

        /// <summary>
        /// Opens a file of the list in the player (PlayInit). A movie gets the play controls and a
        /// slider that spans it: its frame count, read with its highlight tags, in milliseconds.
        /// The view controls serve 360 files, and the EXIF information is read from the file.
        /// </summary>
        private void ViewFileMedia(ListBox list, string filePath, LVData selectData)
        {
            // The previous file is closed and the form reset before the new file opens.
            resetSelectFileName();
            ResetMainFormAfterDeleteFile();
            // The reset shows the trimming panel; the panel of the edit chosen is shown again.
            RadioButton[] edits = { rbtnTrimming, rbtnStillCut, rbtnSoundAdd, rbtnEffectAdd, rbtnHighlightEdit, rbtnSaveYoutube, rbtnHighlightGen };
            // The edit panel index is the checked edit's position plus one. rbtnStillCut, at index
            // 1, gives ShowEditSubX(2); with none checked, FindIndex returns -1 and
            // ShowEditSubX(0) is called.
            ShowEditSubX(Array.FindIndex(edits, edit => edit.IsChecked == true) + 1);
            SelectFileName = filePath;
            WrapPlayInit(filePath, bSphereImage, global_X, global_Y);
            // Stays 0 for still images; only movies set a length below.
            lMovieTime = 0;

            btnDelete.IsEnabled = true;
            miSaveAs.IsEnabled = true;
            miSaveAs.Foreground.Opacity = 1;
            MenuYouTubeEnabledChanged(Is360File());

            if (selectData.Type == THUMBNAIL_FILETYPE_MOVIE || selectData.Type == THUMBNAIL_FILETYPE_360_MOVIE)
            {
                ShowHighLightTags(selectData, filePath, list.SelectedItems.Count);
                // The slider maximum is the movie length in milliseconds, converted from
                // totalFrame.
                lMovieTime = (long)frame2Msec(totalFrame);
                sldPlay.Maximum = lMovieTime;
                sldPlay.Visibility = Visibility.Visible;
                lbTimeLeft.Visibility = Visibility.Visible;
                lbTimeRight.Visibility = Visibility.Visible;
                lbTimeLeft.Content = timeLableShow(0);
                // The end label is rounded up to the last millisecond of its second: 12340 ms
                // gives 12340 + (999 - 340) = 12999, and 12000 also gives 12999.
                lbTimeRight.Content = timeLableShow(lMovieTime + (999 - lMovieTime % 1000));
                btnPlay.Visibility = Visibility.Visible;
                btnPlay.IsEnabled = true;
                btnPlayRepeat.Visibility = Visibility.Visible;
                btnReward.Visibility = Visibility.Visible;
                btnForward.Visibility = Visibility.Visible;
                btnBackHighLight.Visibility = Visibility.Visible;
                btnNextHighLight.Visibility = Visibility.Visible;
                ForRewardEnable();
                HilightEnable();
                // The play speed can be chosen for a movie.
                foreach (RadioButton speed in new[] { rbSpeed1_2, rbSpeed1_1, rbSpeed2_1, rbSpeed5_1 })
                {
                    speed.IsEnabled = true;
                    speed.Opacity = 1;
                }
                ExifDataSetMovie(filePath);
            }
            else
            {
                // Still images get the EXIF data of an image; movies get the movie version above.
                ExifDataSet(filePath);
            }

            // Zoom, size, screen, move and sphere controls and the position guide serve only 360
            // movies and images.
            if (selectData.Type == THUMBNAIL_FILETYPE_360_MOVIE || selectData.Type == THUMBNAIL_FILETYPE_360_IMAGE)
            {
                ZoomEnable();
                SizeEnable();
                ScreenEnable();
                MoveEnable();
                SphereEnable();
                InitPositionGuideImage(selectData.Pic, selectData.Type);
                MoveGuideCross();
            }

            // In the edit tab the chosen edit is set up again for the new file.
            if (rbTagEdit.IsChecked == true)
            {
                SetEditFunEnable();
                setThumbPosition();
            }
        }

        private bool IsExistsFileInCameraLocal(string fileName, string folderPath)
        {
            // True only when the file with that name exists directly in the given folder.
            return File.Exists(Path.Combine(folderPath, fileName));
        }

        /// <summary>
        /// No file is shown any more: playing stops, the view is emptied and the name cleared.
        /// </summary>
        private void resetSelectFileName()
        {
            // The play timer stops before the player does, and the view is emptied before the name
            // is cleared.
            if (mTimerPlay.Enabled) { mTimerPlay.Stop(); }
            IsMoviePlay = false;
            MediaElementStop();
            WrapPlayStop();
            ClearGLWindow();
            SelectFileName = string.Empty;
        }

        public void DragUpdateSlider()
        {
            PrintSlider();
            // Only the trimming edit tracks whether a clip is marked.
            if (rbtnTrimming.IsChecked == true)
            {
                // A clip counts as chosen when either thumb sits strictly between its slider's
                // Minimum and Maximum. With a range of 0..10000, thumbs at 0 and 10000 give false;
                // a lower thumb at 500 gives true.
                if ((rangeSlider1.UpperSlider.Value != rangeSlider1.UpperSlider.Minimum &&
                    rangeSlider1.UpperSlider.Value != rangeSlider1.UpperSlider.Maximum) ||
                   (rangeSlider1.LowerSlider.Value != rangeSlider1.LowerSlider.Minimum &&
                   rangeSlider1.LowerSlider.Value != rangeSlider1.LowerSlider.Maximum))
                {
                    isTrimmingClipSelected = true;
                }
                else
                {
                    isTrimmingClipSelected = false;
                }
            }
        }
    }
}
