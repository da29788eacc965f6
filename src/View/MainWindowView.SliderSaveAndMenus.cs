/*
 * Drives the player's slider, full-screen mode, the 360 position guide, Save As, the YouTube save,
 * the camera and local source tabs, and a few menu commands of the main window. Slider moves on
 * the UI thread go through sldPlay_ValueChanged, while SliderCancel_thread and
 * SliderTrackClickEvent_thread run on worker threads and reach controls only through synchronous
 * Dispatcher.Invoke calls, sharing lPos, IsMoviePlay, mTimerPlay and threadSlider with the rest of
 * the class. Save As copies the selected file to a temp name under g_TempOutputPath and passes it
 * to saveFile. Failures go to SaveRetry, which asks the user and rolls back through cancelSave on
 * refusal. Full screen saves the window's state in the _window fields for btnFullScrnBack_Click to
 * restore, and a non-null _fullWindow marks it as active.
 */
using KeyMissionUtility.ViewModel;
using KeyMissionUtility.Util;
using KeyMissionUtility.Common.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using KeyMissionUtility.View.Controls;
namespace KeyMissionUtility.View
{
    /// <summary>
    /// Logic for main window view.
    /// </summary>
    public partial class MainWindowView : Window
    {
        /// <summary>
        /// Runs on its own thread; args must be an object[] whose first element is a boxed bool, or
        /// the casts throw. With true it seeks the player to the slider: it halts playback,
        /// restarts the renderer at lPos, and then either shows one frame and pauses again (when
        /// paused) or keeps the play timer going (when playing). With true or false it then matches
        /// the rewind and forward buttons, the two time labels and the effect information to the
        /// slider's value.
        /// </summary>
        private void SliderTrackClickEvent_thread(object args)
        {
            // before is 1 when playback was running on entry and 0 when paused; it goes to
            // WrapPlayStart and decides whether MediaElementStart restarts the media element as
            // well.
            int before = 1;
            object[] o;

            o=(object[]) args;

           
            if ((bool)o[0])
            {
                Change_Swstatus(2);
                if (IsMoviePlay == false)
                {
                    before = 0;
                }
                // Only while the slider's thumb is not held down is the position reread: the play
                // timer, the renderer and the media element are stopped first, so the seek starts
                // from a halted player. While the mouse is down, lPos keeps the value it already
                // has.
                if (isSlideMouseDown == false)
                {
                    if(IsMoviePlay == true)
                    {
                        mTimerPlay.Stop();
                        // lPos takes whatever position WrapPlayPause returns for the pause.
                        lPos = WrapPlayPause(lPos); 
                        MediaElementStop();
                    }
                    
                    // Invoke waits for the UI thread, so lPos holds the slider's value before the
                    // end-of-movie check below reads it.
                    sldPlay.Dispatcher.Invoke(new Action(() =>
                    {
                        lPos = (long)sldPlay.Value;
                    }));
                }

                // A position at or past lMovieTime cannot be started from. The renderer starts one
                // unit before the end, steps one frame and pauses, so the last picture is shown,
                // and the method returns without touching the buttons or labels. For example,
                // lMovieTime 60000 and lPos 60000 start at 59999.
                if (lPos >= lMovieTime)
                {
                    WrapPlayStart(lMovieTime - 1, before);
                    if(before==1)
                    {
                        MediaElementStart(lPos,true);
                    }
                    WrapDispNextFrame();
                    sldPlay.Dispatcher.Invoke(new Action(() =>
                    {
                    }));

                    lPos = WrapPlayPause(lPos);
                    MediaElementStop();
                    sldPlay.Dispatcher.Invoke(new Action(() =>
                    {
                    }));


                    return;
                }

                // The normal seek. Paused: one frame is drawn and the renderer pauses again, so
                // the still picture matches the slider. Playing: the timer stopped above is
                // started again, unless it is still enabled.
                WrapPlayStart(lPos, before);
                if (before == 1)
                {
                    MediaElementStart(lPos,true);
                }
                if (IsMoviePlay == false)
                {
                    WrapDispNextFrame();
                    lPos = WrapPlayPause(lPos);
                    MediaElementStop();
                }
                else
                {
                    if (mTimerPlay.Enabled == false)
                    {
                        mTimerPlay.Start();
                    }
                }
                // The slider's value is read back after the seek, so lPos follows the slider
                // rather than the renderer.
                sldPlay.Dispatcher.Invoke(new Action(() =>
                {
                    lPos = (long)sldPlay.Value;
                }));
            }
            // From here on, both the true and the false case run. The value, minimum and maximum
            // are read through three waiting Invoke calls, because the slider belongs to the UI
            // thread.
            double sldPlayVal=0;
            double sldPlayMin = 0;
            double sldPlayMax = 0;
            sldPlay.Dispatcher.Invoke(new Action(() =>
            {
                sldPlayVal = sldPlay.Value;
            }));
            sldPlay.Dispatcher.Invoke(new Action(() =>
            {
                sldPlayMin = sldPlay.Minimum;
            }));
            sldPlay.Dispatcher.Invoke(new Action(() =>
            {
                sldPlayMax = sldPlay.Maximum;
            }));
            // The values are compared with ==, so only an exact minimum or maximum counts. At the
            // minimum, rewind is off, forward is on, and long-click repeating stops with its
            // rewind flag cleared. At the maximum it is the reverse, and the forward flag is
            // cleared. In between, both buttons are off while playing and on while paused.
            if (sldPlayVal == sldPlayMin)
            {
                btnReward.Dispatcher.Invoke(new Action(() =>
                {
                    btnReward.IsEnabled = false;
                }));
                btnForward.Dispatcher.Invoke(new Action(() =>
                {
                    btnForward.IsEnabled = true;
                }));
                this.mTimerLongClick.Stop();
                mbLongClickR = false;
            }
            else if (sldPlayVal == sldPlayMax)
            {
                btnReward.Dispatcher.Invoke(new Action(() =>
                {
                    btnReward.IsEnabled = true;
                }));
                btnForward.Dispatcher.Invoke(new Action(() =>
                {
                    btnForward.IsEnabled = false;
                }));
                this.mTimerLongClick.Stop();
                this.mbLongClickF = false;
            }
            else
            {
                if (IsMoviePlay == true)
                {
                    btnReward.Dispatcher.Invoke(new Action(() =>
                    {
                        btnReward.IsEnabled = false;
                    }));
                    btnForward.Dispatcher.Invoke(new Action(() =>
                    {
                        btnForward.IsEnabled = false;
                    }));
                }
                else
                {
                    btnReward.Dispatcher.Invoke(new Action(() =>
                    {
                        btnReward.IsEnabled = true;
                    }));
                    btnForward.Dispatcher.Invoke(new Action(() =>
                    {
                        btnForward.IsEnabled = true;
                    }));
                }
            }
            // lPos is taken from the slider once more, so the labels below show where the slider
            // stands now.
            sldPlay.Dispatcher.Invoke(new Action(() =>
            {
                lPos = (long)sldPlay.Value;
            }));

            lbTimeLeft.Dispatcher.Invoke(new Action(() =>
            {
                // Render priority has the label redrawn in the same pass as the slider.
                this.lbTimeLeft.Content = timeLableShow(lPos);

            }), System.Windows.Threading.DispatcherPriority.Render);
            // Rounds the movie length up to the last unit of its second, so the right label counts
            // down from a full second. For example, lMovieTime 12345 gives 999 − 345 = 654, a
            // total of 12999, and with lPos 2000 the right label shows timeLableShow(10999).
            long lAdjusteValue = (999) - (lMovieTime % 1000);
            lbTimeRight.Dispatcher.Invoke(new Action(() =>
            {
                lbTimeRight.Content = timeLableShow((lMovieTime + lAdjusteValue) - lPos);

            }), System.Windows.Threading.DispatcherPriority.Render);

            SendEffectInformation_thread();

            // The current time is set here only while paused; during playback it is left to the
            // playback path.
            if (IsMoviePlay == false)
            {
                setNowTime(lPos);
            }

        }
        /// <summary>
        /// Worker-thread form of the effect update. It reads the effect kind and the sound file
        /// text from their text boxes through waiting Invoke calls, and stops at once when no kind
        /// is set.
        /// </summary>
        private void SendEffectInformation_thread()
        {
            string Kind = string.Empty;
            string AddFile = string.Empty;
            
            txbEffectAddKind.Dispatcher.Invoke(new Action(() =>
            {
                Kind = txbEffectAddKind.Text;
            }));

            txbSoundAddFile.Dispatcher.Invoke(new Action(() =>
            {
                AddFile = txbSoundAddFile.Text;
            }));
            // An empty kind ends the method here; AddFile is checked only for null, so an empty
            // file name goes on.
            if (Kind == string.Empty || AddFile == null)
            {
                return;
            }

            
            long lStartTime = 0;
            long lEndTime = 0;
            // BeginInvoke only queues the read of the range slider's two bounds and returns
            // without waiting, unlike the Invoke calls above.
            rangeSlider1.Dispatcher.BeginInvoke(new Action(() =>
            {
                lStartTime = (long)rangeSlider1.LowerSlider.Value;
                lEndTime = (long)rangeSlider1.UpperSlider.Value;
            }));

        }

