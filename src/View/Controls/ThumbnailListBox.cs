using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    /// The thumbnail list of the file area. Its items are ThumbnailListBoxItem, so hover and
    /// selection follow the pointer while a button is held.
    /// </summary>
    public class ThumbnailListBox : System.Windows.Controls.ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ThumbnailListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ThumbnailListBoxItem;
        }
    }
}
