/*
 * ComboBox that keeps the standard ComboBox look and also runs its drop-down-closed handling when
 * the selection changes while the drop-down is shut, for example through the keyboard.
 */
using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View.Controls
{
    class CustomComboBox : System.Windows.Controls.ComboBox
    {
        static CustomComboBox()
        {
            // Reuses the default ComboBox style as this control's style key.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomComboBox),
         new FrameworkPropertyMetadata(typeof(ComboBox)));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);

            // 자신이 작성중인 Window 중에서 표시중에 여기에 들어 왔을 때에는 OnDropDownClosed 이벤트를 발생시킨다.
            if (IsLoaded && !IsDropDownOpen == true)
            {
                 OnDropDownClosed(e);
            }
        }
    }
}