        /// <summary>
        /// Worker that waits for the slider to settle and then starts a seek thread. o[1] must be
        /// the RoutedPropertyChangedEventArgs&lt;double&gt; of the change. Once per second it reads
        /// the slider twice, and when two reads one second apart agree, the loop ends after that
        /// round. At most five rounds run, about five seconds.
        /// </summary>
        private void SliderCancel_thread(object args)
        {
          
            object[] o;
            o = (object[])args;

            RoutedPropertyChangedEventArgs<double> e = (RoutedPropertyChangedEventArgs<double>)o[1];

            // -1 and 0 differ, so the while condition is true and the first round always runs.
            double lastlPos = -1;
            double newlPos = 0;

            int cnt = 0;
            while (lastlPos != newlPos)
            {
                cnt++;
                
                sldPlay.Dispatcher.Invoke(new Action(() =>
                {
                    lastlPos = sldPlay.Value;
                }));
                
                // Sleep blocks only this worker, not the UI thread; the two reads bracket the
                // one-second wait.
                Thread.Sleep(1000);
                sldPlay.Dispatcher.Invoke(new Action(() =>
                {
                    newlPos = sldPlay.Value;
                }));

                if (lastlPos == newlPos)
                {
                    // The seek is started only when the settled value differs from TimerSlidValue,
                    // the value the change event carried being e.NewValue, and a file is selected.
                    if (TimerSlidValue != e.NewValue)
                    {
                        if (!string.IsNullOrEmpty(SelectFileName))
                        {
                            // With no earlier seek thread, or one that has stopped, a full seek is
                            // started (true). While the earlier one still runs, the new thread
                            // gets false, so it only refreshes the buttons, labels and effect
                            // information. In both cases threadSlider then refers to the newest
                            // thread.
                            if (threadSlider == null || threadSlider.ThreadState == System.Threading.ThreadState.Stopped)
                            {
                                object[] oTrue;
                                oTrue = new object[1];
                                oTrue[0] = true;


                                threadSlider = new Thread(SliderTrackClickEvent_thread);
                                threadSlider.Start(oTrue);
                            }
                            else
                            {
                                object[] oFalse;
                                oFalse = new object[1];
                                oFalse[0] = false;


                                threadSlider = new Thread(SliderTrackClickEvent_thread);
                                threadSlider.Start(oFalse);
                            }
                        }
                    }
                }

                // Five rounds are the limit even if the slider keeps moving, so the thread always
                // ends.
                if(cnt>=5)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// UI-thread handler for every slider change, whether made by the user, the play timer or
        /// code. A change whose new value is not TimerSlidValue, made while a file is selected,
        /// calls SliderTrackClickEvent(false). The handler then sets the rewind, forward and
        /// highlight buttons from the position and the play state. It also updates lPos, both time
        /// labels, the effect information, the current time, the highlight add/delete buttons, the
        /// drawn slider, the media element and the guide cross.
        /// </summary>
        private void sldPlay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (TimerSlidValue != e.NewValue && !string.IsNullOrEmpty(SelectFileName))
            {
                SliderTrackClickEvent(false);
            }

            // Paused: rewind and forward follow the position like the highlight back and next
            // buttons. Off at the matching end, on elsewhere; reaching an end also stops
            // long-click repeating.
            if (IsMoviePlay == false)
            {
                if (sldPlay.Value == sldPlay.Minimum)
                {
                    btnReward.IsEnabled = false;
                    btnForward.IsEnabled = true;
                    btnBackHighLight.IsEnabled = false;
                    btnNextHighLight.IsEnabled = true;
                    this.mTimerLongClick.Stop();
                    this.mbLongClickR = false;
                }
                else if (sldPlay.Value == sldPlay.Maximum)
                {
                    btnReward.IsEnabled = true;
                    btnForward.IsEnabled = false;
                    btnBackHighLight.IsEnabled = true;
                    btnNextHighLight.IsEnabled = false; 
                    this.mTimerLongClick.Stop();
                    this.mbLongClickF = false;
                }
                else
                {
                    btnReward.IsEnabled = true;
                    btnForward.IsEnabled = true;


                    if (sldPlay.Value == sldPlay.Minimum)
                    {
                        btnBackHighLight.IsEnabled = false;
                        btnNextHighLight.IsEnabled = true;
                    }
                    else if (sldPlay.Value == sldPlay.Maximum)
                    {
                        btnBackHighLight.IsEnabled = true;
                        btnNextHighLight.IsEnabled = false;
                    }
                    else
                    {
                        btnBackHighLight.IsEnabled = true;
                        btnNextHighLight.IsEnabled = true;
                    }
                }
            }
            else
            {
                
                // Playing: rewind and forward are always off, and only the highlight buttons
                // follow the position.
                btnReward.IsEnabled = false;
                btnForward.IsEnabled = false;
                if (sldPlay.Value == sldPlay.Minimum)
                {
                    btnBackHighLight.IsEnabled = false;
                    btnNextHighLight.IsEnabled = true;
                }
                else if (sldPlay.Value == sldPlay.Maximum)
                {
                    btnBackHighLight.IsEnabled = true;
                    btnNextHighLight.IsEnabled = false;
                }
                else
                {
                    btnBackHighLight.IsEnabled = true;
                    btnNextHighLight.IsEnabled = true;
                }
               
            }

            // IsPlayBeforeClick overrides the choices above and turns rewind and forward off in
            // every case.
            if (IsPlayBeforeClick == true)
            {
                btnReward.IsEnabled = false;  
                btnForward.IsEnabled = false;
            }
            lPos = (long)sldPlay.Value;
            this.lbTimeLeft.Content = timeLableShow((long)sldPlay.Value);
            // Same rounding as in the worker. With lMovieTime 5500 and a slider value of 1000, the
            // right label shows timeLableShow(5999 − 1000) = timeLableShow(4999).
            long lAdjusteValue = (999) - (lMovieTime % 1000);

            this.lbTimeRight.Content = timeLableShow((lMovieTime+ lAdjusteValue) - (long)sldPlay.Value);

            SendEffectInformation();

            if (IsMoviePlay == false)
            {
                setNowTime(lPos);
            }

            // The highlight tags are matched by frame number, so the slider's value is converted
            // first.
            uint framenum = ChangeSldValueToFrameNum((long)sldPlay.Value);

            // Stops at the first tag on this frame and shows Delete. Each tag passed before it
            // shows Add, so with no match Add stays visible. With an empty highLightListTags,
            // neither button changes and both keep their previous visibility.
            foreach (TagCanvas t in highLightListTags)
            {
                if (t.FrameNumber == framenum)
                {
                    btnHighlightADD.Visibility = Visibility.Collapsed;
                    btnHighlightDEL.Visibility = Visibility.Visible;
                    break;
                }
                else
                {
                    btnHighlightADD.Visibility = Visibility.Visible;
                    btnHighlightDEL.Visibility = Visibility.Collapsed;
                    continue;
                }
            }
            
            PrintSlider();
            // The media element is moved along only during playback; while paused, the seek
            // threads handle the picture.
            if(IsMoviePlay == true)
            {
                MediaElementChange((long)sldPlay.Value);
            }
            // Returns at once unless the player is set up and its view can be moved, so only 360
            // files move the cross.
            MoveGuideCross();
        }

        /// <summary>
        /// Full screen: this window, its state kept in the _window fields, loses its frame and
        /// fills the screen with the player alone (the title, file list and right panels hide);
        /// _fullWindow holds it until it is back.
        /// </summary>
        private void btnFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // A second press while already in full screen does nothing, so the saved state is not
            // overwritten with the full-screen one.
            if (_fullWindow != null)
            {
                return;
            }
            _fullWindow = this;
            _windowState = WindowState;
            _windowStyle = WindowStyle;
            _windowTopMost = Topmost;
            _windowResizeMode = ResizeMode;
            // RestoreBounds gives the normal-state position and size even when the window is
            // maximized, so going back returns to the size the window had before it was maximized.
            _windowRect = RestoreBounds;

            GridTitle.Visibility = Visibility.Collapsed;
            GridFileList.Visibility = Visibility.Collapsed;
            GridRightBase.Visibility = Visibility.Collapsed;
            // Their columns close too, so the player takes the whole width.
            GridMain.ColumnDefinitions[Grid.GetColumn(GridFileList)].MaxWidth = 0;
            GridMain.ColumnDefinitions[Grid.GetColumn(GridRightBase)].MaxWidth = 0;
            btnFullScreen.Visibility = Visibility.Collapsed;
            btnFullScrnBack.Visibility = Visibility.Visible;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;
            // From Normal, a frameless window maximizes over the task bar too.
            WindowState = WindowState.Normal;
            WindowState = WindowState.Maximized;
        }

