using System;
using System.Windows;

namespace KeyMissionUtility.View
{
    // =====================================
    // カスタムメッセージボックス
    // =====================================
    internal class SetError
    {
        public System.Windows.WindowStartupLocation WindowStartupLocation;
        public bool ShowInTaskbar;
        public object Owner;

        // -----------------------
        // クラスの初期化
        // -----------------------

        // For non-wpf window of thumbnail, SetViewMode, Error case
        public SetError(System.Int32 type)
        {
            // The dialog is shown inside the constructor, so creating the object is enough to
            // display it.
            CustomMessageBox wMessage = new CustomMessageBox();
            wMessage.ShowErrorDialog(type);
        }
        // For wpf window of thumbnail
        public SetError(Window owner, System.Int32 type)
        {
            // Shown at construction against the given owner window; the fields and ShowDialog
            // below play no part in displaying it.
            CustomWpfMessageBox.ShowErrorDialog(owner, type);
        }

        /// <summary>
        /// Does nothing; the dialog was already shown when the object was constructed.
        /// </summary>
        public void ShowDialog()
        {
        }

    }

    // =====================================
    // カスタムメッセージボックス
    // =====================================
    internal class SettingResult
    {
        public System.Windows.WindowStartupLocation WindowStartupLocation;
        public bool ShowInTaskbar;
        public object Owner;

        // -----------------------
        // クラスの初期化
        // -----------------------

        // For non-wpf window of setting
        public SettingResult(System.Int32 rslt)
        {
            // The result notice is shown inside the constructor, so creating the object is enough.
            CustomMessageBox wMessage = new CustomMessageBox();
            wMessage.ShowResultDialog(rslt);
        }

        // For wpf window of setting
        public SettingResult(Window owner, System.Int32 rslt)
        {
            // Shown at construction against the given owner window.
            CustomWpfMessageBox.ShowResultDialog(owner, rslt);
        }

        public void ShowDialog()
        {
        }

    }
}
