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
            // Shown at construction; the message box takes the top-level window as its owner. The
            // fields and ShowDialog below play no part in displaying it.
            new CustomMessageBox().ShowErrorDialog(type);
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
            // Shown at construction; the message box takes the top-level window as its owner.
            new CustomMessageBox().ShowResultDialog(rslt);
        }

        public void ShowDialog()
        {
        }

    }
}