        /// <summary>
        /// Back from full screen to the window as it was.
        /// </summary>
        private void btnFullScrnBack_Click(object sender, RoutedEventArgs e)
        {
            if (_fullWindow == null)
            {
                return;
            }
            // Back to Normal first, so the frame, resize mode and bounds are set on an unmaximized
            // window. Then the saved state is applied again; if that state is Maximized, the
            // bounds just set become its restore size.
            WindowState = WindowState.Normal;
            WindowStyle = _windowStyle;
            ResizeMode = _windowResizeMode;
            Topmost = _windowTopMost;
            Left = _windowRect.Left;
            Top = _windowRect.Top;
            Width = _windowRect.Width;
            Height = _windowRect.Height;
            WindowState = _windowState;

            GridTitle.Visibility = Visibility.Visible;
            GridFileList.Visibility = Visibility.Visible;
            GridRightBase.Visibility = Visibility.Visible;
            // ClearValue removes the local MaxWidth of 0 set on entry, so each column falls back
            // to the value it would have without it, instead of to a chosen number.
            GridMain.ColumnDefinitions[Grid.GetColumn(GridFileList)].ClearValue(ColumnDefinition.MaxWidthProperty);
            GridMain.ColumnDefinitions[Grid.GetColumn(GridRightBase)].ClearValue(ColumnDefinition.MaxWidthProperty);
            btnFullScrnBack.Visibility = Visibility.Collapsed;
            // Both toggle buttons are unchecked, so neither looks pressed the next time it shows.
            btnFullScrnBack.IsChecked = false;
            btnFullScreen.Visibility = Visibility.Visible;
            btnFullScreen.IsChecked = false;
            // A null _fullWindow is what lets btnFullScreen_Click run again.
            _fullWindow = null;
        }

        #region Position guide
        /// <summary>
        /// Shows the picture (the thumbnail) of a 360 file in the position guide; for any other
        /// file, or none, the guide stays empty.
        /// </summary>
        private void InitPositionGuideImage(string imagePath, string fileType)
        {
            // Cleared first, so a picture of the previous file never stays behind for a non-360
            // file or a missing picture file.
            imgPositionGuide.Source = null;
            if ((fileType == THUMBNAIL_FILETYPE_360_MOVIE || fileType == THUMBNAIL_FILETYPE_360_IMAGE) && File.Exists(imagePath))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // Loaded at once, so the thumbnail file is not kept open.
                image.CacheOption = BitmapCacheOption.OnLoad;
                // The Uri constructor needs an absolute path here; a relative string would throw
                // UriFormatException, so the path is made full first.
                image.UriSource = new Uri(Path.GetFullPath(imagePath));
                image.EndInit();
                imgPositionGuide.Source = image;
            }
        }

