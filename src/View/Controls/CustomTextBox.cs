/*
 * TextBox that selects all of its text when it gets focus from the keyboard, but not when it gets
 * focus from a mouse click. PreviewMouseDown sets IsMouseDown before GotFocus runs, and
 * PreviewMouseUp clears it again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace KeyMissionUtility.View.Controls
{
    public class CustomTextBox : TextBox
    {
        private bool IsMouseDown;
        static CustomTextBox()
        {
             DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTextBox), 
                 new FrameworkPropertyMetadata(typeof(TextBox)));
        }
        
        public CustomTextBox()
        {
            this.GotFocus += CustomTextBox_GotFocus;
            this.PreviewMouseDown += CustomTextBox_PreviewMouseDown;
            this.PreviewMouseUp += CustomTextBox_PreviewMouseUp;
        }
        void CustomTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any previous selection is cleared first, and select-all then runs only when focus
            // did not come from a mouse press.
            Select(0, 0);
            if (!IsMouseDown)
                this.SelectAll();
        }

        void CustomTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            IsMouseDown = true;
        }

        void CustomTextBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
                IsMouseDown = false;
        }
    }
}
