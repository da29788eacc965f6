/*
 * List items release a mouse capture held by their parent list when the pointer enters them, so
 * later mouse input goes to the item under the pointer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace KeyMissionUtility.View
{
    public class ThumbnailListBoxItem : ListBoxItem
    {
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            var itemControl = ItemsControl.ItemsControlFromItemContainer(this);
            if (itemControl.IsMouseCaptured)
            {
                itemControl.ReleaseMouseCapture();
            }
            base.OnMouseEnter(e);
        }
    }

}
