/*
 * Keeps the local media list (LVDatas, shown in listMediaLocal) in step with file-system events
 * from the watched folder, and resets the window when a camera is removed or playback ends. Create
 * and Delete events are serialized under syncObject_LVData: each waits for the new file to be
 * unlocked, builds an LVData with a cached thumbnail under g_TempPath\$Temp, then updates the list
 * on the UI thread. Change events are debounced through a BackgroundWorker that is rebuilt for
 * each event, so only the last change in a burst regenerates its thumbnail and icon marks. Rename
 * events either rename an existing entry and its thumbnail or add a new entry, and then re-sort
 * the list. All these handlers share selectedItemsNameList, an upper-cased snapshot of the
 * selection, which they use to decide between a plain background repaint
 * (ThumbnailBackgroundUpdate) and re-running listMediaLocal_SelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using KeyMissionUtility.Properties;
using KeyMissionUtility.Usb;
using KeyMissionUtility.Util;
using Path = System.IO.Path;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace KeyMissionUtility.View
{
    /// <summary>
    /// MainWindowView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowView
    {
        #region フォルダー監視
        /// <summary>
        /// Serves both Created and Deleted events. FileSystemWatcher raises them off the UI thread,
        /// so every list or control access here goes through Dispatcher.Invoke.
        /// </summary>
        private void selectedDirectoryWatcher_OnCreateDeleteEvent(object sender, FileSystemEventArgs e)
        {
            // The selection is captured synchronously before the list changes, so the code further
            // down can tell whether any previously selected item is still selected after the add
            // or remove.
            Dispatcher.Invoke(() =>
            {
                selectedItemsNameList.Clear();
                foreach (LVData item in listMediaLocal.SelectedItems)
                {
                    // Names are stored upper-cased because every comparison against this list
                    // ignores case.
                    selectedItemsNameList.Add(item.Name.ToUpper());
                }
            });

            // Names without an extension give "", and temporary files give ".TMP"; both are
            // ignored. For example, "CLIP.tmp" yields ".TMP" and returns here, before the lock is
            // taken.
            string ext = Path.GetExtension(e.Name).ToUpper();
            if (ext.Equals(".TMP") || string.IsNullOrEmpty(ext))
            {
                return;
            }

            // Only a file that now exists is waited on, which in practice means a Created event; a
            // Deleted event skips straight to the lock.
            if (File.Exists(e.FullPath))
            {
                // ファイルが作成された事を通知してからもしばらくは抑制状態にあるので
                // 最大で30000msec待って、書き込み抑制がなくなるのを待つ
                var timeout = 30;
                // Only files with a supported extension are waited on, since other files are
                // dropped after the lock.
                if (KMUFileUtility.IsValidFileExtension(e.Name))
                {
                    // Checks once per second with a budget of 30 tries. A file that stays locked
                    // for 3 s leaves the loop with timeout at 27; one that is still locked after
                    // 30 sleeps is processed anyway.
                    while (IsFileLocked(e.FullPath))
                    {
                        timeout--;
                        Thread.Sleep(1000);
                        if (timeout == 0)
                        {
                            break;
                        }
                    }
                }
            }
            // The lock covers building the entry and the whole synchronous UI update below, so two
            // events for the same folder cannot interleave their changes to LVDatas.
            lock (syncObject_LVData)
            {
                var watcher = sender as FileSystemWatcher;
                // Event raising is switched on again here, before any early return.
                watcher.EnableRaisingEvents = true;

                // Deleted events for unsupported files also end here, so they never reach the
                // list-removal code.
                if (!KMUFileUtility.IsValidFileExtension(e.Name))
                {
                    return;
                }

                // The folder and name are joined with no separator, so watcher.Path is expected to
                // end with one.
                var file_name = watcher.Path + e.Name;
                // The thumbnail cache keeps the media file's own name, so a later rename or change
                // can find it by name.
                var thumb_name = g_TempPath + "$Temp\\" + e.Name;
                string tempFileName = string.Empty;
                // A name that fails IsValidFilename is copied to a name built by
                // ReplaceValidFileName. All four handlers are detached first, so the copy, and its
                // deletion further down, raise no handled events.
                if (!KMUFileUtility.IsValidFilename(e.Name))
                {
                    selectedDirectoryWatcher.Changed -= selectedDirectoryWatcher_OnChangedEvent;
                    selectedDirectoryWatcher.Created -= selectedDirectoryWatcher_OnCreateDeleteEvent;
                    selectedDirectoryWatcher.Deleted -= selectedDirectoryWatcher_OnCreateDeleteEvent;
                    selectedDirectoryWatcher.Renamed -= selectedDirectoryWatcher_OnRenameEvent;
                    // ReplaceValidFileName is given the full path, so tempFileName is also a full
                    // path in the watched folder.
                    tempFileName = KMUFileUtility.ReplaceValidFileName(file_name);
                    try
                    {
                        // If the copy fails, the event is dropped and the watcher handlers are
                        // restored in the catch block.
                        File.Copy(file_name, tempFileName);
                    }
                    catch (Exception)
                    {
                        // If the copy fails, the file is never added; the handlers are attached
                        // again so later events in this folder are still seen.
                        selectedDirectoryWatcher.Changed += selectedDirectoryWatcher_OnChangedEvent;
                        selectedDirectoryWatcher.Created += selectedDirectoryWatcher_OnCreateDeleteEvent;
                        selectedDirectoryWatcher.Deleted += selectedDirectoryWatcher_OnCreateDeleteEvent;
                        selectedDirectoryWatcher.Renamed += selectedDirectoryWatcher_OnRenameEvent;
                        return;
                    }

                    // From here on, the image info and the LVData are read from the copy, not from
                    // the original file.
                    file_name = tempFileName;
                }

                // 360画像か否かのチェックはここでやる
                GetImageInfoFromUrl(file_name, ref m_stImageInfo);

                // CreateLVData may return null; a fresh LVData is used instead, so the code below
                // never sees null, and the Name check in the Created case keeps such an entry out
                // of the list.
                LVData lvd = CreateLVData(file_name, thumb_name, ref m_stImageInfo) ?? new LVData();
                // The temporary copy is deleted before the handlers are re-attached, so its
                // deletion does not come back into this method.
                if (!KMUFileUtility.IsValidFilename(e.Name))
                {
                    File.Delete(tempFileName);
                    selectedDirectoryWatcher.Changed += selectedDirectoryWatcher_OnChangedEvent;
                    selectedDirectoryWatcher.Created += selectedDirectoryWatcher_OnCreateDeleteEvent;
                    selectedDirectoryWatcher.Deleted += selectedDirectoryWatcher_OnCreateDeleteEvent;
                    selectedDirectoryWatcher.Renamed += selectedDirectoryWatcher_OnRenameEvent;
                }

                // Invoke rather than BeginInvoke: the list update completes while the lock is
                // still held.
                this.Dispatcher.Invoke(new MethodInvoker(() =>
                {

                    // Set when a currently selected item was also in the snapshot, which selects
                    // re-running the selection handler instead of a plain repaint.
                    bool bSelectionChange = false;
                    switch (e.ChangeType)
                    {
                        case WatcherChangeTypes.Created:
                            if (lvd.Name != null)
                            {
                                LVDatas.Add(lvd);
                                // Sorting builds a new collection, so LVDatas and ItemsSource both
                                // point to a new object after every add. Code holding the old
                                // collection still sees the unsorted one.
                                LVDatas = new ObservableCollection<LVData>(LVDatas.OrderBy(a => a.Name));
                                this.listMediaLocal.ItemsSource = LVDatas;

                                // After the rebind, SelectedItems is compared with the snapshot
                                // taken at the start of the event.
                                foreach (LVData _item in listMediaLocal.SelectedItems)
                                {
                                    if (selectedItemsNameList.Contains(_item.Name.ToUpper()))
                                    {
                                        bSelectionChange = true;
                                    }
                                }

                                // When the new file has the name of the last remembered selection
                                // (for example a file deleted and re-created under the same name),
                                // that item is selected again and latestSelectFileName is cleared
                                // so this happens only once.
                                var fileName = Path.GetFileName(latestSelectFileName);
                                if (fileName.ToUpper().Equals(lvd.Name.ToUpper()))
                                {

                                    foreach (var item in listMediaLocal.Items)
                                    {
                                        // Each item's generated container is fetched so the
                                        // ListBoxItem itself can be selected and focused, not just
                                        // the data item.
                                        ListBoxItem myListBoxItem = (ListBoxItem)(listMediaLocal.ItemContainerGenerator.ContainerFromItem(item));
                                        LVData _itemLVData = (LVData)(myListBoxItem.Content);
                                        if (_itemLVData.Name.ToUpper() == fileName.ToUpper())
                                        {
                                            listMediaLocal.SelectedItem = myListBoxItem;
                                            myListBoxItem.IsSelected = true;
                                            myListBoxItem.Focus();
                                            latestSelectFileName = string.Empty;
                                            // 再生中の動画ファイルがリネームされたときは、再生停止
                                            if (IsMoviePlay)
                                            {
                                                // Playback is stopped once the re-created file is
                                                // selected again.
                                                IsMoviePlay = false;
                                                PlayStop();
                                            }
                                            break;
                                        }
                                    }
                                }

                            }

                            // No surviving selection: only the backgrounds are repainted.
                            // Otherwise the selection handler runs again to refresh the views of
                            // the selected media.
                            if (!bSelectionChange)
                            {
                                ThumbnailBackgroundUpdate();
                            }
                            else
                            {
                                listMediaLocal_SelectionChanged(listMediaLocal, null);
                            }

                            break;
                        // Removal matches names case-insensitively, so "A.JPG" and "a.jpg" are
                        // treated as the same entry.
                        case WatcherChangeTypes.Deleted:
                            {
                                // ファイル削除と考えられるケースは以下のケース
                                // 撮影中動画ファイル保存時のテンポラリ(.TMP)削除
                                // 本体メモリのファイルクリーンアップ
                                // ダブルリネームのテンポラリ削除
                                var item = LVDatas.Where(p => p.Name.ToUpper() == e.Name.ToUpper()).FirstOrDefault();
                                if (item != null)
                                {
                                    // Outside tag-edit mode, the selection handler is detached
                                    // while the item is removed, so removing a selected item does
                                    // not fire it part-way through. In tag-edit mode it stays
                                    // attached and fires.
                                    if (!rbTagEdit.IsChecked.Value)
                                    {
                                        listMediaLocal.SelectionChanged -= listMediaLocal_SelectionChanged;
                                        LVDatas.Remove(item);
                                        listMediaLocal.SelectionChanged += listMediaLocal_SelectionChanged;
                                    }
                                    else
                                    {
                                        LVDatas.Remove(item);
                                    }

                                    // Same survival check as in the Created case, now against the
                                    // selection left after the removal.
                                    foreach (LVData select in listMediaLocal.SelectedItems)
                                    {
                                        if (selectedItemsNameList.Contains(select.Name.ToUpper()))
                                        {
                                            bSelectionChange = true;
                                        }
                                    }
                                }

                                // 削除されたファイルが選択メディアなら(=ファイルが洗い替えの操作によるもの)、配下の内容を更新する
                                if (selectedItemsNameList.Count != listMediaLocal.SelectedItems.Count
                                    && listMediaLocal.SelectedItems.Count == 1)
                                {

                                    // 選択されたLVDataリストに対して、フォルダー更新のイベントハンドラ内の処理をすべて終えてから処理実行
                                    listMediaLocal_SelectionChanged(listMediaLocal, null);
                                }
                                else
                                {
                                    // Reached when the selection count did not change, or when
                                    // several items are still selected. For example, a snapshot of
                                    // two selected names with one of them deleted leaves a count
                                    // of 1, which takes the branch above instead of this one.
                                    if (!bSelectionChange)
                                    {
                                        ThumbnailBackgroundUpdate();
                                    }
                                    else
                                    {
                                        listMediaLocal_SelectionChanged(listMediaLocal, null);
                                    }
                                }

                                // Other change types fall through the switch with no effect on the
                                // list.
                                break;
                            }
                    }
                }));
            }
        }

        /// <summary>
        /// Debounces Changed events. Each event replaces the shared worker, which waits 200 ms; a
        /// later event cancels an earlier one, so the completion code runs only for the last change
        /// in a burst.
        /// </summary>
        private void selectedDirectoryWatcher_OnChangedEvent(object sender, FileSystemEventArgs e)
        {
            // Only supported media extensions are handled; .TMP and extensionless names are
            // filtered again at completion.
            if (!KMUFileUtility.IsValidFileExtension(e.Name))
            {
                return;
            }

            // 前回切り替え処理が完了していない場合は、完了を待つ
            if (selectedDirectoryChangedEventWorker.IsBusy)
            {
                // IsBusy is read through the dispatcher. Cancellation is requested and then polled
                // every 10 ms until the previous worker finishes, which can take up to its 200 ms
                // sleep.
                var bgw = new BGWcompleteCheck(() =>
                {
                    return selectedDirectoryChangedEventWorker.IsBusy;
                });
                selectedDirectoryChangedEventWorker.CancelAsync();//ハンドラで処理を終了するのを待機
                while ((bool)Dispatcher.Invoke(bgw))
                { Thread.Sleep(10); };
            }
            // The old worker is disposed and a new one is built with fresh handlers, so handlers
            // do not pile up on one worker and each completion sees the e and sender of its own
            // event.
            selectedDirectoryChangedEventWorker.Dispose();
            selectedDirectoryChangedEventWorker = new BackgroundWorker();
            selectedDirectoryChangedEventWorker.WorkerSupportsCancellation = true;
            selectedDirectoryChangedEventWorker.WorkerReportsProgress = false;
            // The delay gives time for a rename that changes only the case of the name to show up
            // in the folder before the entry is updated.
            selectedDirectoryChangedEventWorker.DoWork += (_sender, _e) =>
            {
                // 処理実施タイミングを若干遅らせないと
                //　ファイル名を大文字のみに変更したときの反映が行われないので、遅らせる
                Thread.Sleep(200);

                // Checked only after the sleep, so a cancel that arrives during the wait marks
                // this run as cancelled and its completion returns early.
                if (selectedDirectoryChangedEventWorker.CancellationPending)
                {
                    _e.Cancel = true;
                }
            };
            // If three Changed events arrive within 200 ms, the first two complete as cancelled
            // and return here, and only the third updates its entry.
            selectedDirectoryChangedEventWorker.RunWorkerCompleted += (__sender, __e) =>
            {
                if (__e.Cancelled)
                {
                    return;
                }
                // Same filter as in the create/delete handler; it runs before any UI work is
                // queued.
                string ext = Path.GetExtension(e.Name).ToUpper();
                if (ext.Equals(".TMP") || string.IsNullOrEmpty(ext))
                {
                    return;
                }
                this.Dispatcher.Invoke(new MethodInvoker(() =>
                {

                    // The extension keeps its original case because it is passed unchanged to
                    // SaveThumbnail.
                    var ext_ = Path.GetExtension(e.Name);
                    var watcher = sender as FileSystemWatcher;
                    var file_name = watcher.Path + e.Name;
                    var thumbWork = g_TempPath + "$Temp\\" + e.Name;
                    //tempThumbをセットするとローカルタブのLVDataが配置済みになってしまって
                    //再置換できなくなるので、m_tempThumbは設定しない
                    var lvdata = LVDatas.FirstOrDefault(lv => lv.Name == e.Name);
                    // Changes to files that have no entry skip the thumbnail work but still
                    // refresh the selection snapshot below.
                    if (null != lvdata)
                    {
                        // 変更ファイルからサムネイル保存
                        int width = 0;
                        int height = 0;
                        // width and height start at 0 and are filled by
                        // CalcThumbnailSize before either thumbnail writer runs.
                        CalcThumbnailSize(e.FullPath, ref width, ref height);

                        // With no cached thumbnail and an existing source, a thumbnail is written.
                        // Otherwise the cached one is deleted first, so the new thumbnail reflects
                        // the changed content.
                        if (!(File.Exists(thumbWork)) && File.Exists(file_name))
                        {
                            if (KMUFileUtility.IsImageExtension(e.Name))
                            {
                                // Images are scaled by SaveThumbnail; MP4ToJPG handles movies;
                                // other supported extensions get no new thumbnail file.
                                SaveThumbnail(e.FullPath, thumbWork, width, height, ext_);
                            }
                            else if (KMUFileUtility.IsMovieExtension(e.Name))
                            {
                                Util.Mp4ToImage.MP4ToJPG(e.FullPath, thumbWork, width, height);
                            }
                        }
                        else
                        {
                            File.Delete(thumbWork);

                            if (KMUFileUtility.IsImageExtension(e.Name))
                            {
                                SaveThumbnail(e.FullPath, thumbWork, width, height, ext_);
                            }
                            else if (KMUFileUtility.IsMovieExtension(e.Name))
                            {
                                Util.Mp4ToImage.MP4ToJPG(e.FullPath, thumbWork, width, height);
                            }
                        }

                        // Pic is set to the cache path even if neither writer produced a file.
                        lvdata.Pic = thumbWork;

                        // A local PlayImageInfo is used, so this refresh does not overwrite the
                        // shared m_stImageInfo.
                        PlayImageInfo stImageInfo = new PlayImageInfo();
                        GetImageInfoFromUrl(file_name, ref stImageInfo);

                        // Marks by kind: 360 movie gets the movie icon plus the 360 icon; a plain
                        // movie gets only the movie icon; a 360 still image gets the 360 icon in
                        // Mrk1; a plain image gets none. Type records the same four-way split.
                        if (stImageInfo.IsMovie)
                        {
                            if (stImageInfo.IsOmnidirectional)
                            {
                                lvdata.Mrk1 = THUMBNAILICON_MOVIE_PATH;   // 動画アイコンパス
                                lvdata.Mrk2 = THUMBNAILICON_360_PATH;   // 360パス
                                lvdata.Type = THUMBNAIL_FILETYPE_360_MOVIE;   // 360動画タイプ
                            }
                            else
                            {
                                lvdata.Mrk1 = THUMBNAILICON_MOVIE_PATH;   // 動画アイコンパス
                                lvdata.Mrk2 = string.Empty;   // 有効なパスは設定しない
                                lvdata.Type = THUMBNAIL_FILETYPE_MOVIE;   // 動画タイプ
                            }
                        }
                        else
                        {
                            if (stImageInfo.IsOmnidirectional)
                            {
                                lvdata.Mrk1 = THUMBNAILICON_360_PATH;     // 360パス
                                lvdata.Mrk2 = string.Empty;      // 有効なパスは設定しない
                                lvdata.Type = THUMBNAIL_FILETYPE_360_IMAGE;   // 360画像タイプ
                            }
                            else
                            {
                                lvdata.Mrk1 = string.Empty;      // 有効なパスは設定しない
                                lvdata.Mrk2 = string.Empty;      // 有効なパスは設定しない
                                lvdata.Type = THUMBNAIL_FILETYPE_IMAGE;   // 画像タイプ
                            }
                        }

                        // 変更されたメディアに色の青色の背景をつける
                        if (e.FullPath.ToUpper().Equals(SelectFileName.ToUpper()))
                        {
                            // Only when the changed file is the one currently shown (full paths
                            // compared case-insensitively) is its list item selected again.
                            foreach (var item in listMediaLocal.Items)
                            {
                                ListBoxItem myListBoxItem = (ListBoxItem)(listMediaLocal.ItemContainerGenerator.ContainerFromItem(item));
                                LVData _itemLVData = (LVData)(myListBoxItem.Content);
                                if (_itemLVData.Name.ToUpper() == e.Name.ToUpper())
                                {
                                    listMediaLocal.SelectedItem = myListBoxItem;

                                    //背景を変更したいのでクリックイベントを発火
                                    myListBoxItem.IsSelected = false;
                                    // Clearing and setting IsSelected raises a selection change,
                                    // so the selected background is painted again even though the
                                    // item was already selected.
                                    myListBoxItem.IsSelected = true;
                                    SelectFileName = e.FullPath;
                                    myListBoxItem.Focus();
                                    break;
                                }
                            }
                        }
                    }

                    // The snapshot is rebuilt with the selection handler detached, so the next
                    // create/delete/rename event compares against the selection as it stands after
                    // this change.
                    listMediaLocal.SelectionChanged -= listMediaLocal_SelectionChanged;
                    //前回のメディアとの比較を行うリストの削除
                    selectedItemsNameList.Clear();

                    //複数選択されている場合は、ファイルリストをすべて格納
                    foreach (LVData item in listMediaLocal.SelectedItems)
                    {
                        selectedItemsNameList.Add(item.Name.ToUpper());
                    }

                    listMediaLocal.SelectionChanged += listMediaLocal_SelectionChanged;
                    return;
                }));
            };
            // The worker starts only after every handler is attached; the path argument is not
            // read by DoWork.
            selectedDirectoryChangedEventWorker.RunWorkerAsync(e.FullPath);
        }

        /// <summary>
        /// Rename handler. If the old name is in the list, the entry and its cached thumbnail are
        /// renamed. Otherwise the new name is treated as a newly arrived file (for example a
        /// temporary file renamed to a media name), which is added if its extension is supported.
        /// </summary>
        private void selectedDirectoryWatcher_OnRenameEvent(object sender, RenamedEventArgs e)
        {
            this.Dispatcher.Invoke(new MethodInvoker(() =>
            {
                // LVDatasTemp is refilled with the same LVData objects as LVDatas before any
                // change, so renaming lvd below also updates the matching entry in LVDatasTemp.
                LVDatasTemp.Clear();
                LVDatas.ToList().ForEach(a => LVDatasTemp.Add(a));
                // The old name is matched case-insensitively.
                var lvd = LVDatas.Where(p => p.Name.ToUpper() == e.OldName.ToUpper()).FirstOrDefault();
                if (null != lvd)
                {
                    // The new thumbnail path stays in the folder of the current thumbnail and
                    // takes the new media name.
                    var newName = Path.GetDirectoryName(lvd.Pic) + "\\" + e.Name;

                    try
                    {
                        // ファイル名をTrimmingする必要がない場合のみアップデート
                        if (File.Exists(newName) && !newName.ToUpper().Equals(lvd.Pic.ToUpper()))
                        {
                            // A file left at the target thumbnail path is removed so the move
                            // below can succeed. This does not happen when the target differs from
                            // the current thumbnail only in case.
                            File.Delete(newName);
                        }

                        // 旧ファイル名から拡張子が使用不可の拡張子になっている場合は、Lvデータを削除
                        if (!KMUFileUtility.IsValidFileExtension(e.Name))
                        {
                            // Renaming to an unsupported extension removes the entry from the
                            // list, but lvd is still renamed below, so LVDatasTemp keeps the new
                            // name.
                            LVDatas.Remove(lvd);
                        }

                        // Only the file's own thumbnail follows it; the shared placeholder, or a
                        // thumbnail that is gone, stays where it is.
                        if (File.Exists(lvd.Pic) && Path.GetFileName(lvd.Pic).ToUpper() == e.OldName.ToUpper())
                        {
                            // Example: Pic "...\$Temp\A.JPG" with OldName "a.jpg" moves to
                            // "...\$Temp\B.JPG". A Pic whose file name differs from the old name
                            // is left unchanged.
                            File.Move(lvd.Pic, newName);
                            lvd.Pic = newName;
                        }
                        lvd.Name = e.Name;

                        // LVDatasTemp holds the same objects as LVDatas, so this finds lvd's slot
                        // and the two assignments below write to that same object.
                        var index = LVDatasTemp.IndexOf(lvd);
                        LVDatasTemp[index].Name = lvd.Name;
                        LVDatasTemp[index].Pic = lvd.Pic;
                    }
                    catch (PathTooLongException ex)
                    {
                        // A path too long for the file API removes the entry from the list.
                        LVDatas.Remove(lvd);
                    }
                }
                else
                {
                    try
                    {
                        // Unknown old name: a new entry is built only for a supported extension.
                        if (KMUFileUtility.IsValidFileExtension(e.Name))
                        {
                            var watcher = sender as FileSystemWatcher;
                            // As in the create handler, event raising is switched on again before
                            // the new file is processed.
                            watcher.EnableRaisingEvents = true;
                            var file_name = watcher.Path + e.Name;
                            // 一度変更されたタイムスタンプで上書きしたサムネイルファイルを作るか、既存ファイルは消して、新規にサムネイルを作る
                            var thumb_name = g_TempPath + "$Temp\\" + e.Name;

                            // If the thumbnail folder cannot be written, g_TempPath is moved to a
                            // GUID-named folder under the system temp path. The change lasts for
                            // every later use of g_TempPath in the other handlers.
                            var hasTempAuthority = checkDirectoryRight(System.IO.Path.GetDirectoryName(thumb_name));
                            if (!hasTempAuthority)
                            {
                                g_TempPath = System.IO.Path.GetTempPath() + myGuid.ToString() + "\\";
                                string tempFolderPath = g_TempPath + "$Temp";
                                // The $Temp folder is created only when missing; it is then marked
                                // hidden.
                                if (!System.IO.Directory.Exists(tempFolderPath))
                                {
                                    System.IO.Directory.CreateDirectory(tempFolderPath);
                                }

                                // g_TempPathフォルダを隠しフォルダにする
                                System.IO.File.SetAttributes(g_TempPath + "$Temp\\", System.IO.FileAttributes.Hidden);

                                //サムネイルにセットするファイル:クラッチフォルダのサムネイルではなく、Temp配下のファイルを使う。
                                thumb_name = g_TempPath + "$Temp\\" + e.Name;
                                // The thumbnail path is rebuilt under the new g_TempPath before
                                // the rights check is repeated.
                                hasTempAuthority = checkDirectoryRight(System.IO.Path.GetDirectoryName(thumb_name));
                            }
                            // A cached thumbnail with the new name is reused; one is generated
                            // only when it is missing and the source file exists.
                            if (!(File.Exists(thumb_name)) && File.Exists(file_name))
                            {
                                // W,X の値はダミー
                                int width = 0;
                                int height = 0;
                                // Image and movie checks are separate ifs; each computes its own
                                // size before writing.
                                if (KMUFileUtility.IsImageExtension(e.Name))
                                {
                                    CalcThumbnailSize(e.FullPath, ref width, ref height);
                                    SaveThumbnail(e.FullPath, thumb_name, width, height, Path.GetExtension(e.Name));
                                }

                                if (KMUFileUtility.IsMovieExtension(e.Name))
                                {
                                    CalcThumbnailSize(e.FullPath, ref width, ref height);
                                    Util.Mp4ToImage.MP4ToJPG(e.FullPath, thumb_name, width, height);
                                }
                            }


                            // If no thumbnail file exists even after generation, the entry shows a
                            // fixed placeholder image from the application's Images folder
                            // instead.
                            if (false == (File.Exists(thumb_name)))
                            {
                                thumb_name = "..\\" + "Images\\image_type\\(image_type)thumnail_null_192x96 - Copy.png";
                            }




                            // 360画像か否かのチェックはここでやる
                            GetImageInfoFromUrl(file_name, ref m_stImageInfo);

                            // The entry is added only when CreateLVData returns an object that has
                            // a Name.
                            LVData lvd_ = CreateLVData(file_name, thumb_name, ref m_stImageInfo);
                            if (null != lvd_)
                            {
                                if (lvd_.Name != null)
                                {
                                    LVDatas.Add(lvd_);
                                    listMediaLocal.ItemsSource = LVDatas;
                                }
                            }
                        }
                    }
                    catch (PathTooLongException ex)
                    {
                        // 判定する時もtooLongだから！
                    }
                }

                // Both branches end with a case-sensitive sort into a new collection, which is
                // then rebound as ItemsSource.
                LVDatas = new ObservableCollection<LVData>(LVDatas.OrderBy(x => x.Name));
                this.listMediaLocal.ItemsSource = LVDatas;

                // Backgrounds are repainted for the new containers.
                ThumbnailBackgroundUpdate();
                // If the first selected item now carries the new name, the selection handler runs
                // again so views showing that file pick up the rename.
                if (this.listMediaLocal.SelectedItems.Count > 0)
                {
                    LVData selData = (LVData)this.listMediaLocal.SelectedItems[0];
                    if (selData.Name.ToUpper().Equals(e.Name.ToUpper()))
                    {
                        listMediaLocal_SelectionChanged(listMediaLocal, null);
                    }
                }

                return;
            }));
        }
        #endregion
        #region 画像適用処理
        /// <summary>
        /// Paints the two text blocks of each realized thumbnail: light grey (0xBB) for selected
        /// items and dark (0x28) for the rest.
        /// </summary>
        private void ThumbnailBackgroundUpdate()
        {

            // スクロールバーの長さを変更した時、表示content内のwindowを1つ1つbackgroundを更新する
            listMediaLocal.UpdateLayout();

            // UpdateLayout runs first so that containers for the current items exist before they
            // are looked up.
            foreach (var item in listMediaLocal.Items)
            {
                ListBoxItem myListBoxItem = (ListBoxItem)(listMediaLocal.ItemContainerGenerator.ContainerFromItem(item));

                // Items without a container give a null item, FindVisualChild returns null for it,
                // and that item is skipped.
                ContentPresenter myContentPresenter = FindVisualChild<ContentPresenter>(myListBoxItem);
                if (myContentPresenter != null)
                {
                    // Finding textblock from datatemplate
                    DataTemplate myDataTemplate = myContentPresenter.ContentTemplate;
                    // The two text blocks are looked up by name inside the item's data template
                    // instance.
                    TextBlock myTextBlock = (TextBlock)myDataTemplate.FindName("txtblocklistMediaLocal", myContentPresenter);
                    TextBlock myTextBlockbd = (TextBlock)myDataTemplate.FindName("txtblocklistMediaLocalbd", myContentPresenter);

                    if (myListBoxItem.IsSelected == true)
                    {
                        myTextBlock.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xbb, 0xbb, 0xbb));
                        myTextBlockbd.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xbb, 0xbb, 0xbb));
                    }
                    else
                    {
                        myTextBlock.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x28, 0x28, 0x28));
                        myTextBlockbd.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x28, 0x28, 0x28));
                    }
                }
            }
        }

        /// <summary>
        /// The local thumbnails lose the mark of the shown file.
        /// </summary>
        private void ThumnailRemovePlayIcon()
        {
            // Resets every local thumbnail to the dark fill, whatever its selection state.
            ThumnailPlayIconChange(listMediaLocal, "txtblocklistMediaLocal");
        }

        /// <summary>
        /// The camera thumbnails lose the mark of the shown file.
        /// </summary>
        private void ThumnailRemovePlayIconCamera()
        {
            ThumnailPlayIconChange(listMediaCamera, "txtblocklistMediaCamera");
        }

        /// <summary>
        /// The selected camera thumbnails get the mark of the shown file again.
        /// </summary>
        private void ThumnailAddPlayIconCamera()
        {
            // Delegates to SetSelectedBackground.
            SetSelectedBackground();
        }

        /// <summary>
        /// Gives the two text blocks of each thumbnail the dark fill. Items without a generated
        /// container are passed over.
        /// </summary>
        private void ThumnailPlayIconChange(ListBox list, string textBlockName)
        {
            // Unlike ThumbnailBackgroundUpdate, this applies the dark colour to every item, with
            // no selection check and no layout pass first. The second block's name is the first's
            // with "bd" appended.
            foreach (var item in list.Items)
            {
                ListBoxItem myListBoxItem = (ListBoxItem)(list.ItemContainerGenerator.ContainerFromItem(item));
                ContentPresenter myContentPresenter = FindVisualChild<ContentPresenter>(myListBoxItem);
                if (myContentPresenter != null)
                {
                    Color color = Color.FromArgb(0xFF, 0x28, 0x28, 0x28);
                    ((TextBlock)myContentPresenter.ContentTemplate.FindName(textBlockName, myContentPresenter)).Background = new SolidColorBrush(color);
                    ((TextBlock)myContentPresenter.ContentTemplate.FindName(textBlockName + "bd", myContentPresenter)).Background = new SolidColorBrush(color);
                }
            }
        }

        /// <summary>
        /// The first element of type T below obj in the visual tree, depth first; null when there
        /// is none or obj is null.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            if (obj == null)
            {
                return null;
            }

            // Depth first: each child is tested, and its subtree searched, before the next
            // sibling, so the first match in that order is returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T found = (child as T) ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Scrolls the list back to its first item.
        /// </summary>
        private void MoveScrollTop(ListBox list)
        {
            // The list's own ScrollViewer is the first one in its template's visual tree.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(list);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToTop();
            }
        }
        #endregion
        #region フォルダ監視(外部ファイル削除)に関する処理

        /// <summary>
        /// 外部で削除した場合のメディアファイルの情報リセットを行う
        /// </summary>
        private void ResetMainFormAfterDeleteFile()
        {
            // Brings the player area back to its no-media state after the shown file was deleted
            // elsewhere. The transport buttons end up hidden, the slider is zeroed and hidden, and
            // the editing, zoom and sphere tools are disabled.
            btnPlay.Visibility = Visibility.Visible;
            btnPause.Visibility = Visibility.Hidden;
            lbTimeLeft.Visibility = Visibility.Hidden;
            lbTimeRight.Visibility = Visibility.Hidden;
            sldPlay.Visibility = Visibility.Hidden;
            rangeSlider1.Visibility = Visibility.Hidden;
            sldPlay.IsEnabled = true;
            sldPlay.Value = 0; // Slider for playback setting value
            rangeSlider1.Visibility = Visibility.Hidden;
            // The filled part of the slider template is set to zero width so the progress bar
            // shows empty.
            var preogressR = sldPlay.Template.FindName("Rectangle1", sldPlay) as Rectangle;
            preogressR.Width = 0;

            btnReward.Visibility = Visibility.Hidden;
            btnPlay.Visibility = Visibility.Hidden;
            btnPause.Visibility = Visibility.Hidden;
            btnForward.Visibility = Visibility.Hidden;
            btnBackHighLight.Visibility = Visibility.Hidden;
            btnNextHighLight.Visibility = Visibility.Hidden;
            btnPlayRepeat.Visibility = Visibility.Hidden;
            // Save As is disabled and its text dimmed to 30% opacity.
            miSaveAs.IsEnabled = false;
            miSaveAs.Foreground.Opacity = .3;
            YouTubeMenuDisable();

            ShowEditSubX(1);
            InitPositionGuideImage(string.Empty, string.Empty);
            InitGuideCross();

            // Zoom, Size, Screen, Move, Sphere Disable
            ZoomDisable();
            SizeDisable();
            ScreenDisable();
            // EXIF entries are cleared only when there are any.
            if (lbExifInfo.Items.Count > 0)
            {
                lbExifInfo.Items.Clear();
            }
            MoveDisable();
            SphereDisable();
            RECStartDisable();

            rbSpeed1_2.IsEnabled = false;
            rbSpeed1_1.IsEnabled = false;
            rbSpeed2_1.IsEnabled = false;
            rbSpeed5_1.IsEnabled = false;
            lbTimeLeft.Visibility = Visibility.Hidden;
            lbTimeRight.Visibility = Visibility.Hidden;
            btnDelete.IsEnabled = false;
            RECStartDisable();

            // Edit flags are reset last, after every control has been disabled.
            ResetEditFlags();
        }
        #endregion

        /// <summary>
        /// Reacts only to the store-removed MTP event; any other event number leaves the window
        /// unchanged.
        /// </summary>
        public void eventCallback(CALL_TYPE lCallType, int lEventNum)
        {
            if ((int)MTP_EVENTCODE.MTP_EVENTCODE_STOREREMOVED == lEventNum)     // ExtendedSDKUSBディスコネクト
            {
                // The camera-tab reset runs when that tab is usable or a camera recording was
                // flagged, and only when the camera tab is selected.
                if (radioCamera.IsEnabled || RECStartCameraFlg)
                {
                    if (radioCamera.IsChecked == true && radioCamera.IsChecked.HasValue)
                    {
                        // 録画中フラグの解除
                        if (RECStartCameraFlg)
                        {
                            // A camera recording in progress is marked as stopped, and repeat play
                            // is allowed again.
                            isRecording = false;
                            btnPlayRepeat.IsEnabled = true;
                        }

                        btnPlay.IsEnabled = false;
                        btnDownload.IsEnabled = false;
                        btnDelete.IsEnabled = false;

                        // ファイル一覧の選択解除
                        listMediaCamera.UnselectAll();
                        listMediaCamera.UpdateLayout();

                        // リストにフォーカスをつけて選択色が白になるのを防ぐ
                        listMediaCamera.Focus();
                        MoveScrollTop(listMediaLocal);
                        resetSelectFileName();
                        ChangePauseVideo(null);
                        MoveDisable();
                        SphereDisable();
                        RECStartDisable();
                        ThumnailAddPlayIconCamera();
                        SetStatusTabLocal();
                        ResetPositionGuideImage(1);
                        rbTagEdit.IsEnabled = true;
                        Button_Click_TagPlay(null, null);
                    }
                }

                // If the local tab is showing and a video is playing (Play hidden, Pause visible),
                // playback is paused.
                if (radioLocal.IsChecked == true && radioLocal.IsChecked.HasValue)
                {
                    //再生中の場合はpauseさせる
                    if (btnPlay.Visibility == Visibility.Hidden && btnPause.Visibility == Visibility.Visible)
                    {
                        Button_Click_Pause(null, null);
                    }
                }

                if (null != this.CameraSettingView)
                {
                    // An open camera settings window has its close reason set to "reject".
                    this.CameraSettingView.close_event.Reason = "reject";
                }

                // The camera tab is switched off and disabled, and the local tab is selected and
                // enabled, before raditoLocal_Click rebuilds the local view.
                radioCamera.IsChecked = false;
                radioCamera.IsEnabled = false;
                radioLocal.IsChecked = true;
                radioLocal.IsEnabled = true;
                DisableCanvas.Visibility = Visibility.Hidden;

                rbTagSetting.IsChecked = false;
                setTagSettingIsEnabled(false);
                raditoLocal_Click(radioCamera, null);

                // A recording still flagged is stopped through the normal stop handler.
                if (isRecording)
                {
                    btnRECStop_Click(null, new RoutedEventArgs());
                }

                // コールバック設定解除（コネクト時に設定している分を解除）
                XcUnRegisterForCallback();

                // Both the callback registration and the event notifications are removed, so no
                // further device events reach this window.
                XcUnregisterForEventNotifications();

                var hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
                if (hwndSource != null)
                {
                    var hwnd = hwndSource.Handle;
                    // The message is posted, not sent, so it is handled on the window's message
                    // loop after this callback returns.
                    PostMessage(hwnd, 0x270f, IntPtr.Zero, IntPtr.Zero);
                }

            }
        }

        /// <summary>
        /// Performs the same tab reset as the store-removed branch of eventCallback, but also
        /// clears the local selection and does not unregister device callbacks or post a window
        /// message.
        /// </summary>
        public void DeviceRemoveReset()
        {
            if (radioCamera.IsEnabled || RECStartCameraFlg)
            {
                if (radioCamera.IsChecked == true && radioCamera.IsChecked.HasValue)
                {
                    // 録画中フラグの解除
                    if (RECStartCameraFlg)
                    {
                        isRecording = false;
                        btnPlayRepeat.IsEnabled = true;
                    }

                    btnPlay.IsEnabled = false;
                    btnDownload.IsEnabled = false;

                    // ファイル一覧の選択解除
                    listMediaLocal.UnselectAll();
                    listMediaLocal.UpdateLayout();

                    // リストにフォーカスをつけて選択色が白になるのを防ぐ
                    listMediaLocal.Focus();

                    listMediaCamera.UnselectAll();
                    listMediaCamera.UpdateLayout();

                    // リストにフォーカスをつけて選択色が白になるのを防ぐ
                    listMediaCamera.Focus();
                    MoveScrollTop(listMediaLocal);
                    resetSelectFileName();
                    ChangePauseVideo(null);
                    MoveDisable();
                    SphereDisable();
                    RECStartDisable();
                    ThumnailAddPlayIconCamera();
                    SetStatusTabLocal();
                    ResetPositionGuideImage(1);
                    rbTagEdit.IsEnabled = true;
                    Button_Click_TagPlay(null, null);
                    btnDelete.IsEnabled = false;
                }
            }

            if (radioLocal.IsChecked == true && radioLocal.IsChecked.HasValue)
            {
                //再生中の場合はpauseさせる
                if (btnPlay.Visibility == Visibility.Hidden && btnPause.Visibility == Visibility.Visible)
                {
                    Button_Click_Pause(null, null);
                }

            }

            if (null != this.CameraSettingView)
            {
                this.CameraSettingView.close_event.Reason = "reject";
            }

            radioCamera.IsChecked = false;
            radioCamera.IsEnabled = false;
            radioLocal.IsChecked = true;
            rbTagSetting.IsChecked = false;
            setTagSettingIsEnabled(false);
            raditoLocal_Click(radioCamera, null);

            if (radioLocal.IsChecked == true && radioLocal.IsChecked.HasValue)
            {
                // After the switch to the local tab, trimming stays available only when exactly
                // one local item is selected.
                if (listMediaLocal.SelectedItems.Count != 1)
                {
                    TrimmingDisabled();
                }
            }

            // Recording is stopped last, after the switch to the local tab.
            if (isRecording)
            {
                btnRECStop_Click(null, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Returns true on both paths. With repeat play on and no recording, only the slider is
        /// rewound to 0; otherwise the controls are put back into the stopped state.
        /// </summary>
        public bool CallBackFunc()
        {
            if (!isRecording && btnPlayRepeat.IsChecked.HasValue && btnPlayRepeat.IsChecked.Value)
            {
                sldPlay.Value = 0;
                return true;
            }

            // 360画像ならテキストのプロパティバーを有効にする
            MenuYouTubeEnabledChanged(Is360File());

            // [save as] button, Enable
            miSaveAs.IsEnabled = true;
            miSaveAs.Foreground.Opacity = 1;

            // The play/pause buttons are wrapped and the media element is stopped before the
            // editing panels are enabled again.
            WrapPlayPause(); // ボタンをwrapする
            MediaElementStop();
            IsMoviePlay = false;
            SetEnabledRangeSlider();
            GridTrimming.IsEnabled = true;
            TrimmingEnabled(true);
            GridSoundAdd.IsEnabled = true;
            SoundEnabledChange(true);
            GridEffectAdd.IsEnabled = true;
            EffectEnabledChange(true);

            SaveFrameEnabledChange(true);
            SaveYouTubeEnabledChange(true);
            EditHighLightTagEnabledChange(true);
            EditHighLightMovieEnabledChange(true);
            // Enable UIs
            btnPlay.Visibility = Visibility.Visible;
            btnPlay.IsEnabled = true;
            btnDelete.IsEnabled = true;
            btnPause.Visibility = Visibility.Hidden;
            ForRewardEnable();
            HilightEnable();
            // The slider and the timer's value are both set to the play time from GetPlayTime.
            var gptval = GetPlayTime();
            TimerSlidValue = gptval;
            sldPlay.Value = gptval;
            btnReward.IsEnabled = true;
            // Rewind is enabled and forward disabled, which fits a position at the end.
            btnForward.IsEnabled = false;
            RECStartDisable();

            // Zoom, Size, Screen, Move, Sphere Disable
            ZoomDisable();
            SizeDisable();
            ScreenDisable();
            MoveDisable();
            SphereDisable();
            // Download is enabled only while the camera tab is selected.
            if (radioCamera.IsChecked.HasValue && radioCamera.IsChecked.Value)
            {
                btnDownload.IsEnabled = true;
            }

            //タイマーを停止
            mTimerPlay.Stop();
            if (isRecording)
            {
                btnRECStop_Click(null, null);
            }

            // Zoom, size, screen, move and sphere tools are enabled again only when the YouTube
            // save menu is enabled and bSphereImage is set; otherwise the disables above remain.
            if (miSaveForYouTube.IsEnabled && bSphereImage)
            {
                ZoomEnable();
                SizeEnable();
                ScreenEnable();
                MoveEnable();
                SphereEnable();
            }
            return true;
        }
    }
}
