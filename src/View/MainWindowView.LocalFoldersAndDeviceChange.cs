/*
 * Serves the main window's edit-screen exit check, drag and drop onto the player and the local
 * list and folder tree, enabling of the tag and highlight menus, and a Win32 message hook for the
 * mouse wheel and device changes. When the set of ready drives changes, HwndHandler queues each
 * affected drive root in GlobalVar.UpdatePathList, marks the batch CHANGE or DELETE in
 * GlobalVar.states, and starts mTimerLocalFolderReal. The timer's tick runs UpdateLocalFolderTree,
 * which passes each queued path to the matching search method to add, remove or re-add an entry in
 * the tree. SelectPathFlag records whether a removed entry was selected, so a later step can
 * select its parent or its new entry and point g_Path and the directory watcher there. The hook
 * also registers and unregisters handle notifications for portable devices as they arrive or are
 * about to be removed.
 */
using KeyMissionUtility.Util;
using KeyMissionUtility.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// MainWindowView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowView : System.Windows.Window
    {
        /// <summary>編集画面から他の画面へ遷移した際に発生する
        /// 編集画面から遷移した際の動作を実装し編集画面から遷移できるかのフラグを返す。</summary>
        /// <param name="sender">遷移した際のボタンのオブジェクト</param>
        /// <param name="e">遷移した際のイベント</param>
        /// <returns>編集画面から遷移できるかのBool値</returns>
        private bool BeforLeaveEditScreen(object sender, RoutedEventArgs e)
        {
            // Both statuses are set to 3 before the handler runs, so a handler that leaves them
            // alone keeps leaving allowed. With no edit radio button checked, no handler runs,
            // both stay 3 and the method returns true.
            this.CommonSaveDialog_Status = 3;
            this.ProgressDialog_Status = 3;
            string editMenunName = "";
            // isConfirmEditing stays true only while the chosen handler runs and is set back to
            // false just before returning.
            this.isConfirmEditing = true;
            bool leavePermission = true;

            // If more than one radio button in GridEdit were checked, the last one found in child
            // order would decide which handler runs.
            foreach (var control
                     in this.GridEdit.Children.OfType<System.Windows.Controls.RadioButton>())
            {
                if (control.IsChecked == true)
                {
                    editMenunName = control.Name;
                }
            }

            switch (editMenunName)
            {
                case "rbtnTrimming":
                    this.HandlerWithOutTrimmingClip(sender, e);
                    break;

                case "rbtnSoundAdd":
                    this.HandlerWithOutSoundAdd(sender, e);
                    break;

                case "rbtnEffectAdd":
                    this.HandlerWithOutEffectAdd(sender, e);
                    break;

                // The highlight edit screen runs two exit handlers, the add handler first and then
                // the edit handler. Both can change the two dialog statuses that are tested below.
                case "rbtnHighlightEdit":
                    this.HandlerWithOutHighlightAdd(sender, e);
                    this.HandlerWithOutHighlightEdit(sender, e);
                    break;

                case "rbtnHighlightGen":
                    this.HandlerWithOutHighlightGen(sender, e);
                    break;
            }

            // Leaving is refused when the save dialog status ends at 0, or when it ends at 1 while
            // the progress status is 0. Every other pair of values, including the initial 3 and 3,
            // lets the user leave.
            if (this.CommonSaveDialog_Status == 0 || (this.CommonSaveDialog_Status == 1 && this.ProgressDialog_Status == 0))
            {
                leavePermission = false;
            }

            this.isConfirmEditing = false;
            return leavePermission;
        }

        /// <summary>編集画面の遷移時に発生するイベント</summary>
        /// <param name="sender">遷移した際のオブジェクト</param>
        /// <param name="e">遷移した際のイベント</param>
        private void Edit_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The sender is cast directly, so this handler must only be attached to RadioButton
            // controls.
            RadioButton radio = (RadioButton)sender;

            // When leaving is refused, the clicked button is unchecked and the event is marked
            // handled. The mouse press therefore never reaches the button, and the current edit
            // screen stays in place.
            if (this.BeforLeaveEditScreen(sender, e) == false)
            {
                radio.IsChecked = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// PC画面にドラッグ＆ドロップされたファイルがManageできるファイルかどうか
        /// </summary>
        /// <param name="ddTarget">コピー先のフォルダ</param>
        /// <param name="files">ドロップされたファイル情報</param>
        /// <returns></returns>
        private bool IsValidPathForDragAndDropListFolderLocal(BindDirectory ddTarget, params string[] files)
        {
            // A null array (data that is not a file list) and an empty array are both rejected
            // before any path work is done.
            if (files == null || files.Any() == false)
            {
                return false;
            }

            // Accepts the drop when at least one file would land at a new path, exists on disk and
            // has a supported extension. For example, dropping C:\A\x.mp4 on a folder whose Path
            // is C:\A\ gives Path.Combine("C:\A\", "x.mp4") == "C:\A\x.mp4", so that file does not
            // count. The comparison is the ordinal, case-sensitive string operator.
            string copyTargetPath = ddTarget.Path;

            // ドラッグ＆ドロップしたファイルがあり かつ コピー先のファイルと出所のパスが異なる場合 かつ 存在するファイルの場合
            // かつ ファイルの拡張子がサポートしているディレクトリの場合
            if (files.Any(x => Path.Combine(copyTargetPath, Path.GetFileName(x)) != x &&
                               File.Exists(x) &&
                               KMUFileUtility.IsValidFileExtension(x)) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// PC画面にドラッグ＆ドロップされたファイルがManageできるファイルかどうか
        /// </summary>
        /// <param name="files">ドロップされたファイル情報</param>
        /// <returns></returns>
        private bool IsValidPathForDragAndDropListMediaLocal(params string[] files)
        {
            // Uses the same rule as the folder check, but the destination is g_Path, the folder
            // the local list shows. A mix of valid and invalid files is accepted as long as at
            // least one file passes.
            if (files == null || files.Any() == false)
            {
                return false;
            }

            // ドラッグ＆ドロップしたファイルがあり かつ コピー先のファイルと出所のパスが異なる場合 かつ 存在するファイルの場合
            // かつ ファイルの拡張子がサポートしているディレクトリの場合
            if (files.Any(x => Path.Combine(this.g_Path, Path.GetFileName(x)) != x &&
                               File.Exists(x) &&
                               KMUFileUtility.IsValidFileExtension(x)) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>カメラ画面上にドラッグされたファイルがDrop可能かどうか</summary>
        /// <param name="files">選択されたファイル</param>
        /// <returns>適切かどうか/returns>
        private bool IsValidPathForDragAndDropWindowHostElement(params string[] files)
        {
            // Only the first dropped file is checked here, and only the first one is shown on
            // drop, so any other files in the drag are ignored.
            if (files == null || files.Any() == false)
            {
                return false;
            }

            // 先頭のファイルを見てファイルのコピー可能判定を行う ファイルの仕様を単純化する為
            string copyFile = files.First();

            // ドラッグされたファイルが存在しない場合
            if (File.Exists(copyFile) == false)
            {
                return false;
            }

            // 対応ファイルないの場合
            if (!KMUFileUtility.IsValidFileExtension(copyFile))
            {
                return false;
            }

            // ファイル名で始まっている場合は指定フォルダ内にファイルがないため
            if (copyFile.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // A path that starts with a separator has no drive letter, so it is rejected.
                return false;
            }

            // The selected item is read from the camera list or the local list, depending on which
            // source radio button is checked. Only the first selected item counts.
            LVData selectData = null;
            if (this.radioCamera.IsChecked.Value)
            {
                // カメラの場合
                selectData = this.listMediaCamera.SelectedItems.OfType<LVData>().FirstOrDefault();
            }
            else
            {
                // ローカルの場合
                selectData = this.listMediaLocal.SelectedItems.OfType<LVData>().FirstOrDefault();
            }

            // コピー先のフォルダと同じファイル
            if (!string.IsNullOrEmpty(this.g_Path) && selectData != null &&
             !string.IsNullOrEmpty(selectData.Name))
            {
                // Rejects the drag only when the file is the one already selected in the folder
                // g_Path. If g_Path is empty, or nothing with a name is selected, the file is
                // accepted.
                if (Path.Combine(this.g_Path, selectData.Name) == copyFile)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Over the player a dragged .JPG or .MP4 can be dropped, to be shown.
        /// </summary>
        private void WindowHostElement_DragEnter(object sender, DragEventArgs e)
        {
            // Non-file data makes the as-cast yield null, which the check rejects, so the cursor
            // shows no drop. Handled stops the routed event from going on to parent elements.
            e.Effects = this.IsValidPathForDragAndDropWindowHostElement(e.Data.GetData(DataFormats.FileDrop) as string[]) ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        private void WindowHostElement_DragOver(object sender, DragEventArgs e)
        {
            // DragOver repeats the DragEnter check, so the allowed effect is set again on every
            // move over the player.
            this.WindowHostElement_DragEnter(sender, e);
        }

        /// <summary>
        /// A file dropped on the player is shown as one sent by a second start of the program: its
        /// folder is chosen in the local tree and the file in the list.
        /// </summary>
        private void WindowHostElement_Drop(object sender, DragEventArgs e)
        {
            // The check is run again at drop time, because a drag may not have passed through
            // DragEnter with the same data.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (this.IsValidPathForDragAndDropWindowHostElement(files))
            {
                // Only the first file is passed on, the same file the check looked at.
                this.ReceiveMessage(files.First());
            }
        }

        /// <summary>
        /// Before a file handed in is shown, a playing movie is paused.
        /// </summary>
        private void DropProcess()
        {
            // The pause handler is called directly with null sender and args, so it must not
            // depend on either argument.
            if (this.IsMoviePlay)
            {
                this.Button_Click_Pause(null, null);
            }
        }

        /// <summary>
        /// Dragging over the local list or folder tree: files that can be copied into the folder
        /// shown, or into the folder under the pointer, are accepted. A folder the pointer rests
        /// on for a second is opened.
        /// </summary>
        private void ListLocal_DragOver(object sender, DragEventArgs e)
        {
            // The folder is taken from the DataContext of the element under the pointer. Over the
            // media list this is usually not a BindDirectory, so folder is null there.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            BindDirectory folder = (e.OriginalSource as FrameworkElement)?.DataContext as BindDirectory;
            // Over the media list the target is g_Path. Over the tree the drag is accepted only
            // when the pointer is on a folder item that passes the folder check.
            bool isValid = (sender == this.listMediaLocal) ? this.IsValidPathForDragAndDropListMediaLocal(files)
                                                           : (folder != null && this.IsValidPathForDragAndDropListFolderLocal(folder, files));
            e.Effects = isValid ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;

            // The timer is restarted only when the folder under the pointer changes, null
            // included. Repeated DragOver events over the same folder let it run out, so it
            // measures how long the pointer rests on one folder.
            if (folder != this.dragOverFolder)
            {
                this.dragOverFolder = folder;
                // Calling Stop before Start resets the interval, so the count begins again for the
                // new folder.
                mTimerLocalDragAndDrop.Stop();
                mTimerLocalDragAndDrop.Start();
            }
        }

        private void timercheckExpandTick(object sender, EventArgs e)
        {
            // The timer is stopped first so the folder is expanded once and not on every interval.
            mTimerLocalDragAndDrop.Stop();
            if (this.dragOverFolder != null)
            {
                // A null dragOverFolder means the pointer was off any folder when the timer ran
                // out, so nothing is expanded.
                this.dragOverFolder.IsExpanded = true;
            }
        }

        /// <summary>
        /// Files dropped on the local list are copied into the folder shown, and on a folder of
        /// the tree into that folder; the folder's watcher then lists them. A file of the same
        /// name already there is kept.
        /// </summary>
        private void ListLocal_Drop(object sender, DragEventArgs e)
        {
            // Stopping the timer here keeps a pending expand from firing after the drop.
            mTimerLocalDragAndDrop.Stop();
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            BindDirectory folder = (e.OriginalSource as FrameworkElement)?.DataContext as BindDirectory;
            // A drop on the list copies into g_Path. A drop on the tree copies into the folder
            // under the pointer, or nowhere if the pointer is not on one.
            string targetPath = (sender == this.listMediaLocal) ? this.g_Path : folder?.Path;
            if (targetPath == null || files == null)
            {
                return;
            }

            try
            {
                // Files that are missing or have an unsupported extension are skipped without a
                // message.
                foreach (string file in files.Where(x => File.Exists(x) && KMUFileUtility.IsValidFileExtension(x)))
                {
                    string target = Path.Combine(targetPath, Path.GetFileName(file));
                    // A file dropped into its own folder, or over an existing file of the same
                    // name, is skipped, so nothing is overwritten.
                    if (target != file && !File.Exists(target))
                    {
                        // File.Copy is used without overwrite. If the target appears between the
                        // check and the copy, it throws and the catch below runs.
                        File.Copy(file, target);
                    }
                }
            }
            catch (Exception)
            {
                // The first failed copy stops the loop. Files copied before it stay in place, the
                // remaining ones are not copied, and one error dialog is shown.
                this.ShowErrorDialog(1, 3);
            }
        }

        /// <summary>
        /// タグ設定有効 or 無効設定を行う
        /// </summary>
        /// <param name="isEnabled">有効状態</param>
        private void SetRbTagEditEnabled(bool isEnabled)
        {
            // RadioButtonのCameraが存在する場合
            if (this.radioCamera.IsChecked != null)
            {
                // RadioButtonのCameraが選択された場合
                if (this.radioCamera.IsChecked.Value)
                {
                    // タグ設定を無効にする
                    this.rbTagEdit.IsEnabled = false;

                    // While the camera source is checked, tag editing stays disabled whatever
                    // isEnabled says. Only the local source, or an undetermined camera state, uses
                    // the argument.
                    return;
                }
            }

            // タグ設定画面の状態を引数に応じて有効無効化
            this.rbTagEdit.IsEnabled = isEnabled;
        }

        /// <summary>ハイライトを抽出するかどうかのdllから取得した値を有効無効設定に設定する</summary>
        private void SetHighlightGenEnabled()
        {
            // 選択した項目の現在のチェックが入っている場合
            if (this.rbTagEdit.IsChecked != null && this.rbTagEdit.IsChecked.Value)
            {
                // ハイライトを抽出するかどうかの有効判定
                bool enableFlg;
                // Nothing is changed unless the tag edit button is checked, so in any other state
                // the highlight button keeps whatever state it had.
                if (this.listMediaLocal.SelectedItems.Count == 0)
                {
                    this.rbtn_setIsEnabled(rbtnHighlightGen, false);
                }
                else if (string.IsNullOrEmpty(this.selectFileName))
                {
                    this.rbtn_setIsEnabled(rbtnHighlightGen, false);
                }
                else if (!File.Exists(this.selectFileName))
                {
                    this.rbtn_setIsEnabled(rbtnHighlightGen, false);
                }
                else
                {
                    // The highlight button is enabled only when the selected file exists and
                    // isExistHighlightTag returns 0. No selection, an empty file name or a missing
                    // file disables it.
                    enableFlg = isExistHighlightTag(this.selectFileName) == 0;
                    this.rbtn_setIsEnabled(rbtnHighlightGen, enableFlg);
                }
            }
        }

        /// <summary>
        /// Enables or disables an edit menu radio button, dimming it when disabled.
        /// </summary>
        private void rbtn_setIsEnabled(RadioButton radioButton, bool isEnabled)
        {
            radioButton.IsEnabled = isEnabled;
            // A disabled button is drawn at 0.3 opacity, and an enabled one is set back to full
            // opacity.
            radioButton.Opacity = isEnabled ? 1.0 : 0.3;
        }

        /// <summary>
        /// Local画面にフォルダを表示させるための準備
        /// </summary>
        private void UpdateLocalFolderTree()
        {
            // This new list is replaced at once by the tree's current ItemsSource, so the tree's
            // own list is edited in place.
            BindDirectoryList makedListFolderLocal = new BindDirectoryList();
            BindDirectory bd;
            string Createdir = string.Empty;
            makedListFolderLocal = (BindDirectoryList)ListFolderLocal.DirectoryTree.ItemsSource;
            bool checkFind;

            // GlobalVar.states is read once per path but holds one value for the whole batch.
            // Every queued path is therefore applied as the same kind of change.
            foreach (var path in GlobalVar.UpdatePathList)
            {
                checkFind = false;

                // Each top-level entry of the tree, such as a drive root, is tried in turn as the
                // place where the path belongs.
                int searchNum = makedListFolderLocal.Count;
                for (int searchIndex = 0; searchIndex < searchNum; searchIndex++)
                {
                    // Each root's search starts with no parent found.
                    Createdir = string.Empty;
                    bd = makedListFolderLocal[searchIndex];

                    // CHANGE first lets searchChangeDirectory find the deepest known parent among
                    // the root's children and add the path under it.
                    if (GlobalVar.states == GlobalVar.CALLSTATE.CHANGE)
                    {
                        if (this.searchChangeDirectory(bd.directories, path, ref Createdir))
                        {
                            checkFind = true;
                            break;
                        }

                        // If no child matched, the path is added directly under this entry when
                        // the entry is one of the 26 drive roots and the path contains it. For
                        // example, D:\New goes under D:\.
                        for (int i = 0; i < 26; i++)
                        {
                            if (bd.Path == GlobalVar.rootdrive[i] && path.Contains(bd.Path))
                            {
                                // A fresh SHFILEINFO is passed in. The new entry carries no shell
                                // data from this code.
                                bd.directories.Add(new BindDirectory(path, new ClassWin32.SHFILEINFO()));
                                checkFind = true;
                                break;
                            }
                        }
                    }
                    else if (GlobalVar.states == GlobalVar.CALLSTATE.DELETE)
                    {
                        // DELETE: searchDeleteDirectory removes a matching entry at any depth
                        // below the root. It sets SelectPathFlag when the removed entry was
                        // selected.
                        if (this.searchDeleteDirectory(bd.directories, path, ref Createdir))
                        {
                            checkFind = true;

                            // When the deleted folder was selected and this root still exists, the
                            // root becomes the selected folder. g_Path, the temporary path and the
                            // directory watcher are all pointed at it.
                            if (this.SelectPathFlag && System.IO.Directory.Exists(bd.Path))
                            {
                                // The local selection handler is attached only while IsSelected is
                                // set and is removed right after. This selection change is the
                                // only one here that runs through that handler.
                                this.ListFolderLocal.DirectoryTree.SelectedItemChanged += this.TreeView_SelectedItemChanged_Local;
                                this.g_Path = bd.Path;
                                this.g_TempPath = bd.Path;
                                this.selectedDirectoryWatcher.Path = this.g_Path;
                                bd.IsSelected = true;
                                bd.IsExpanded = false;

                                this.SelectPathFlag = false;
                                this.ListFolderLocal.DirectoryTree.SelectedItemChanged -= this.TreeView_SelectedItemChanged_Local;
                            }

                            break;
                        }

                        // When no deeper match was found, only direct children of a drive root are
                        // checked. Child paths are stored with a trailing backslash, hence the
                        // path + "\\" comparison.
                        for (int i = 0; i < 26; i++)
                        {
                            if (checkFind)
                            {
                                break;
                            }

                            if (bd.Path == GlobalVar.rootdrive[i] && path.Contains(bd.Path))
                            {
                                for (int j = 0; j < bd.directories.Count(); j++)
                                {
                                    // For example, deleting D:\Work matches the child D:\Work\ of
                                    // the root D:\.
                                    if (bd.directories[j].Path.Equals(path + "\\"))
                                    {
                                        if (bd.directories[j].IsSelected)
                                        {
                                            this.SelectPathFlag = true;
                                        }
                                        else
                                        {
                                            this.SelectPathFlag = false;
                                        }

                                        // SelectPathFlag is set before the entry is removed, from
                                        // whether it was selected. A later path or call can then
                                        // move the selection.
                                        bd.directories.RemoveAt(j);
                                        checkFind = true;
                                        break;
                                    }
                                }

                                if (checkFind)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else if (GlobalVar.states == GlobalVar.CALLSTATE.RENAME)
                    {
                        // RENAME: searchRenameDirectory removes the entry whose path is
                        // Watcher.oldFullPath and adds the new path, selecting it if the old one
                        // was selected.
                        if (this.searchRenameDirectory(bd.directories, path, ref Createdir))
                        {
                            checkFind = true;
                            break;
                        }

                        for (int i = 0; i < 26; i++)
                        {
                            if (checkFind)
                            {
                                break;
                            }

                            if (bd.Path == GlobalVar.rootdrive[i] && path.Contains(bd.Path))
                            {
                                // If the rename was not placed deeper, the new path is added
                                // directly under the matching drive root.
                                bd.directories.Add(new BindDirectory(path, new ClassWin32.SHFILEINFO()));
                                checkFind = true;

                                // If the renamed folder was selected, the just-added entry (the
                                // last one in the list) is selected, and g_Path and the watcher
                                // take the tree's current TreeViewPath.
                                if (this.SelectPathFlag && System.IO.Directory.Exists(bd.Path))
                                {
                                    this.g_Path = this.ListFolderLocal.TreeViewPath;
                                    this.selectedDirectoryWatcher.Path = this.g_Path;
                                    this.g_TempPath = this.ListFolderLocal.TreeViewPath;
                                    bd.directories[bd.directories.Count() - 1].IsSelected = true;
                                    bd.directories[bd.directories.Count() - 1].IsExpanded = false;

                                    this.SelectPathFlag = false;
                                }

                                break;
                            }
                        }
                    }
                }

                // A path that no root entry took is handled at the top level: CHANGE adds it as a
                // new root, and DELETE removes a root with exactly that path. Drive roots queued
                // by HwndHandler end up here.
                if (!checkFind)
                {
                    if (GlobalVar.states == GlobalVar.CALLSTATE.CHANGE)
                    {
                        makedListFolderLocal.Add(new BindDirectory(path, new ClassWin32.SHFILEINFO()));
                        checkFind = true;
                    }
                    else if (GlobalVar.states == GlobalVar.CALLSTATE.DELETE)
                    {
                        // The comparison is exact, so a drive root is removed only when the queued
                        // string equals the stored root path.
                        for (int i = 0; i < makedListFolderLocal.Count(); i++)
                        {
                            if (makedListFolderLocal[i].Path.Equals(path))
                            {
                                makedListFolderLocal.RemoveAt(i);
                                checkFind = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Setting ItemsSource to null first forces the TreeView to rebuild its items from the
            // same list. Assigning the same reference alone would not count as a change.
            ListFolderLocal.DirectoryTree.ItemsSource = null;
            ListFolderLocal.DirectoryTree.ItemsSource = makedListFolderLocal;

            // The queue is cleared so each batch is applied once. Paths queued after this method
            // started are cleared too.
            GlobalVar.UpdatePathList.Clear();
        }

        /// <summary>
        /// Applies the folder and drive changes the watchers gathered to the local folder tree,
        /// then lets the watchers gather again.
        /// </summary>
        private void timerLocalFolderRealTick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each batch runs once per Start.
            mTimerLocalFolderReal.Stop();
            try
            {
                // UpdateLocalFolderTree clears the queue itself when it finishes without error.
                this.UpdateLocalFolderTree();
            }
            catch (Exception)
            {
                // A change the tree cannot place is dropped, and the tree stays as it was.
                GlobalVar.UpdatePathList.Clear();
            }

            // Clearing both flags ends the batch. HwndHandler sets busy when it queues a drive
            // root, and Realtimeflag causes the timer to start.
            GlobalVar.Realtimeflag = false;
            GlobalVar.busy = false;
        }

        /// <summary>
        /// 親ディレクトリから名前の変更されたディレクトリを探す
        /// </summary>
        /// <param name="bindDirectoryList">ビルディングディレクトリ</param>
        /// <param name="searchPath">捜索するディレクトリパス</param>
        /// <param name="md">捜索フォルダ作成用のパス</param>
        /// <returns>見つけたかどうか</returns>
        private bool searchChangeDirectory(List<BindDirectory> bindDirectoryList, string searchPath, ref string md)
        {
            // md is passed by reference. Each level sets it to the matching parent's path before
            // descending, and the caller starts with an empty string.
            bool checkfind = false;
            if (bindDirectoryList != null)
            {
                for (int i = 0; i < bindDirectoryList.Count(); i++)
                {
                    // Contains tests for a substring. Because stored paths end in a separator,
                    // C:\A\ matches C:\A\B but not C:\AB.
                    if (searchPath.Contains(bindDirectoryList[i].Path))
                    {
                        // An entry whose child list is null ends the search as found, with md
                        // emptied, and nothing is added.
                        if (bindDirectoryList[i].directories == null)
                        {
                            md = string.Empty;
                            checkfind = true;
                        }
                        else
                        {
                            // Worked example: with C:\A\ holding an empty child list and
                            // searchPath C:\A\B, md becomes C:\A\. The recursive call finds no
                            // match in the empty list, so it adds C:\A\B there and returns true.
                            md = bindDirectoryList[i].Path;
                            if (this.searchChangeDirectory(bindDirectoryList[i].directories, searchPath, ref md))
                            {
                                checkfind = true;
                                break;
                            }
                        }
                    }
                }

                // The path is added at this level only when a parent matched somewhere above. At
                // the top level md is still empty, so the method returns false and the caller
                // tries the drive root instead.
                if (!checkfind && md != string.Empty)
                {
                    bindDirectoryList.Add(new BindDirectory(searchPath, new ClassWin32.SHFILEINFO()));
                    checkfind = true;
                }
            }

            return checkfind;
        }

        /// <summary>
        /// フォルダを削除したディレクトリから探す
        /// </summary>
        /// <param name="bd">ビルディングディレクトリ</param>
        /// <param name="searchPath">捜索するディレクトリパス</param>
        /// <param name="md">捜索フォルダ作成用のパス</param>
        /// <returns>見つけたかどうか</returns>
        private bool searchDeleteDirectory(List<BindDirectory> bd, string searchPath, ref string md)
        {
            // The search works like the change search, but a match removes an entry. The parent
            // one level up then takes the selection if the removed entry had it.
            bool checkfind = false;
            if (bd != null)
            {
                for (int i = 0; i < bd.Count(); i++)
                {
                    // A stored path contained in searchPath is an ancestor of the deleted folder,
                    // so the search descends into its children.
                    if (searchPath.Contains(bd[i].Path))
                    {
                        // As in the change search, a null child list counts as found even though
                        // nothing is removed.
                        if (bd[i].directories == null)
                        {
                            md = string.Empty;
                            checkfind = true;
                        }
                        else
                        {
                            md = bd[i].Path;
                            if (this.searchDeleteDirectory(bd[i].directories, searchPath, ref md))
                            {
                                // After a deeper removal, this entry, the deleted folder's parent,
                                // is selected if the deleted one was selected and the parent still
                                // exists on disk.
                                if (this.SelectPathFlag && System.IO.Directory.Exists(bd[i].Path))
                                {
                                    this.ListFolderLocal.DirectoryTree.SelectedItemChanged += this.TreeView_SelectedItemChanged_Local;
                                    // g_Path is taken from the tree's TreeViewPath, not from this
                                    // entry's Path.
                                    this.g_Path = this.ListFolderLocal.TreeViewPath;
                                    this.g_TempPath = this.ListFolderLocal.TreeViewPath;
                                    this.selectedDirectoryWatcher.Path = this.g_Path;
                                    bd[i].IsSelected = true;
                                    bd[i].IsExpanded = false;

                                    this.SelectPathFlag = false;

                                    this.ListFolderLocal.DirectoryTree.SelectedItemChanged -= this.TreeView_SelectedItemChanged_Local;
                                }

                                checkfind = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A stored path that is not an ancestor is tested as the deleted folder
                        // itself. Worked example: deleting C:\A\B compares C:\A\B\ with each child
                        // of C:\A\.
                        if ((searchPath + "\\").Equals(bd[i].Path))
                        {
                            if (bd[i].IsSelected)
                            {
                                this.SelectPathFlag = true;
                            }
                            else
                            {
                                this.SelectPathFlag = false;
                            }

                            // Removing an item from the list being looped is safe here because the
                            // loop breaks at once.
                            bd.RemoveAt(i);
                            checkfind = true;
                            break;
                        }
                    }
                }
            }

            return checkfind;
        }

        /// <summary>
        /// フォルダ名を変更したディレクトリから探す
        /// </summary>
        /// <param name="bd">ビルディングディレクトリ</param>
        /// <param name="searchPath">捜索するディレクトリパス</param>
        /// <param name="md">捜索フォルダ作成用のパス</param>
        /// <returns>見つけたかどうか</returns>
        private bool searchRenameDirectory(List<BindDirectory> bd, string searchPath, ref string md)
        {
            // Watcher.oldFullPath is shared with the watcher code. It holds the renamed folder's
            // old path until this method removes that entry.
            bool checkfind = false;

            // Lists on another drive root than the old path are skipped; an empty list, or a search
            // after the old entry was removed, goes on.
            if (bd != null && bd.Count > 0 && !string.IsNullOrEmpty(Watcher.oldFullPath) && !Path.GetPathRoot(bd[0].Path).Equals(Path.GetPathRoot(Watcher.oldFullPath)))
            {
                return checkfind;
            }

            // The first pass removes the old entry, and the second pass finds where the new path
            // belongs.
            if (bd != null)
            {
                int i = 0;
                for (; i < bd.Count(); i++)
                {
                    // Only an exact match is removed. Clearing oldFullPath afterwards stops later
                    // levels and later roots from removing again or skipping by drive.
                    if (bd[i].Path.Equals(Watcher.oldFullPath))
                    {
                        if (bd[i].IsSelected)
                        {
                            this.SelectPathFlag = true;
                        }
                        else
                        {
                            this.SelectPathFlag = false;
                        }

                        bd.RemoveAt(i);
                        Watcher.oldFullPath = string.Empty;
                        break;
                    }
                }

                // The second pass descends the same way as the change search, through stored paths
                // contained in the new path.
                i = 0;
                for (; i < bd.Count(); i++)
                {
                    // Every entry is checked at each level; the loop stops only when a deeper
                    // level has found a place.
                    if (searchPath.Contains(bd[i].Path))
                    {
                        if (bd[i].directories == null)
                        {
                            md = string.Empty;
                            checkfind = true;
                        }
                        else
                        {
                            md = bd[i].Path;
                            if (this.searchRenameDirectory(bd[i].directories, searchPath, ref md))
                            {
                                checkfind = true;
                                break;
                            }
                        }
                    }
                }

                // Unlike the change search, the new path is added to this list even when md is
                // empty. The first level with no deeper match takes it.
                if (!checkfind)
                {
                    bd.Add(new BindDirectory(searchPath, new ClassWin32.SHFILEINFO()));

                    if (this.SelectPathFlag)
                    {
                        // A separator is appended to g_Path because stored folder paths end in
                        // one.
                        this.g_Path = searchPath + System.IO.Path.DirectorySeparatorChar;
                        this.selectedDirectoryWatcher.Path = this.g_Path;
                        // When no match broke the second loop, i equals the count before Add.
                        // Worked example: three entries, one removed, leaves two; the loop ends
                        // with i = 2, and after Add the new entry is at index 2.
                        bd[i].IsSelected = true;
                        bd[i].IsExpanded = false;
                    }

                    checkfind = true;
                }
            }

            return checkfind;
        }

        /// <summary>メッセージフックプロシージャ</summary>
        /// <param name="hwnd">ウィンドウハンドル</param>
        /// <param name="msg">メッセージ</param>
        /// <param name="wparam">イベントの種類</param>
        /// <param name="lparam">デバイス情報</param>
        /// <param name="handled">処理が行われたかどうか</param>
        /// <returns>結果</returns>
        private IntPtr HwndHandler(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
        {
            // カメラが未接続の場合
            if (!m_bConnectDevice)
            {
                // Until a camera is connected, the first message of any kind through the hook runs
                // device detection once. isFirstCheck then blocks any repeat from this point.
                if (isFirstCheck == false)
                {
                    this.DetectDevice(isFirstCheck, lparam);
                    this.isFirstCheck = true;
                }
            }

            // Posted by eventCallback when the camera disconnects: the device is released, so the
            // next arrival (0x8000) connects it again through DetectDevice.
            if (msg == 0x270f)
            {
                XcReleaseDevice();
                m_bConnectDevice = false;
                handled = true;
                return IntPtr.Zero;
            }

            // マウスホイールの処理
            if (msg == WM_MOUSEWHEEL)
            {
                // The zoom applies only when exactly one file is selected in the list of the
                // active source.
                LVData lvdata = null;

                if (this.radioCamera.IsChecked == true && this.radioCamera.IsChecked.Value == true)
                {
                    // CAMERA時の処理

                    // 選択されている単一入力ファイルを取得する
                    if (this.listMediaCamera.SelectedItems.Count == 1)
                    {
                        lvdata = (LVData)this.listMediaCamera.SelectedItems[0];
                    }
                }
                else if (this.radioLocal.IsChecked == true && this.radioLocal.IsChecked.Value)
                {
                    // LOCAL時の処理

                    // 選択されている単一入力ファイルを取得する
                    if (this.listMediaLocal.SelectedItems.Count == 1)
                    {
                        lvdata = (LVData)this.listMediaLocal.SelectedItems[0];
                    }
                }

                // （選択された単一入力ファイルが存在する から 360動画または360静止画の場合）
                if (lvdata != null)
                {
                    // Only 360-degree movies and images react to the wheel. Worked example: lparam
                    // 0x00C8012C gives x = 300 and y = 200.
                    if (lvdata.Type == THUMBNAIL_FILETYPE_360_MOVIE ||
                        lvdata.Type == THUMBNAIL_FILETYPE_360_IMAGE)
                    {
                        // 下位2バイトにx座標が格納されている
                        short x = (short)((int)lparam.ToInt64() & 0x0000FFFF);

                        // 上位2バイトにy座標が格納されている
                        short y = (short)((((int)lparam.ToInt64() & 0xFFFF0000) >> 16));

                        // PlayView上だったら
                        if (IsIncludePlayView(x, y))
                        {
                            // 上位2バイトに回転量
                            short z = (short)((((int)wparam.ToInt64() & 0xFFFF0000) >> 16));
                            // The wheel amount is in units of 120 per notch, and the integer
                            // division drops any remainder. A high word of 0xFF88 gives z = -120
                            // and a change of -1, while 60 gives 0.
                            this.sldZoom.Value += (z / 120);  // Zoom値 マウスホイールの段数分を加算
                        }
                    }
                }

                // 処理を行わない場合はfalseにする
                handled = false;

                // The wheel message is left unhandled so WPF still handles it after the zoom.
                return IntPtr.Zero;
            }

            // マウスホイール以外の処理
            if (msg == WM_DEVICECHANGE)
            {
                // The device change type arrives in wparam and is compared as an int.
                switch ((int)wparam)
                {
                    // 機器の取り外しが完了したとき
                    case 0x8004:
                        // IsConnected_temp notes that playback was stopped for the camera source,
                        // so it can be stopped again after the device search below.
                        bool IsConnected_temp = false;

                        // 機器と接続したら
                        if (m_bConnectDeviceForSetting)
                        {
                            // The flag is cleared first. DetectDeviceGet then shows whether the
                            // device named in m_deviceName is still present.
                            m_bConnectDeviceForSetting = false;

                            // 機器が外された
                            string devName;
                            try
                            {
                                devName = this.DetectDeviceGet(m_deviceName);
                                // An empty name means the connected device is the one that was
                                // removed.
                                if (devName == string.Empty)
                                {
                                    if (this.CameraSettingView != null)
                                    {
                                        // An open camera settings view is given the reason
                                        // "reject" before the dialogs are closed.
                                        this.CameraSettingView.close_event.Reason = "reject";
                                    }

                                    m_deviceName_first = string.Empty;
                                    m_deviceName = string.Empty;
                                    this.CurrentDeviceName = string.Empty;

                                    // ShowDialog below runs a nested message loop, so more device
                                    // messages can reach this hook while it is open. The null
                                    // check keeps a second dialog from being built then.
                                    if (csDlg == null)
                                    {
                                        csDlg = new CustomMessageDialog();
                                        csDlg.btnMid.Content = Properties.Resources.M_838;
                                        csDlg.btnMid.Visibility = Visibility.Visible;
                                        // The middle button gives a Yes result and the right
                                        // button a No result. No closes the main window after the
                                        // dialog returns.
                                        csDlg.btnMid.Click += csDlg.btnYes_Click;
                                        csDlg.btnMid.IsDefault = true;
                                        csDlg.btnMid.Focus();
                                        csDlg.btnRight.Content = Properties.Resources.I_5080;
                                        csDlg.btnRight.Visibility = Visibility.Visible;
                                        csDlg.btnRight.Click += csDlg.btnNo_Click;
                                        csDlg.CustomMsgTextBlock.Text = Properties.Resources.M_878;
                                        csDlg.systemIcon = SystemIcons.Information;
                                        csDlg.isVisibleCtrlBtn = true;
                                        // Playback is paused before the dialog, whichever source
                                        // is active.
                                        this.Button_Click_Pause(null, null);
                                        // With the camera source active, camera playback is
                                        // stopped and the player grid is hidden. Delete is
                                        // disabled because the selected camera file can no longer
                                        // be reached.
                                        if (this.radioCamera.IsChecked.Value)
                                        {
                                            PlayStop();
                                            IsConnected_temp = true;
                                            this.btnPlay.Visibility = Visibility.Hidden;
                                            // The pause button is shown for a selected camera MP4
                                            // even though playback has stopped.
                                            if (this.listMediaCamera.SelectedItem != null && (this.listMediaCamera.SelectedItem as LVData).Name.ToUpper().EndsWith("MP4"))
                                            {
                                                this.btnPause.Visibility = Visibility.Visible;
                                            }

                                            this.GridPlayBase.Visibility = Visibility.Hidden;
                                            this.btnDelete.IsEnabled = false;
                                            // Both branches close the settings dialog; only the
                                            // camera branch also changes the player.
                                            this.CloseSettingDialog();
                                        }
                                        else
                                        {
                                            this.CloseSettingDialog();
                                        }

                                        // Owner is set so the dialog stays above the main window.
                                        csDlg.Owner = this;
                                        csDlg.btnMid.Focus();
                                        // An open About window is closed before the dialog is
                                        // shown.
                                        if (wAboutAppView != null)
                                        {
                                            wAboutAppView.Close();
                                            wAboutAppView = null;
                                        }

                                        // DeviceRemoveReset runs before ShowDialog, so the reset
                                        // happens even if the user then closes the window.
                                        this.DeviceRemoveReset();
                                        csDlg.ShowDialog();
                                        if (csDlg.CustomMessageDialogResult == System.Windows.Forms.DialogResult.No)
                                        {
                                            this.Close();
                                        }

                                        // csDlg is set back to null after the dialog closes, so
                                        // the next removal can show a new one.
                                        csDlg = null;

                                        // The player grid hidden for the camera case is shown
                                        // again after the dialog, in both branches.
                                        this.GridPlayBase.Visibility = Visibility.Visible;
                                    }

                                    // カメラ接続状態をオフに設定
                                    m_bConnectDevice = false;

                                    // radioCamera タブ
                                    if (!this.radioCamera.IsEnabled)
                                    {
                                        // カメラ接続状態をオフに設定
                                        m_bConnectDeviceForSetting = false;
                                        // With the camera tab disabled, tag settings are turned
                                        // off before the search for another device.
                                        this.setTagSettingIsEnabled(false);
                                    }

                                    // DetectDeviceAgain may connect another device and set
                                    // m_bConnectDeviceForSetting again. Tag settings then follow
                                    // that flag.
                                    this.DetectDeviceAgain(false, lparam);
                                    if (m_bConnectDeviceForSetting)
                                    {
                                        this.setTagSettingIsEnabled(true);
                                    }
                                    else
                                    {
                                        this.setTagSettingIsEnabled(false);
                                    }

                                    // Playback stopped for the camera case is stopped once more
                                    // after the device search.
                                    if (IsConnected_temp)
                                    {
                                        PlayStop();
                                    }
                                }
                                else
                                {
                                    // 機器が接続されている
                                    m_bConnectDeviceForSetting = true;
                                    // The connected device is still present, so the flag is set
                                    // back. If the shown folder g_Path vanished with the removed
                                    // device, the tree is replaced by an empty list.
                                    if (!System.IO.Directory.Exists(this.g_Path))
                                    {
                                        // Clearing ItemsSource before assigning the new list makes
                                        // the tree drop all old items. Filling the new list is
                                        // left to later drive updates.
                                        this.ListFolderLocal.DirectoryTree.ItemsSource = null;
                                        this.bdirectory = new BindDirectoryList();
                                        this.ListFolderLocal.DirectoryTree.ItemsSource = this.bdirectory;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else
                        {
                            // With no device connected for settings, only the check for a vanished
                            // g_Path is made.
                            if (!System.IO.Directory.Exists(this.g_Path))
                            {
                                this.ListFolderLocal.DirectoryTree.ItemsSource = null;
                                this.bdirectory = new BindDirectoryList();
                                this.ListFolderLocal.DirectoryTree.ItemsSource = this.bdirectory;
                            }
                        }

                        break;

                    // 機器の取り外しが要求されたとき
                    case 0x8001:
                        // All 26 drive watchers are deleted so they give up their handles on the
                        // drive before it goes.
                        for (int i = 0; i < 26; ++i)
                        {
                            this.allDriveWatcher[i].DelWatcher();
                        }

                        // USBデバイス監視を解除する
                        DEV_BROADCAST_HANDLE dbh = (DEV_BROADCAST_HANDLE)Marshal.PtrToStructure(lparam, typeof(DEV_BROADCAST_HANDLE));
                        // The lparam holds the handle notification registered at arrival. That
                        // notification is unregistered and its file handle closed, so the removal
                        // is not blocked by this program.
                        UnregisterDeviceNotification(dbh.dbch_hdevnotify);
                        kernelAPI.CloseHandle(dbh.dbch_handle);
                        break;

                    // 機器が追加されたとき
                    case DBT_DEVICEARRIVAL:
                        // The class GUIDs for "WPD" are read into a one-item buffer first. When
                        // more exist, the buffer is resized to the reported count and the call is
                        // repeated.
                        UInt32 nGuids = 0;
                        Guid[] guids = new Guid[1];

                        // 指定されたインタフェース クラスに属するデバイスのインタフェースの GUID を返す
                        bool bResult = SetupAPI.SetupDiClassGuidsFromName("WPD", ref guids[0], 1, out nGuids);
                        if (bResult == true && nGuids > 1)
                        {
                            guids = new Guid[nGuids];
                            SetupAPI.SetupDiClassGuidsFromName("WPD", ref guids[0], nGuids, out nGuids);
                        }

                        // Only devices of the first GUID that are present are enumerated.
                        IntPtr deviceInfoSet = SetupAPI.SetupDiGetClassDevs(ref guids[0], null, IntPtr.Zero, SetupAPI.ClassDevsFlags.DIGCF_PRESENT);
                        int dwResult = -1;
                        int dwDeviceIndex = 0;

                        // If the removal dialog is still open, both connection flags are cleared.
                        // The device found below then counts as a new connection.
                        if (this.csDlg != null)
                        {
                            m_bConnectDevice = false;
                            m_bConnectDeviceForSetting = false;
                        }

                        // The loop runs until SetupDiEnumDeviceInfo returns 0, which ends the
                        // enumeration. dwDeviceIndex moves to the next device on each pass.
                        while (dwResult != 0)
                        {
                            SetupAPI.SP_DEVINFO_DATA oInterfaceData = new SetupAPI.SP_DEVINFO_DATA();
                            oInterfaceData.cbSize = Marshal.SizeOf(oInterfaceData);
                            dwResult = SetupAPI.SetupDiEnumDeviceInfo(deviceInfoSet, dwDeviceIndex, ref oInterfaceData);
                            // The interface path comes from lparam, the arriving device, so every
                            // pass opens the same path whatever the enumerated index.
                            string cszDeviceID = this.GetDeviceInterfacePath(lparam);

                            // The device is opened for reading with backup semantics to get a
                            // handle that handle notifications can watch. This is the handle later
                            // closed in the removal request case.
                            IntPtr hDrive = kernelAPI.CreateFile(cszDeviceID, kernelAPI.DesiredAccess.GENERIC_READ, kernelAPI.ShareMode.FILE_SHARE_READ | kernelAPI.ShareMode.FILE_SHARE_WRITE, IntPtr.Zero, kernelAPI.CreationDisposition.OPEN_EXISTING, kernelAPI.FlagsAndAttributes.FILE_ATTRIBUTE_DIRECTORY | kernelAPI.FlagsAndAttributes.FILE_FLAG_BACKUP_SEMANTICS, IntPtr.Zero);
                            DEV_BROADCAST_HANDLE handleFilter = new DEV_BROADCAST_HANDLE(hDrive);

                            IntPtr pointerDeviceNotifyFilter;
                            IntPtr windowHandle;
                            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            if (source != null)
                            {
                                windowHandle = source.Handle;
                                // The filter is copied into unmanaged memory sized by its own
                                // header, registered for this window, and then freed.
                                pointerDeviceNotifyFilter = Marshal.AllocHGlobal(handleFilter.header.dbch_size);
                                Marshal.StructureToPtr(handleFilter, pointerDeviceNotifyFilter, true);
                                RegisterDeviceNotification(windowHandle, pointerDeviceNotifyFilter, 0);
                                Marshal.FreeHGlobal(pointerDeviceNotifyFilter);
                            }

                            // A return of 1 means a device was found at this index, and it
                            // triggers device detection.
                            if (dwResult == 1)
                            {
                                this.DetectDevice(isFirstCheck, lparam);
                            }

                            ++dwDeviceIndex;
                        }

                        // Tag settings are enabled only if detection left the device connected for
                        // settings.
                        if (m_bConnectDeviceForSetting)
                        {
                            this.setTagSettingIsEnabled(true);
                        }
                        else
                        {
                            this.setTagSettingIsEnabled(false);
                        }

                        break;
                }

                // For every device change message other than wparam 0x0007, the ready drives are
                // read again and compared with the previous state.
                if (0x0007 != (int)wparam)
                {
                    // ルートドライブの取得処理
                    GlobalVar.returnedReadyDrive();

                    // The tree is updated only when the count of ready drives differs from the
                    // last count seen.
                    if (GlobalVar.readyDriveNum != GlobalVar.oldReadyDriveNum)
                    {
                        GlobalVar.oldReadyDriveNum = GlobalVar.readyDriveNum;
                        for (int i = 0; i < 26; i++)
                        {
                            // Each drive whose ready state flipped is queued by its root path. A
                            // drive that was ready is marked DELETE, and one that was not is
                            // marked CHANGE.
                            if (GlobalVar.pastValidDrive[i] != GlobalVar.validDrive[i])
                            {
                                if (GlobalVar.pastValidDrive[i])
                                {
                                    GlobalVar.states = GlobalVar.CALLSTATE.DELETE;
                                }
                                else
                                {
                                    GlobalVar.states = GlobalVar.CALLSTATE.CHANGE;
                                }

                                // busy is set when a root is queued and cleared by the timer tick
                                // after the tree update.
                                GlobalVar.UpdatePathList.Add(GlobalVar.rootdrive[i]);
                                GlobalVar.busy = true;
                            }
                        }

                        // Realtimeflag is set whenever the count changed, and it causes the timer
                        // to start below.
                        GlobalVar.Realtimeflag = true;

                        // ドライブ情報更新
                        setReadyRootDrive(allDriveWatcher);
                        int pathCnt = 0;

                        // 更新されたドライブ一覧からディレクトリ通知オブジェクトを設定する
                        foreach (var watcher in allDriveWatcher)
                        {
                            // Every watcher is deleted, and then only those of ready drives are
                            // set again. allDriveWatcher and validDrive are indexed in step
                            // through pathCnt.
                            watcher.DelWatcher();

                            if (GlobalVar.validDrive[pathCnt])
                            {
                                watcher.SetWatcher();
                            }

                            pathCnt++;
                        }
                    }

                    // 無効過去情報に現在の有効ドライブ情報を取得
                    for (int i = 0; i < 26; i++)
                    {
                        // The past state is always brought up to date, even when the count did not
                        // change. A flip with an unchanged count is therefore not compared again
                        // later.
                        GlobalVar.pastValidDrive[i] = GlobalVar.validDrive[i];
                    }

                    // Starting the timer delays the tree update to its tick, where
                    // UpdateLocalFolderTree applies the queued roots and then clears the flags.
                    if (GlobalVar.Realtimeflag)
                    {
                        // リアルタイムにドライブ情報を取得する処理の呼び出し開始
                        mTimerLocalFolderReal.Start();
                    }
                }
            }

            // 処理を行わない場合はfalseにする
            handled = false;

            // Apart from the 0x270f message, the hook never marks a message handled, so every
            // message also goes on to WPF.
            return IntPtr.Zero;
        }
    }
}