        /// <summary>
        /// Shows in the guide the file selected in the list of the source now shown (FolderNo).
        /// </summary>
        private void ResetPositionGuideImage(int folderNo)
        {
            // Any folderNo other than Camera selects the local list.
            ListBox list = (folderNo == (int)FolderNo.Camera) ? listMediaCamera : listMediaLocal;
            // Exactly one selected item is needed; no selection or several clear the guide through
            // the empty-string call below.
            LVData data = (list.SelectedItems.Count == 1) ? (LVData)list.SelectedItems[0] : null;
            if (data != null)
            {
                InitPositionGuideImage(data.Pic, data.Type);
            }
            else
            {
                InitPositionGuideImage(string.Empty, string.Empty);
            }
            // The cross goes back to the centre after every change of picture.
            InitGuideCross();
        }

        /// <summary>
        /// Puts the guide's cross (the Viewport thumb over imgCross, placed by its margin from their
        /// common top left corner) at the centre, the default view.
        /// </summary>
        private void InitGuideCross()
        {
            // Centre = (container size − thumb size) / 2. For example, imgCross 200 × 100 and
            // Viewport 40 × 20 give a margin of 80 left and 40 top.
            Viewport.Margin = new Thickness((imgCross.ActualWidth - Viewport.ActualWidth) / 2, (imgCross.ActualHeight - Viewport.ActualHeight) / 2, 0, 0);
        }

        /// <summary>
        /// Puts the guide's cross where the renderer looks, while the view can be moved (a 360
        /// file). The view's centre (GetPlayViewInfo) is in degrees: 0-360 across the whole picture
        /// from its left edge, 0-180 down from its top.
        /// </summary>
        private void MoveGuideCross()
        {
            // Does nothing until the player is initialized (mPlayInitFlag) or while btnMoveDefault
            // is disabled.
            if (!mPlayInitFlag || !btnMoveDefault.IsEnabled)
            {
                return;
            }
            // m_stViewInfo is filled by reference and then read for viewX and viewY.
            GetPlayViewInfo(ref m_stViewInfo);
            // Degrees map linearly to pixels, and half the thumb's size is taken off so its centre
            // sits on the point. For example, imgCross 360 × 180, Viewport 40 × 20 and a view of
            // (90, 45) give a margin of (70, 35).
            Viewport.Margin = new Thickness(imgCross.ActualWidth * m_stViewInfo.viewX / 360 - Viewport.ActualWidth / 2,
                                            imgCross.ActualHeight * m_stViewInfo.viewY / 180 - Viewport.ActualHeight / 2, 0, 0);
        }

        /// <summary>
        /// Turns the view to a point of the guide (imgCross coordinates).
        /// </summary>
        private void ChangeViewToGuide(Point point)
        {
            double width = imgCross.ActualWidth;
            double height = imgCross.ActualHeight;
            // Before layout, ActualWidth and ActualHeight are 0, and the divisions below would
            // divide by zero.
            if (width <= 0 || height <= 0)
            {
                return;
            }
            // The point is clamped to the picture, so the angles stay within 0–360 and 0–180 even
            // for a drag that leaves the guide.
            double x = Math.Max(0, Math.Min(point.X, width));
            double y = Math.Max(0, Math.Min(point.Y, height));
            // The cast truncates. For example, a width of 200 and x = 33 give 33 × 360 / 200 =
            // 59.4, so 59 degrees.
            PlayChangeView((int)(x * 360 / width), (int)(y * 180 / height));
            // The cross is then placed from the view the renderer reports, not from the clicked
            // point.
            MoveGuideCross();
        }

