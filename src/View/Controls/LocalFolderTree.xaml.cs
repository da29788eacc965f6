using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace KeyMissionUtility.View.Controls
{
    /// <summary>
    /// The local folder tree of the file area: the ready drives, opened down to the last folder
    /// of the config, which starts selected.
    /// </summary>
    public partial class LocalFolderTree : System.Windows.Controls.UserControl
    {
        public LocalFolderTree()
        {
            InitializeComponent();
            DirectoryTree.ItemsSource = new BindDirectoryList();
        }

        /// <summary>
        /// Path of the selected folder; before the tree has selected one, the last folder of the
        /// config.
        /// </summary>
        public string TreeViewPath
        {
            get
            {
                BindDirectory selected = DirectoryTree.SelectedItem as BindDirectory;
                return selected != null ? selected.Path : ((BindDirectoryList)DirectoryTree.ItemsSource).LastPath;
            }
        }

        public RoutedPropertyChangedEventArgs<Object> RoutedPropertyChangedEventArgs;
        /// <summary>
        /// Wired to the tree's SelectedItemChanged event in XAML. It keeps the selection the tree
        /// makes while the window loads, for the window to replay once its own handler is attached.
        /// </summary>
        public void TreeView_SelectedItemChanged_Local_FirstTime(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            RoutedPropertyChangedEventArgs = e;
        }

        /// <summary>
        /// Selects the folder of path afresh, so that the tree reports it even when it was
        /// selected already and the window lists its files again. The folders on its way are
        /// opened, and the tree is measured again, at most count times, until the folder's node
        /// holds the selection.
        /// </summary>
        public void SelectWithMeasuring(string path, int count)
        {
            IEnumerable<BindDirectory> nodes = DirectoryTree.ItemsSource as IEnumerable<BindDirectory>;
            BindDirectory found = null;
            while (nodes != null && found == null)
            {
                BindDirectory node = nodes.FirstOrDefault(d => path.StartsWith(d.Path, StringComparison.OrdinalIgnoreCase));
                if (node == null)
                {
                    return;
                }

                if (node.Path.Equals(path, StringComparison.OrdinalIgnoreCase))
                {
                    found = node;
                }
                else
                {
                    node.IsExpanded = true;
                    nodes = node.Directories;
                }
            }

            if (found == null)
            {
                return;
            }

            found.IsSelected = false;
            found.IsSelected = true;
            for (int i = 0; i < count && DirectoryTree.SelectedItem != found; i++)
            {
                DirectoryTree.UpdateLayout();
            }
        }
    }
}
