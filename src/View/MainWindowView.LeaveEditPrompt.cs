/*
 * Decides whether leaving one of the editing modes must first stop the user with the save prompt
 * (WFMessage) before the clicked or key-pressed control takes effect. Each HandlerWithOut* method
 * filters the event through the shared isConfirmEditing flag, a mode flag and the CheckBreak*
 * predicates, which exempt controls that belong to the current mode or must never raise the
 * prompt. When the prompt is needed, GetControlBeforeWithout records the intended target in one of
 * four fields, playback is paused, and the prompt is shown modally with mode-specific button
 * handlers. FocusControlAfterWithout reads those fields to carry the user on to that target.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Shell;
using KeyMissionUtility.Common;
using KeyMissionUtility.Common.Enums;
using KeyMissionUtility.Util;
using KeyMissionUtility.View;
using KeyMissionUtility.View.Behave;
using Microsoft.Win32;



namespace KeyMissionUtility.View
{
    /// <summary>
    ///     MainWindowView.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindowView : Window
    {



        /// <summary>
        /// Save prompt for the trimming mode; it opens only while a trimming clip is selected and
        /// the sender is not one of the trimming, guide, scale or slider controls.
        /// </summary>
        private void HandlerWithOutTrimmingClip(object sender, RoutedEventArgs e)
        {

            // Continues only when isConfirmEditing is set, or when e.IsArrowKeyDown() reports
            // true; otherwise the event passes through untouched and isConfirmEditing is left as
            // it was.
            if (!isConfirmEditing && !e.IsArrowKeyDown())
                return;

            // Without a selected trimming clip there is nothing unsaved to ask about, so no prompt
            // is shown.
            if (!isTrimmingClipSelected)
                return;

            // Clicking the list entry of the file already loaded is not a move away from it: the
            // entry's LVData name is compared with the bare file name of SelectFileName. GetType()
            // matches only an exact ListBoxItem, not a subclass.
            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem)
                && ((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                return;

            // Any true predicate means the sender stays inside the trimming work or must never
            // prompt (an open csDlg included). The flag is cleared so the next unrelated event
            // needs a fresh isConfirmEditing before it can prompt.
            if (CheckBreakControl(sender)
            || CheckBreakControlRbtnStartTrim(sender)
            || CheckBreakControlRbtnEndTrim(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || CheckBreakControlInGridTrimmingClip(sender)
            || CheckBreakControlInGridGuide(sender)
            || IsCheckBreakTrimming(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }

            // Senders that are not a Control (a plain FrameworkElement, for instance) keep an
            // empty name and so always reach the prompt.
            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            // The instance is built before the decision so its logical tree can be searched; when
            // the prompt is not shown, it is dropped unopened.
            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
               // If the sender's name matches a named control inside the prompt itself, the event
               // came from the prompt's own button, and opening a second prompt is skipped.
               var childrenList
                  = HelperControls.GetLogicalChildCollection<Control>(view);
               // isShowed stays true only when no control in the prompt carries that name; for
               // example, a sender whose name also appears among the prompt's controls yields one
               // match and isShowed false.
               var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }





            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;
                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();

                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);


                // Each button of the prompt is routed to its trimming-specific handler; the
                // handlers of the other modes use their own prefix.
                view.BtnClosingClick += TrimmingClip_BtnClosingClick;
                view.BtnCancelClick += TrimmingClip_BtnCancelClick;
                view.BtnSaveClick += TrimmingClip_BtnSaveClick;
                view.BtnContinuesWithoutClick += TrimmingClip_BtnContinuesWithoutClick;

                // Owning the prompt by the main window with CenterOwner keeps it centred over, and
                // above, the main window while it is modal.
                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // Playback is paused before the modal dialog opens, so the video does not keep
                // running behind it.
                Button_Click_Pause(null, null);
                // ShowDialog blocks here until the prompt closes, so the status check below sees
                // the values left by the prompt's handlers.
                view.ShowDialog();

                // For CommonSaveDialog_Status 0, or 1 together with ProgressDialog_Status 0, the
                // menu radio button held before the prompt is put back, overwriting whatever was
                // stored into menuRadioButton while the prompt was open.
                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )
                {
                    //トリミング中にタブを戻すと、ガイドライン画面が表示される
                    //それを、回避する処理
                    menuRadioButton = tempMenuRadioButton;
                }

            }
            else
            {
                // The prompt was never shown; its reference is discarded and no handlers were
                // attached to it.
                view = null;
            }

            // Reached on both branches, so every event that got past the break checks consumes the
            // pending confirmation.
            isConfirmEditing = false;

        }



        /// <summary>
        /// Save prompt for highlight generation; it requires isFirstEditHighlightGen and a checked
        /// rbtnHighlightGen, and exempts the highlight-time combo box and the generate button and
        /// radio button.
        /// </summary>
        private void HandlerWithOutHighlightGen(object sender, RoutedEventArgs e)
        {

            if (!isConfirmEditing && !e.IsArrowKeyDown())
                return;
            if (!isFirstEditHighlightGen)
                return;
            // IsChecked is a nullable bool, so a null (indeterminate) state is treated as not
            // checked.
            if (rbtnHighlightGen.IsChecked != true)
                return;

            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem)
                    && ((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                return;

            if (CheckBreakControl(sender)
            || CheckBreakControlcbxHighlightTime(sender)
            || CheckBreakControlbtnHighlightGen(sender)
            || CheckBreakControlRbtnHighlightGen(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }


            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
                var childrenList
                   = HelperControls.GetLogicalChildCollection<Control>(view);
                var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }

            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;

                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();



                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);

                // The four prompt buttons are routed to the HighlightGen_ handlers.
                view.BtnClosingClick += HighlightGen_BtnClosingClick;
                view.BtnCancelClick += HighlightGen_BtnCancelClick;
                view.BtnSaveClick += HighlightGen_BtnSaveClick;
                view.BtnContinuesWithoutClick += HighlightGen_BtnContinuesWithoutClick;

                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // The slider value is captured before the pause and written back afterwards, so
                // any change Button_Click_Pause makes to sldPlay is undone before the prompt
                // appears.
                double tempvalue = sldPlay.Value;

                Button_Click_Pause(null, null);
                sldPlay.Value = tempvalue;
                view.ShowDialog();


                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )
                {
                    menuRadioButton = tempMenuRadioButton;
                }

            }
            else
            {
                view = null;
            }

            isConfirmEditing = false;
        }

        /// <summary>
        /// Save prompt for highlight editing; unlike the other handlers, an arrow-key event alone
        /// is not enough to enter it.
        /// </summary>
        private void HandlerWithOutHighlightEdit(object sender, RoutedEventArgs e)
        {

            // With isConfirmEditing false, an arrow key passes only when CommonSaveDialog_Status
            // and ProgressDialog_Status are both 3. For example, arrow key with statuses 3 and 3
            // continues, but with 3 and 0 it returns.
            if (!isConfirmEditing
                && !(e.IsArrowKeyDown()
                && CommonSaveDialog_Status == 3
                && ProgressDialog_Status == 3))
                return;

            if (!isFirstEditHighlight)
                return;
            // Only a checked rbtnHighlightEdit counts; null or false returns without a prompt.
            if (rbtnHighlightEdit.IsChecked != true)
                return;

            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem)
                    && ((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                return;

            if (CheckBreakControl(sender)
            || CheckBreakControlRbtnHighlightEdit(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }


            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
                var childrenList
                   = HelperControls.GetLogicalChildCollection<Control>(view);
                var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }

            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;

                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();

                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);

                view.BtnClosingClick += HighlightEdit_BtnClosingClick;
                view.BtnCancelClick += HighlightEdit_BtnCancelClick;
                view.BtnSaveClick += HighlightEdit_BtnSaveClick;
                view.BtnContinuesWithoutClick += HighlightEdit_BtnContinuesWithoutClick;

                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // As in the generation handler, the playback position is kept across the pause.
                double tempvalue = sldPlay.Value;

                Button_Click_Pause(null, null);
                sldPlay.Value = tempvalue;

                // IsButtonClick is held true for exactly the time the modal prompt is open and
                // reset after ShowDialog returns; it is left unchanged when the prompt is skipped.
                IsButtonClick = true;

                view.ShowDialog();

                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )
                {
                    menuRadioButton = tempMenuRadioButton;
                }
                IsButtonClick = false;

            }
            else
            {
                view = null;
            }

            isConfirmEditing = false;

        }

        /// <summary>
        /// Save prompt for adding effects; it runs only while isEffectSelected is set and exempts
        /// the effect-add and guide areas.
        /// </summary>
        private void HandlerWithOutEffectAdd(object sender, RoutedEventArgs e)
        {

            if (!isConfirmEditing && !e.IsArrowKeyDown())
                return;

            if (!isEffectSelected)
                return;

            // Unlike the trimming and highlight handlers, the content type is checked first, so a
            // ListBoxItem whose Content is not exactly LVData returns without a prompt instead of
            // being cast.
            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem))
            {
                if (((ListBoxItem)sender).Content.GetType() != typeof(LVData))
                    return;
                if (((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                    return;
            }

            if (CheckBreakControl(sender)
            || CheckBreakControlRbtnEffectAdd(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || CheckBreakControlInGridEffectAdd(sender)
            || CheckBreakControlInGridGuide(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }


            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
                var childrenList
                   = HelperControls.GetLogicalChildCollection<Control>(view);
                var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }

            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;
                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();

                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);


                // The four prompt buttons are routed to the EffectAdd_ handlers.
                view.BtnClosingClick += EffectAdd_BtnClosingClick;
                view.BtnCancelClick += EffectAdd_BtnCancelClick;
                view.BtnSaveClick += EffectAdd_BtnSaveClick;
                view.BtnContinuesWithoutClick += EffectAdd_BtnContinuesWithoutClick;

                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                Button_Click_Pause(null, null);

                view.ShowDialog();


                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )
                {

                    menuRadioButton = tempMenuRadioButton;
                }

            }
            else
            {
                view = null;
            }
            isConfirmEditing = false;

        }

        /// <summary>
        /// Save prompt for adding sound; it mirrors the effect-add handler, with isSoundAddSelected
        /// as the mode flag and the sound-add grid as the exempt area.
        /// </summary>
        private void HandlerWithOutSoundAdd(object sender, RoutedEventArgs e)
        {

            if (!isConfirmEditing && !e.IsArrowKeyDown())
                return;

            if (!isSoundAddSelected)
                return;

            // Same guard as in the effect handler: non-LVData list content ends the handler before
            // the name comparison.
            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem))
            {
                if (((ListBoxItem)sender).Content.GetType() != typeof(LVData))
                    return;
                if (((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                    return;
            }

            if (CheckBreakControl(sender)
            || CheckBreakControlRbtnSoundAdd(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || CheckBreakControlInGridSoundAdd(sender)
            || CheckBreakControlInGridGuide(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }


            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
                var childrenList
                   = HelperControls.GetLogicalChildCollection<Control>(view);
                var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }

            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;
                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();
                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);


                view.BtnClosingClick += SoundAdd_BtnClosingClick;
                view.BtnCancelClick += SoundAdd_BtnCancelClick;
                view.BtnSaveClick += SoundAdd_BtnSaveClick;
                view.BtnContinuesWithoutClick += SoundAdd_BtnContinuesWithoutClick;

                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                Button_Click_Pause(null, null);

                view.ShowDialog();

                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )
                {
                    menuRadioButton = tempMenuRadioButton;
                }

            }
            else
            {
                view = null;
            }

            isConfirmEditing = false;


        }

        /// <summary>
        /// Save prompt for adding highlights; it relies on isFirstEditHighlight alone, without
        /// checking any radio button.
        /// </summary>
        private void HandlerWithOutHighlightAdd(object sender, RoutedEventArgs e)
        {

            if (!isConfirmEditing && !e.IsArrowKeyDown())
                return;

            if (!isFirstEditHighlight)
                return;

            if (e is MouseEventArgs && sender.GetType() == typeof(ListBoxItem)
                    && ((LVData)((ListBoxItem)sender).Content).Name == Path.GetFileName(SelectFileName))
                return;

            // The grid predicate used here looks for the Grid named GridHighlightEdit, and the
            // radio predicate for rbtnHighlightEdit.
            if (CheckBreakControl(sender)
            || CheckBreakControlRbtnHighlightAdd(sender)
            || CheckBreakControlInGridScale(sender)
            || CheckBreakControlInGridSlideBase(sender)
            || CheckBreakMenuItemEdit(sender)
            || CheckBreakControlInGridHighlightAdd(sender)
            || CheckBreakControlInGridGuide(sender)
            || csDlg != null
            )
            {
                isConfirmEditing = false;
                return;
            }

            string controlName = string.Empty;
            var isShowed = true;
            if (sender is Control)
            {
                var control = sender as Control;
                controlName = control.Name;

            }

            WFMessage view = new WFMessage();

            //▼2016.5.27　編集中に（ガイドラインの）「開始・終了」ボタンをクリック後に
            //　　　　　保存確認画面で（保存して続行）をクリックすると、メイン画面が最前面になってしまう。 

            if (!string.IsNullOrEmpty(controlName))
            {
                var childrenList
                   = HelperControls.GetLogicalChildCollection<Control>(view);
                var listIsShowd = childrenList.Where(p => p.Name == controlName);
                //▲

                isShowed = listIsShowd.Count() == 0;

            }


            //表示されていなければ開く
            if (isShowed)
            {

                //カレントのコントロールをプロパティで保持しておく
                RadioButton tempMenuRadioButton = menuRadioButton;

                //コントロールの状態をプロパティで保持しておく
                ResetControlWithout();

                ///メニューを取得してプロパティで持つ
                GetControlBeforeWithout(sender);

                // The prompt is wired to the HighlightEdit_ handlers, so its buttons behave as
                // they do in the highlight-edit handler. No slider value is kept across the pause
                // here.
                view.BtnClosingClick += HighlightEdit_BtnClosingClick;
                view.BtnCancelClick += HighlightEdit_BtnCancelClick;
                view.BtnSaveClick += HighlightEdit_BtnSaveClick;
                view.BtnContinuesWithoutClick += HighlightEdit_BtnContinuesWithoutClick;

                view.Owner = this;
                view.ShowInTaskbar = false;

                view.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                Button_Click_Pause(null, null);
                view.ShowDialog();

                if (
                    CommonSaveDialog_Status == 0
                    || (CommonSaveDialog_Status == 1 && ProgressDialog_Status == 0)
                    )

                {
                    menuRadioButton = tempMenuRadioButton;
                }

            }
            else
            {
                view = null;
            }

            isConfirmEditing = false;

        }

        /// <summary>
        /// Records where the user was heading when the prompt interrupted, in one of
        /// rbtHighlightEditFocus, menuRadioButton, mnuMenuItem or btnAccessCommon, for
        /// FocusControlAfterWithout to replay. At most one field is written per call, and
        /// previously stored fields are not cleared.
        /// </summary>
        private void GetControlBeforeWithout(object sender)
        {

            // A radio button that is a direct child of GridEdit (IndexOf is not -1) is stored as
            // the edit-mode target; only an exact RadioButton type matches.
            if (sender.GetType() == typeof(RadioButton)
                && GridEdit.Children.IndexOf((RadioButton)sender) != -1)
            {
                //カレントのコントロールをプロパティで保持しておく
                rbtHighlightEditFocus = (RadioButton)sender;
                return;
            }

            // A radio button directly in GridTitle is stored through its RadioButton antecedent;
            // if none is found, nothing is recorded and the method falls out at the end.
            if (sender.GetType() == typeof(RadioButton)
                && GridTitle.Children.IndexOf((RadioButton)sender) != -1)
            {
                RadioButton ancestor = HelperControls.GetAntecedent<RadioButton>(sender as FrameworkElement, typeof(RadioButton));

                if (ancestor != null)
                {
                    //カレントのコントロールをプロパティで保持しておく
                    menuRadioButton = ancestor;
                    return;
                }
            }
            else if (sender.GetType() == typeof(MenuItem))
            {
                // A menu item counts only when it sits under the Grid named GridTitle.
                Grid ancestor
                    = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridTitle");

                if (ancestor != null)
                {
                    mnuMenuItem = sender as MenuItem;
                    return;
                }
            }
            else if (sender.GetType() == typeof(Button))
            {

                // A button counts only when it sits under the Grid named GridFileList; buttons
                // elsewhere, and any other sender type, record nothing.
                Grid ancestor
                    = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridFileList");

                if (ancestor != null)
                {
                    btnAccessCommon = sender as Button;
                    return;
                }
            }

        }

        /// <summary>
        /// Replays the target recorded by GetControlBeforeWithout. The branches are checked in
        /// priority order and only the first non-null field acts; the fields are read, not cleared.
        /// </summary>
        private void FocusControlAfterWithout()
        {


            // The edit-mode radio button is reselected only when a WFMessage method is on the call
            // stack; otherwise the check falls through to the menu radio button.
            if (rbtHighlightEditFocus != null && IsCallerWFMessage())
            {
                SetIsCheckedToRadio(rbtHighlightEditFocus);
            }
            else if (menuRadioButton != null)
            {
                // The edit tab is left alone, so with menuRadioButton named rbTagEdit this method
                // does nothing.
                if (menuRadioButton.Name != "rbTagEdit")
                {

                    menuRadioButton.IsChecked = true;
                    // Checking the radio button alone does not run the tab's logic, so the play
                    // and setting tabs also get their click handlers called directly with a fresh
                    // RoutedEventArgs.
                    if (menuRadioButton.Name == "rbTagPlay") Button_Click_TagPlay(menuRadioButton, new RoutedEventArgs());
                    if (menuRadioButton.Name == "rbTagSetting") Button_Click_TagSetting(menuRadioButton, new RoutedEventArgs());
                    if (menuRadioButton.Name == "radioCamera")
                    {
                        //カメラ画面まで開いている時にメニューをクリックしたとき、カメラのfocus外れる対応
                        radioCamera_Click(menuRadioButton, new RoutedEventArgs());
                        return;


                    }

                }

            }
            else if (mnuMenuItem != null)
            {
                // The menu is opened through its UI Automation ExpandCollapse pattern, giving the
                // same effect as the user expanding it, and keyboard focus then moves to it.
                var peer = new MenuItemAutomationPeer(mnuMenuItem);
                var expandCollapse = peer.GetPattern(PatternInterface.ExpandCollapse) as IExpandCollapseProvider;
                expandCollapse.Expand();
                mnuMenuItem.Focus();
            }
            else if (btnAccessCommon != null)
            {
                // The file-list button's click is carried out through PerformClick.
                btnAccessCommon.PerformClick();
            }


        }

        /// <summary>
        /// Whether the current call comes from a button of the save prompt (WFMessage).
        /// </summary>
        private bool IsCallerWFMessage()
        {
            // Walks every frame of the current stack; the ?. makes a frame with no method compare
            // as false rather than throw. The cost grows with the stack depth on each call.
            return new System.Diagnostics.StackTrace().GetFrames()
                .Any(frame => frame.GetMethod()?.DeclaringType == typeof(WFMessage));
        }

        /// <summary>
        /// True only for a Label whose RadioButton antecedent is named rbTagEdit, so clicking the
        /// edit tab's label while already editing raises no prompt.
        /// </summary>
        private bool CheckBreakMenuItemEdit(object sender)
        {
            var result = false;

            if (sender.GetType() == typeof(Label))
            {
                var ancestor = HelperControls.GetAntecedent<RadioButton>(sender as FrameworkElement, typeof(RadioButton));

                if (ancestor != null && ancestor.Name == "rbTagEdit")
                {
                    result = true;

                }
            }
            return result;

        }

        /// <summary>
        /// True for any FrameworkElement under the Grid named GridScale; other senders return
        /// false. The following grid predicates use the same pattern with other grid names.
        /// </summary>
        private bool CheckBreakControlInGridScale(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridScale");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        private bool CheckBreakControlInGridSlideBase(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridSlideBase");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        private bool CheckBreakControlInGridGuide(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridGuide");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        private bool CheckBreakControlInGridEffectAdd(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridEffectAdd");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        /// <summary>
        /// Matches the Grid named GridTrimming.
        /// </summary>
        private bool CheckBreakControlInGridTrimmingClip(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridTrimming");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        private bool CheckBreakControlInGridSoundAdd(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridSoundAdd");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        /// <summary>
        /// Matches the Grid named GridHighlightEdit.
        /// </summary>
        private bool CheckBreakControlInGridHighlightAdd(object sender)
        {
            var result = false;

            if (sender is FrameworkElement)
            {
                var ancestor = HelperControls.GetAntecedent<Grid>(sender as FrameworkElement, "GridHighlightEdit");

                if (ancestor != null)
                    result = true;

            }

            return result;

        }

        /// <summary>
        /// Exempts senders that must never raise the prompt: the listed highlight and save buttons,
        /// the main window or prompt window themselves, and Thumb or ScrollViewer parts. Every
        /// other sender returns false.
        /// </summary>
        private bool CheckBreakControl(object sender)
        {
            var result = false;

            // Only an exact Button type is tested, and then by name; a button with any other name
            // returns false.
            if (sender.GetType() == typeof(Button))
            {
                var v = (Button)sender;
                if (v.Name == "btnHighlightEdit")
                    result = true;
                else if (v.Name == "btnHighlightADD")
                    result = true;
                else if (v.Name == "btnHighlightDEL")
                    result = true;
                else if (v.Name == "btnSaveHighlightEdit")
                    result = true;
                else if (v.Name == "btnSaveYoutube")
                    result = true;
            }
            else if (
                 sender.GetType().ToString() == "KeyMissionUtility.View.MainWindowView"
                || sender.GetType().ToString() == "KeyMissionUtility.View.WFMessage"
                  )
            {
                // Compared by full type name, so only these exact window types match, not classes
                // derived from them.
                result = true;
            }
            else if (sender.GetType() == typeof(Thumb) || sender.GetType() == typeof(ScrollViewer))
            {
                // Dragging a slider thumb or scrolling raises events from these parts, which must
                // not count as leaving the mode.
                result = true;
            }
            else
            {
                result = false;
            }

            return result;

        }

        /// <summary>
        /// The single-name radio predicates each return true only for an exact RadioButton with the
        /// given name; here it is the button named startTrim.
        /// </summary>
        private bool CheckBreakControlRbtnStartTrim(object sender)
        {
            var result = false;
            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "startTrim")
                    result = true;
            }
            return result;
        }

        private bool CheckBreakControlRbtnEndTrim(object sender)
        {
            var result = false;
            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "endTrim")
                    result = true;
            }
            return result;
        }

        private bool CheckBreakControlRbtnHighlightEdit(object sender)
        {
            var result = false;
            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "rbtnHighlightEdit")
                    result = true;
            }
            return result;
        }

        private bool CheckBreakControlRbtnEffectAdd(object sender)
        {
            var result = false;

            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "rbtnEffectAdd")
                    result = true;
            }

            return result;
        }

        private bool CheckBreakControlRbtnSoundAdd(object sender)
        {
            var result = false;

            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "rbtnSoundAdd")
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// True only for an exact RadioButton named rbtnHighlightEdit.
        /// </summary>
        private bool CheckBreakControlRbtnHighlightAdd(object sender)
        {
            var result = false;

            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "rbtnHighlightEdit")
                    result = true;
            }

            return result;
        }

        /// <summary>
        /// True only for an exact RadioButton named rbtnHighlightGen, so reselecting the generation
        /// mode itself never prompts.
        /// </summary>
        private bool CheckBreakControlRbtnHighlightGen(object sender)
        {
            var result = false;
            if (sender.GetType() == typeof(RadioButton))
            {
                var rbtSender = sender as RadioButton;
                if (rbtSender.Name == "rbtnHighlightGen")
                    result = true;
            }
            return result;
        }
    }
}
