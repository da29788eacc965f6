/*
 * WPF window helpers as extension methods: an arrow or paging key test, a RadioButton check that
 * treats null as unchecked, raising a button's Click event, and two drag-and-drop checks. The
 * drag-and-drop checks rely on GetTopLevelWindowHandle, which uses NativeMethods.GetActiveWindow
 * and, when that gives zero, falls back to the first visible window of this process other than
 * MainWindowView. Visible windows are collected by enumerating each thread's windows, and
 * MainWindowView handles are read on the WPF dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using KeyMissionUtility.View;

namespace KeyMissionUtility.Util
{
    public static class WindowExtension
    {
        /// <summary>
        /// 方向キー or (PageUp/PageDown/Home/End) があれば
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool IsArrowKeyDown(this RoutedEventArgs e)
        {
            // Only e.Key is read, so a key-up KeyEventArgs for the same key also returns true. Any
            // other RoutedEventArgs returns false.
            if (e is KeyEventArgs)
            {
                var k = (KeyEventArgs)e;

                return (
                    k.Key == Key.Up || k.Key == Key.Down || k.Key == Key.Left || k.Key == Key.Right
                    || k.Key == Key.PageUp || k.Key == Key.PageDown || k.Key == Key.Home || k.Key == Key.End);
            }

            return false;
        }

        /// <summary>
        /// Attachedプロパティ有効判定
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public static bool CanDragAndDrop(this Window target)
        {
            // An active window always accepts. An inactive one is refused only when another window
            // is on top and NativeMethods.IsWindowVisible reports it visible.
            if (!target.IsActive)
            {
                var targetHWnd = new WindowInteropHelper(target).Handle;
                var hWnd = GetTopLevelWindowHandle();

                if (targetHWnd == hWnd)
                {
                    return true;
                }
                else
                {
                    // A zero handle means no top window was found, and the drop is allowed.
                    if (hWnd != IntPtr.Zero)
                    {
                        if (NativeMethods.IsWindowVisible(hWnd))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// FilePathのド&Dを親Windowで受け取れるか
        /// </summary>
        /// <param name="mainWindow"></param>
        /// <returns>true: 親Windowで受け取れる, false: 子Windowが開いていて親Windowで受け取れない</returns>
        public static bool CanReceiveFilePath(this MainWindowView mainWindow)
        {
            var mainHWnd = new WindowInteropHelper(mainWindow).Handle;
            var handles = GetProcessVisiblyWindowHandles(Process.GetCurrentProcess().Id);
            // IntPtr's default is IntPtr.Zero, so with no visible window other than the main one,
            // FirstOrDefault returns Zero and the method returns true. Any other visible window of
            // this process, such as an open dialog, makes it false.
            var otherWindowHandle = handles.FirstOrDefault(x => x != mainHWnd);
            if (otherWindowHandle == IntPtr.Zero)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// RadioButtonのチェック状態を判定します。
        /// </summary>
        /// <param name="radioButton"></param>
        /// <returns></returns>
        public static bool IsChecked(this RadioButton radioButton)
        {
            // A null IsChecked, the indeterminate state of a three-state button, counts as
            // unchecked.
            if (radioButton.IsChecked.HasValue)
            {
                return radioButton.IsChecked.Value;
            }
            return false;
        }

        /// <summary>
        /// Raises the button's Click event as a click by the user would.
        /// </summary>
        /// <param name="button"></param>
        public static void PerformClick(this Button button)
        {
            // ButtonBase.ClickEvent bubbles, so handlers on the button and then on its ancestors
            // run, with the button as the source.
            button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, button));
        }

        #region Win32Api Utility
        /// <summary>
        /// KeyMission Utilityが使用している最上位Windowハンドルを取得します。
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetTopLevelWindowHandle()
        {
            // A zero from GetActiveWindow triggers the fallback below. Its order of choice is the
            // first visible non-main window of the process, then the main window.
            var onTopHWnd = NativeMethods.GetActiveWindow();
            if (IntPtr.Zero == onTopHWnd)
            {
                var handles = GetProcessVisiblyWindowHandles(Process.GetCurrentProcess().Id);
                // First() throws InvalidOperationException if no MainWindowView is open.
                var mainHWnd = GetTargetWindowHandle<MainWindowView>().First();
                var otherWindowHandle = handles.FirstOrDefault(x => x != mainHWnd);
                if (IntPtr.Zero == otherWindowHandle)
                {
                    onTopHWnd = mainHWnd;
                }
                else
                {
                    onTopHWnd = otherWindowHandle;
                }
            }

            return onTopHWnd;
        }

        /// <summary>
        /// 指定したWindowハンドルのWindowテキストを取得します
        /// </summary>
        /// <param name="hWnd"></param>
        /// <returns></returns>
        public static string GetWindowText(IntPtr hWnd)
        {
            int bufferSize = NativeMethods.GetWindowTextLength(hWnd);
            // One extra character leaves room for the terminating null. A title of 5 characters
            // gives a capacity of 6.
            var builder = new StringBuilder(bufferSize + 1);
            NativeMethods.GetWindowText(hWnd, builder, builder.Capacity);
            return builder.ToString();
        }

        private static List<IntPtr> GetProcessVisiblyWindowHandles(int processId)
        {
            var handles = new List<IntPtr>();
            foreach (ProcessThread thread in Process.GetProcessById(processId).Threads)
            {
                // The callback adds only windows for which NativeMethods.IsWindowVisible is true,
                // and returns true so enumeration continues. The list is ordered by thread and
                // then by enumeration order, and FirstOrDefault callers take the first entry in
                // that order.
                NativeMethods.EnumThreadWindows(
                    thread.Id,
                    (hWnd, lParam) =>
                    {
                        if (NativeMethods.IsWindowVisible(hWnd)) handles.Add(hWnd);
                        return true;
                    },
                    IntPtr.Zero);
            }
            return handles;
        }

        private static IntPtr[] GetTargetWindowHandle<TWindowType>() where TWindowType : Window
        {
            Func<IntPtr[]> TargetHWnd = () =>
            {
                var windows = Application.Current.Windows.OfType<Window>().Where(x => x is TWindowType);
                // WindowInteropHelper.Handle is IntPtr.Zero for a window whose native window has
                // not been created yet. Such a window adds a zero handle to the result.
                return windows.Select(x => new WindowInteropHelper(x).Handle).ToArray();
            };

            var ret = new IntPtr[] { };

            var dispatcher = Application.Current.Dispatcher;
            // Application.Current.Windows must be read on the dispatcher thread. Calls from other
            // threads are marshalled there with a blocking Invoke.
            if (dispatcher.CheckAccess())
            {
                ret = TargetHWnd();
            }
            else
            {
                dispatcher.Invoke(() => ret = TargetHWnd());
            }

            return ret;
        }
        #endregion
    }
}