        private void ImageButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click anywhere on the guide turns the view to that point.
            ChangeViewToGuide(e.GetPosition(imgCross));
        }

        private void ImageButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Moving with the left button held keeps turning the view, so the guide can be dragged
            // across.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                ChangeViewToGuide(e.GetPosition(imgCross));
            }
        }

        /// <summary>
        /// Dragging the guide's cross turns the view with it; the drag cursor stays until it ends.
        /// </summary>
        private void thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // OverrideCursor applies to the whole application until thumb_DragCompleted sets it
            // back to null.
            Mouse.OverrideCursor = Cursors.SizeAll;
        }

        private void thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // The target is the thumb's centre moved by the drag: the margin plus half its size
            // plus the change. The margin itself is reset by MoveGuideCross inside
            // ChangeViewToGuide, so the cross follows the renderer.
            ChangeViewToGuide(new Point(Viewport.Margin.Left + Viewport.ActualWidth / 2 + e.HorizontalChange,
                                        Viewport.Margin.Top + Viewport.ActualHeight / 2 + e.VerticalChange));
        }

        private void thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            // A final sync, so the cross rests exactly where the renderer ended up.
            MoveGuideCross();
        }
        #endregion

        /// <summary>
        /// 422がおきた時に表示する
        /// </summary>
        /// <param name="filename">アクセスしたファイルパス</param>
        /// <param name="IsDiskFull">ディスクがフルかどうか</param>
        /// <returns>リトライするかどうか</returns>
        private System.Windows.Forms.DialogResult showdialog422(String filename, bool IsDiskFull = false)
        {
            // With IsDiskFull, the disk-full error dialog is shown and None is returned. The
            // callers' do-while loops, which repeat only on Yes, therefore run exactly once on
            // that path.
            System.Windows.Forms.DialogResult dr;
            if (IsDiskFull == true)
            {
                dr = System.Windows.Forms.DialogResult.None;
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_DFU);
            }
            else
            {
                // The %s in the M_900 resource text is replaced by the file's name alone, without
                // its folder.
                String showMessage = Properties.Resources.M_900.ToString().Replace("%s", Path.GetFileName(filename));
                bool showCancelButton = false;
                

                // ダイアログ表示
                dr = showRetryDialog(showMessage, showCancelButton);
            }
            
            return dr;
        }

        /// <summary>
        /// 名前つけて保存を選択した際のイベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void miSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Playback is paused before the save starts.
            Button_Click_Pause(null, null);

            

            if (File.Exists(SelectFileName))
            {
                string localFilePath = string.Empty;
                // The save dialog writes the chosen path into localFilePath; an empty result means
                // the user cancelled, and nothing is saved.
                GetFileNameBySaveFileDialog(selectFileName, ref localFilePath, true, false, TypeSaveAsFile.FileName);

                if (string.IsNullOrEmpty(localFilePath))
                {
                    return;
                }
                string p_FILENAME = System.IO.Path.GetFileName(localFilePath);
                
                // Two work files in g_TempOutputPath, named after the target: tmp_<name> for the
                // copy and <name>.bak for the backup. Both go in tmpFileNameList, so
                // deleteTempFiles can clear them.
                string tmpFileName = g_TempOutputPath + @"\tmp_" + p_FILENAME;
                string bakName = g_TempOutputPath + @"\" + p_FILENAME + ".bak";
                
                List<string> tmpFileNameList = new List<string>();
                tmpFileNameList.Add(tmpFileName);
                tmpFileNameList.Add(bakName);

                // Shared by the worker and the completion handler: 0 for success, -1 when the copy
                // retry was refused, -2 for cancellation, ERROR_DISK_FULL for a full disk.
                int resultCode=0;
                //動画なら
                if (IsImage(localFilePath) == false)
                {
                    
                    // Movies are saved on a BackgroundWorker behind a modal Progress window; still
                    // images, in the else branch, are saved synchronously.
                    Progress frmLoading = new Progress();

                    BackgroundWorker bgw = new BackgroundWorker();
                    bgw.WorkerReportsProgress = true;
                    bgw.WorkerSupportsCancellation = true;
                    bgw.DoWork += (sender2, e2) =>
                    {
                        // Records whether the target already existed, so cancelSave knows whether
                        // to bring back the .bak file or only delete the partial target.
                        bool isExist = false;
                        if (File.Exists(localFilePath))
                        {
                            isExist = true;
                        }

                        try
                        {
                            // saveFile works from a temp copy of the selected file. If the copy
                            // fails, the temp files are removed and SaveRetry(COPY) asks the user;
                            // a non-zero result (-1 for a refusal) ends the work.
                            File.Copy(SelectFileName, tmpFileName, true);
                        }
                        catch (Exception)
                        {
                            deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                            resultCode = SaveRetry(localFilePath, tmpFileName, bakName, tmpFileNameList, ProgressDialogType.SaveAs, (int)ProCode.COPY, isExist);
                            if(resultCode!=0)
                            {
                                return;
                            }
                            
                        }
                        // The cancel flag is checked between the copy and the save, so a cancel
                        // there only needs the temp files removed.
                        if (frmLoading.cancel == true)
                        {
                            resultCode = -2;
                            deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                            return;
                        }

                        // saveFile returns 0 on success, 1 for a full disk and 2 for any other
                        // error; 2 goes through SaveRetry, and 1 is turned into ERROR_DISK_FULL
                        // for the completion handler.
                        resultCode = saveFile(localFilePath, tmpFileName, SelectFileName, bakName, ProgressDialogType.SaveAs);

                        //ディスクフル以外のエラー
                        if (resultCode == 2)
                        {
                            resultCode = SaveRetry(localFilePath, tmpFileName, bakName, tmpFileNameList, ProgressDialogType.SaveAs, (int)ProCode.SAVE, isExist);
                        }
                        else if (resultCode == 1)
                        {
                            resultCode = ERROR_DISK_FULL;
                        }

                        // A cancel after the save has begun needs a rollback: cancelSave brings
                        // back the .bak or deletes the partial target.
                        if (frmLoading.cancel == true)
                        {
                            resultCode = -2;
                            cancelSave(localFilePath, bakName, isExist);
                            return;

                        }
                        deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                    };

                    bgw.ProgressChanged += (sender2, e2) =>
                    {
                        frmLoading.progressBar1.Value = e2.ProgressPercentage;
                        frmLoading.textBlock1.Text = Properties.Resources.M_879;
                    };

                    // Runs on the UI thread, because the worker was started there. A refused copy
                    // (-1) ends without a message; 0 shows the saved notice and ERROR_DISK_FULL
                    // the disk-full dialog, once; after a cancel, the temp files are removed
                    // again.
                    bgw.RunWorkerCompleted += (sender2, e2) =>
                    {
                        frmLoading.Hide();
                        if(resultCode==-1)
                        {
                            return;
                        }
                         if (frmLoading.cancel == false)
                        {
                            if (resultCode == 0)
                            {
                                //動画
                                ShowErrorDialog((int)ErrorCodeSelect.TypeInfo, (int)ErrorCodeSelect.MSG_RFS);
                            }

                            else if (resultCode == ERROR_DISK_FULL)
                            {
                                System.Windows.Forms.DialogResult res;
                                do
                                {
                                    res = showdialog422(SelectFileName, true);
                                } while (res == System.Windows.Forms.DialogResult.Yes);

                            }


                        }
                        else
                        {
                            deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                        }
                        ThumbnailBackgroundUpdate();
                    };

                    // The cancel button only disables itself here; the worker reads
                    // frmLoading.cancel instead.
                    frmLoading.btnCancel.Click += (sender2, e2) =>
                    {
                        frmLoading.btnCancel.IsEnabled = false;
                    };

                    bgw.RunWorkerAsync();
                    // Blocks the UI thread for 200 ms after starting the worker and before the
                    // dialog opens.
                    Thread.Sleep(200);


                    frmLoading.Owner = this;
                    frmLoading.ShowInTaskbar = false;

                    frmLoading.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // ShowDialog blocks here but keeps the dispatcher pumping, so the completion
                    // handler runs while it waits.
                    frmLoading.ShowDialog();
                    ThumbnailBackgroundUpdate();
                }
                else//静止画なら
                {

                    // Still images are saved right here on the UI thread, with no progress window;
                    // an exception from the copy or the save goes to the catch below.
                    bool isExist = false;
                    if (File.Exists(localFilePath))
                    {
                        isExist = true;
                    }

                    try
                    {

                        int result = 0;
                        File.Copy(SelectFileName, tmpFileName, true);

                        result = saveFile(localFilePath, tmpFileName, SelectFileName, bakName, ProgressDialogType.SaveAs);

                        
                        if (result == 0)//成功
                        {
                            ShowErrorDialog((int)ErrorCodeSelect.TypeInfo, (int)ErrorCodeSelect.MSG_RFS);
                            //サムネ更新
                            //ファイル名も変更される
                            string localThumPathJpg = g_TempPath + @"$Temp\" + Path.GetFileName(localFilePath);
                            string ext = Path.GetExtension(localFilePath).ToUpper();
                            // Image extensions get a scaled image thumbnail through SaveThumbnail;
                            // movie extensions get a frame taken by Mp4ToImage.MP4ToJPG at the
                            // computed size.
                            if (KMUFileUtility.IsImageExtension(localFilePath))
                            {
                                int width = 0;
                                int height = 0;

                                CalcThumbnailSize(localFilePath, ref width, ref height);
                                SaveThumbnail(localFilePath, localThumPathJpg, width, height, ext);

                            }

                            else if (KMUFileUtility.IsMovieExtension(localFilePath))
                            {
                                int width = 0;
                                int height = 0;
                                CalcThumbnailSize(localFilePath, ref width, ref height);
                                Util.Mp4ToImage.MP4ToJPG(localFilePath, localThumPathJpg, width, height);

                            }
                            
                            
                        }

                        else if (result == 1)//DiskFull
                        {
                            System.Windows.Forms.DialogResult res;
                            do
                            {
                                res = showdialog422(SelectFileName, true);
                            } while (res == System.Windows.Forms.DialogResult.Yes);
                        }

                        else//その他のエラー
                        {
                            // Any other result goes through SaveRetry(SAVE); a refusal there has
                            // already rolled back, so no message follows.
                            result = SaveRetry(localFilePath, tmpFileName, bakName, tmpFileNameList, ProgressDialogType.SaveAs, (int)ProCode.SAVE, isExist);
                            if (result == 0)//成功
                            {
                                ShowErrorDialog((int)ErrorCodeSelect.TypeInfo, (int)ErrorCodeSelect.MSG_RFS);
                            }
                            else if (result == ERROR_DISK_FULL)
                            {
                                System.Windows.Forms.DialogResult res;
                                do
                                {
                                    res = showdialog422(SelectFileName, true);
                                } while (res == System.Windows.Forms.DialogResult.Yes);
                            }
                        }

                        deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                        ThumbnailBackgroundUpdate();
                       

                    }
                    catch (Exception exc)
                    {
                        // For an HRESULT built from a Win32 error, the low 16 bits are that error
                        // code; for example, 0x80070070 gives 0x70. Both disk-full codes lead to
                        // the disk-full dialog.
                        int hrForException = Marshal.GetHRForException(exc) & 0xFFFF;
                        if (hrForException == ERROR_DISK_FULL || hrForException == ERROR_HANDLE_DISK_FULL)
                        {
                            System.Windows.Forms.DialogResult res;
                            do
                            {
                                res = showdialog422(SelectFileName,true);
                            } while (res == System.Windows.Forms.DialogResult.Yes);
                        }
                        else
                        {
                            // Any other exception offers a retry of the save step; on success, the
                            // saved notice is shown.
                            int result = SaveRetry(localFilePath, tmpFileName, bakName, tmpFileNameList, ProgressDialogType.SaveAs, (int)ProCode.SAVE, isExist);
                            if (result == 0)//成功
                            {
                                ShowErrorDialog((int)ErrorCodeSelect.TypeInfo, (int)ErrorCodeSelect.MSG_RFS);
                            }
                        }
                        // The temp files are removed on this path too; ThumbnailBackgroundUpdate
                        // runs only on the normal path.
                        deleteTempFiles(tmpFileNameList, ProgressDialogType.SaveAs);
                        }

                }

            }
        }



        /// <summary>
        /// Rolls a broken save back. When the target existed before, the .bak file replaces it;
        /// when it did not, the partial target is deleted. Any I/O error is written to the console
        /// and not passed on.
        /// </summary>
        private void cancelSave(string localFilePath,string bakName,bool isExsist)
        {
            string showMessage = Properties.Resources.M_900.ToString().Replace("%s", Path.GetFileName(localFilePath));
            try
            {

                if (isExsist == true)
                {
                    //保存する予定のファイルが存在する場合
                    //このとき、bakファイルは存在している
                    if (File.Exists(bakName))
                    {

                        //バックアップもとのファイルが存在しているならば
                        if (File.Exists(localFilePath))
                        {
                            //壊れたファイルが入っているので(中身は空になっている)削除
                            File.Delete(localFilePath);
                        }
                        // File.Move throws when the destination exists, which is why the partial
                        // target is deleted first.
                        File.Move(bakName, localFilePath);
                    }

                }
                else
                {
                    //保存する予定のファイルが存在しない場合
                    //このとき、$Backupは存在していない
                    //壊れたファイルが入っているので(中身は空になっている)削除
                    if (File.Exists(localFilePath))
                    {
                        File.Delete(localFilePath);
                    }

                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

        }
        /// <summary>
        /// Asks the user again and again whether to retry procNo until a retry succeeds, the disk
        /// is full, or the user declines. COPY copies the selected file to tmpFileName again; SAVE
        /// runs saveFile from SelectFileName; ANOTHER runs it with localFilePath as the source.
        /// Returns 0, ERROR_DISK_FULL, -1 (COPY declined) or -2 (any other step declined, after the
        /// rollback).
        /// </summary>
        private int SaveRetry(string localFilePath,string tmpFileName,string bakName,List<string> tmpFileNameList,ProgressDialogType type,int procNo,bool isExsist)
        {
            int returnSave=0;

            string showMessage = Properties.Resources.M_900.ToString().Replace("%s", Path.GetFileName(localFilePath));

            bool IsLoop = true;

            while (IsLoop)
            {
                System.Windows.Forms.DialogResult res = System.Windows.Forms.DialogResult.No;
                // Called both on the UI thread (still-image save) and on the save worker. From the
                // worker, the dialog runs on the UI thread through a waiting Invoke that returns
                // the user's answer.
                Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                if (dispatcher.CheckAccess())
                {
                    res = showRetryDialog(showMessage, false);

                }
                else
                {

                    res = dispatcher.Invoke(new Func<System.Windows.Forms.DialogResult>(() =>
                    {
                       
                        return showRetryDialog(showMessage, false);
                    }));

                }

                if (res == System.Windows.Forms.DialogResult.Yes)
                {
                    try
                    {
                        switch (procNo)
                        {
                            case (int)ProCode.COPY:

                                File.Copy(SelectFileName, tmpFileName, true);
                                IsLoop = false;
                                break;
                            case (int)ProCode.SAVE:

                                int resultCode1 = saveFile(localFilePath, tmpFileName, SelectFileName, bakName, type);
                               
                                // Only 0 or 1 ends the loop; any other saveFile result leaves
                                // IsLoop true, and the question is asked again.
                                if (resultCode1 == 0)
                                {
                                    IsLoop = false;
                                    returnSave = 0;
                                }
                                else if (resultCode1 == 1)
                                {
                                    IsLoop = false;
                                    returnSave = ERROR_DISK_FULL;
                                }
                                break;
                            case (int)ProCode.ANOTHER:
                                int resultCode2 = saveFile(localFilePath, tmpFileName, localFilePath, bakName, type);
                                if (resultCode2 == 0)
                                {
                                    IsLoop = false;
                                    returnSave = 0;
                                }
                                else if (resultCode2 == 1)
                                {
                                    IsLoop = false;
                                    returnSave = ERROR_DISK_FULL;
                                }
                                break;


                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    IsLoop = false;

                    // A declined copy has nothing to roll back; a declined save restores or
                    // deletes the target and then removes the temp copy.
                    if (procNo == (int)ProCode.COPY)
                    {
                        returnSave = -1;
                    }
                    else
                    {
                        returnSave = -2;
                        cancelSave(localFilePath, bakName, isExsist);
                        try
                        {
                            if (File.Exists(tmpFileName))
                            {

                                File.Delete(tmpFileName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }


                }
            }
            return returnSave;

        }

        private void miSaveForYouTube_Click(object sender, RoutedEventArgs e)
        {
            
            // A missing selected file gets the error dialog, and no save dialog opens.
            if (!File.Exists(SelectFileName))
            {
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
                return;
            }

            // The slider's value is saved around the pause and set back afterwards, so pausing
            // leaves the position unchanged.
            double lastValue = sldPlay.Value;
            Button_Click_Pause(null, null);
            sldPlay.Value = lastValue;
            
            string localFilePath = string.Empty;
            LVData data = GetSelectItemLvData();
            BindDirectory bainddir = ListFolderLocal.DirectoryTree.Items[0] as BindDirectory;
            // The selected file's path is built from the first entry of the local directory tree
            // plus the item name; with nothing selected, the empty LVData supplies the name.
            string localOldPath = bainddir.Path + data.Name;
            GetFileNameBySaveFileDialog(selectFileName, ref localFilePath, true, false, TypeSaveAsFile.Video);
            if (!string.IsNullOrEmpty(localFilePath))
            {
                //ProgressDialogで進捗表示
                int result = ProgressDialog(SelectFileName, localFilePath, (int)ProCode.YOUTUBE, 0, 0, 0, ProgressDialogType.SaveYouTubeTag);
                // A positive result from the progress dialog is taken as a finished save.
                if (result > 0)
                {
                    // The comparison ignores case, so "C:\A\x.mp4" and "c:\a\X.MP4" count as the
                    // same file. Overwriting the file shown reloads it through dispSelectFile.
                    if (localOldPath.ToUpper().Equals(localFilePath.ToUpper()))
                    {
                        dispSelectFile(localFilePath);
                    }
                }

            }
        }

        /// <summary>
        /// リストビューから選択されたデータのlvDataを返却
        /// ※ローカルとカメラ側で見る方のリストボックスは異なるため考慮
        /// </summary>
        /// <returns>選択されたデータ</returns>
        private LVData GetSelectItemLvData()
        {
            // Uses the camera list when radioCamera is checked and the local list otherwise; it
            // never returns null, giving a new empty LVData when nothing is selected.
            ThumbnailListBox listBox;
            if (radioCamera.IsChecked == true)
            {
                listBox = listMediaCamera;
            }
            else
            {
                listBox = listMediaLocal;
            }

            if (listBox.SelectedItem != null)
            {
                return (LVData)listBox.SelectedItems[0];
            }
            else
            {
                return new LVData();
            }
        }

        /// <summary>
        /// DoWorkハンドラ
        /// 画像保存処理を実行する
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void bgwLooding_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //処理時間短くて、なんか怪しいのでスリープ入れておく
                System.Threading.Thread.Sleep(200);
                //保存処理
                e.Result = SaveYouTubeTag(SelectFileName, strYouTubeName, dir);
            }
            catch (Exception)
            {
                // Any exception becomes -1, so the completion handler's cast to int always finds a
                // value and shows the error dialog.
                e.Result = -1;
            }
        }

        /// <summary>
        /// RunWorkerCompletedハンドラ
        /// 画像保存時の完了後処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void bgwLooding_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Anything but ResultCode.SUCCESS, including -1 from the worker, shows the error
            // dialog.
            int result = (int)e.Result;

            // frmLoading here is the field, which can be null, so it is hidden only when set.
            if (frmLoading != null)
            {
                frmLoading.Hide();
            }

            if (result == (int)ResultCode.SUCCESS)
            {
                //保存成功ダイアログ表示
                ShowErrorDialog((int)ErrorCodeSelect.TypeInfo, (int)ErrorCodeSelect.MSG_INF_000);
            }
            else
            {
                ShowErrorDialog((int)ErrorCodeSelect.TypeError, (int)ErrorCodeSelect.MSG_WFE);
            }
        }

        /// <summary>
        /// プレイヤーのサイズ変更イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void GridPlayBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Every size change of the player grid is passed on, so the hosted view always has the
            // grid's new size.
            ChangePlayViewSize(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Player画面の高さが比率へ変更する
        /// </summary>
        /// <param name="newW">新しい幅</param>
        /// <param name="newH">新しい高さ</param>
        private void ChangePlayViewSize(double newW, double newH)
        {
            //WindowFormHost の WindowFormsHost ElementのサイズもPlayer Viewにあわせて調整する
            WindowHostElement.Width = newW;
            // Width and height are copied as they are; no aspect ratio is applied here.
            WindowHostElement.Height = newH;
           
        }

        /// <summary>
        /// [Play] tab: the player's controls are shown in place of the edit panels, and the edit
        /// range is taken back.
        /// </summary>
        private void Button_Click_TagPlay(object sender, RoutedEventArgs e)
        {
            rbTagPlay.IsChecked = true;
            GridEdit.Visibility = Visibility.Collapsed;
            GridPlay.Visibility = Visibility.Visible;
            // Called on both tab changes, after the panels switch, so the thumbs are placed for
            // the panel now showing.
            setThumbPosition();
        }

        /// <summary>
        /// [Edit] tab: the edit panels are shown in place of the player's controls, set up for the
        /// file shown.
        /// </summary>
        private void Button_Click_TagEdit(object sender, RoutedEventArgs e)
        {
            rbTagEdit.IsChecked = true;
            GridPlay.Visibility = Visibility.Collapsed;
            GridEdit.Visibility = Visibility.Visible;
            // The edit functions and the highlight generation are enabled for the current file
            // before the thumbs are placed.
            SetEditFunEnable();
            SetHighlightGenEnabled();
            setThumbPosition();
        }

        /// <summary>
        /// The file buttons as the camera tab starts: download and delete wait for a selection.
        /// </summary>
        private void SetStatusTabCamera()
        {
            btnDownload.Visibility = Visibility.Visible;
            // Download stays visible but disabled until something is selected.
            btnDownload.IsEnabled = false;
            btnDelete.IsEnabled = false;
        }

        /// <summary>
        /// The file buttons as the local tab starts: download takes camera files only, and delete
        /// waits for a selection.
        /// </summary>
        private void SetStatusTabLocal()
        {
            // Hidden keeps the button's space in the layout, unlike Collapsed.
            btnDownload.Visibility = Visibility.Hidden;
            btnDelete.IsEnabled = false;
        }

        /// <summary>
        /// カメララジオボタン 押下イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void radioCamera_Click(object sender, RoutedEventArgs e)
        {
            if (ListFolderCamera.Visibility == Visibility.Visible)
            {
                //ラジオボタン2回押し対策
                return;
            }

            // Leaving the local tab clears the camera selection, the last selected data, the
            // selected file name and the slider.
            listMediaCamera.UnselectAll();

            beforeData = null;

            resetSelectFileName();

            sldPlay.Value = 0;
            

            this.PrintSlider();
            
            ListFolderLocal.Visibility = Visibility.Collapsed;
            ListFolderCamera.Visibility = Visibility.Visible;

            listMediaLocal.Visibility = Visibility.Collapsed;
            listMediaCamera.Visibility = Visibility.Visible;

            // The camera setup runs only while the radio button really is checked.
            if (radioCamera.IsChecked == true)
            {
                ThumnailRemovePlayIcon();
                SetStatusTabCamera();
                ResetPositionGuideImage((int)FolderNo.Camera);
                //ハイライト再生を解除して通常再生に移行
                Button_Click_TagPlay(null, null);
                rbTagPlay.IsChecked = true;

                // With nothing selected in the camera list, the player goes back to its initial
                // layout, the play button hides, and every label is reset.
                if (listMediaCamera.SelectedItems.Count == 0)
                {
                    Button_Click_TagPlay(null, null);
                    this.SelectFileName = string.Empty;
                    this.SetLayouInit();
                    btnPlay.Visibility = Visibility.Collapsed;


                    // Resets the label backgrounds of every camera list item to the unselected
                    // color. An item with no generated container yet is passed over.
                    foreach (LVData data in listMediaCamera.Items)
                    {
                        ListBoxItem item = (ListBoxItem)listMediaCamera.ItemContainerGenerator.ContainerFromItem(data);
                        ContentPresenter contentPresenter = this.FindVisualChild<ContentPresenter>(item);
                        if (contentPresenter == null)
                        {
                            continue;
                        }

                        DataTemplate dataTemplate = contentPresenter.ContentTemplate;
                        TextBlock selectedLabel1 = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamera", contentPresenter);
                        TextBlock selectedLabel2 = (TextBlock)dataTemplate.FindName("txtblocklistMediaCamerabd", contentPresenter);

                        // Opaque dark gray (RGB 40, 40, 40), set on both text blocks of each
                        // item's template.
                        selectedLabel1.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));
                        selectedLabel2.Background = new SolidColorBrush(Color.FromArgb(255, 40, 40, 40));


                    }

                    // The camera list is scrolled back to its first item.
                    MoveScrollTop(listMediaCamera);
                }


            }
            // The edit tab stays disabled while camera files are shown; raditoLocal_Click enables
            // it again.
            rbTagEdit.IsEnabled = false;

        }

        /// <summary>
        /// ローカルラジオボタン 押下イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void raditoLocal_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the already active source does nothing, so the local selection survives a
            // repeated click.
            if (ListFolderLocal.Visibility == Visibility.Visible)
            {
                //ラジオボタン2回押し対策
                return;
            }

            listMediaLocal.UnselectAll();

            #region MyRegion
            MoveScrollTop(listMediaLocal);

            ListFolderLocal.Visibility = Visibility.Visible;

            ListFolderCamera.Visibility = Visibility.Collapsed;
            listMediaLocal.Visibility = Visibility.Visible;
            listMediaCamera.Visibility = Visibility.Collapsed;
            

            // A call with null e switches the lists but skips the play icons, the button setup and
            // the guide reset.
            if (radioLocal.IsChecked == true && e != null)
            {   
                ThumnailAddPlayIconCamera();
                SetStatusTabLocal();
                ResetPositionGuideImage((int)FolderNo.Local);
                
            }

            

            // The edit tab is enabled again, and whichever tab is checked is opened once more to
            // set up its panels for the local source.
            rbTagEdit.IsEnabled = true;
            if (rbTagEdit.IsChecked == true)
            {
                Button_Click_TagEdit(null, null);
            }
            if (rbTagPlay.IsChecked == true)
            {
                Button_Click_TagPlay(null,null);
            }
            #endregion
            // The directory tree gets keyboard focus after the switch.
            ListFolderLocal.DirectoryTree.Focus();



        }

        #region ウィンドウのサイズ変更

        /// <summary>
        /// メイン画面の移動完了イベント
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void mainWindow_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Main window size change; the slider follows through MainWindowView_SizeChanged.
        /// </summary>
        private void mainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Main window activation; nothing to do.
        /// </summary>
        private void mainWindow_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Main window first shown: a file named at launch is taken over like one sent by a
        /// second launch.
        /// </summary>
        private void mainWindow_ContentRendered(object sender, EventArgs e)
        {
            // Only the first path of initialFileList is used; it is stored in exDispFilePath and
            // handled by ReceiveMessage, and any further paths are ignored.
            if (initialFileList.Count > 0)
            {
                exDispFilePath = initialFileList[0];
                ReceiveMessage(initialFileList[0]);
            }
        }

        #endregion

        /// <summary>
        /// File menu; each of its items has its own handler.
        /// </summary>
        private void MenuItemFile_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Exit: closing runs mainWindow_Closing and mainWindow_Closed.
        /// </summary>
        private void miAppEnd_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Closing, and Closed follows unless Closing is cancelled.
            this.Close();
        }

        /// <summary>
        /// サポートのウェブサイトを表示
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void BellerioWebsite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Process.Start hands supportUrl to the shell's default handler; any failure to
                // open it is ignored, with no message.
                System.Diagnostics.Process.Start(supportUrl);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Software update: there is no update service, so the support website is shown.
        /// </summary>
        private void SoftwareUpdate_Click(object sender, RoutedEventArgs e)
        {
            BellerioWebsite_Click(sender, e);
        }

        /// <summary>
        /// Aboutを表示
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        private void AboutApp_Click(object sender, RoutedEventArgs e)
        {
            //一時停止前の表示状態を保持
            System.Windows.Visibility beforbtn = lbTimeLeft.Visibility;
            Button_Click_Pause(null, null);
            if (beforbtn != Visibility.Visible)
            {
                btnPlay.Visibility = Visibility.Collapsed;
            }

            // The media element is stopped as well, so nothing plays behind the About window.
            MediaElementStop();
            // An open About window is closed first, so a single instance is open at a time; the
            // new one is shown modeless.
            if (wAboutAppView != null)
            {
                wAboutAppView.Close();
                wAboutAppView = null;
                wAboutAppView = new AboutAppView();
            }
            else
            {
                wAboutAppView = new AboutAppView();
            }
            wAboutAppView.Show();
        }
        /// <summary>
        /// Config設定
        /// </summary>
        /// <param name="appKey">キー</param>
        /// <param name="appValue">値</param>
        /// <returns>成功したか</returns>
        public static bool SetAppConfig(string appKey, string appValue)
        {
            // Writes appKey and appValue into the appSettings of a config file in the Config temp
            // folder; any exception, including a missing file or section, returns false.
            try
            {
                string ConfigFileDir = createTempFolder("Config");

                List<string> listLink = Assembly.GetExecutingAssembly().Location.Split('\\').ToList();
                //config名が不一致の場合あるためexeファイルから名前を取得する

                string configFileName = listLink.Where(x => x.Contains(".exe")).Single();
                //XmlDocumentクラスのインスタンスを作成
                XmlDocument xDoc = new XmlDocument();
                // A null XmlResolver stops Load from resolving external resources such as a DTD.
                xDoc.XmlResolver = null;
                xDoc.Load(ConfigFileDir + @"\" + configFileName + ".config");

                XmlNode xNode = xDoc.SelectSingleNode("//appSettings");

                // "//add" searches the whole document, not only below appSettings. A key
                // containing an apostrophe breaks the XPath string, which throws and returns
                // false.
                XmlElement xElem1 = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");

                // An existing key is overwritten in place; a new key is appended as an add element
                // under appSettings.
                if (xElem1 != null)
                {
                    xElem1.SetAttribute("value", appValue);
                }
                else
                {
                    XmlElement xElem2 = xDoc.CreateElement("add");
                    xElem2.SetAttribute("key", appKey);
                    xElem2.SetAttribute("value", appValue);
                    xNode.AppendChild(xElem2);
                }

                // The whole document is written back to the same path it was loaded from.
                xDoc.Save(ConfigFileDir + @"\" + configFileName + ".config");

                return true;
            }
            catch (Exception)
            {
                return false;
            }



        }
    }
}
