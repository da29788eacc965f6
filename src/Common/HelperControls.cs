using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace KeyMissionUtility.Common
{
    /// <summary>
    /// Searches in the element trees of a window.
    /// </summary>
    public static class HelperControls
    {
        /// <summary>
        /// Every element of type T below parent in the logical tree, at any depth. Works on a
        /// window that is created but not shown yet.
        /// </summary>
        public static List<T> GetLogicalChildCollection<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> logicalCollection = new List<T>();
            GetLogicalChildCollection(parent, logicalCollection);
            return logicalCollection;
        }

        private static void GetLogicalChildCollection<T>(DependencyObject parent, List<T> logicalCollection) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                DependencyObject depChild = child as DependencyObject;
                if (depChild != null)
                {
                    if (depChild is T)
                    {
                        logicalCollection.Add((T)depChild);
                    }
                    GetLogicalChildCollection(depChild, logicalCollection);
                }
            }
        }

        /// <summary>
        /// The element itself, or else its nearest ancestor, that is of the given type.
        /// </summary>
        public static T GetAntecedent<T>(FrameworkElement element, Type ancestorType) where T : FrameworkElement
        {
            return FindAntecedent<T>(element, p => ancestorType.IsInstanceOfType(p));
        }

        /// <summary>
        /// The element itself, or else its nearest ancestor, that is a T with the given name.
        /// </summary>
        public static T GetAntecedent<T>(FrameworkElement element, string ancestorName) where T : FrameworkElement
        {
            return FindAntecedent<T>(element, p => p is T && ((T)p).Name == ancestorName);
        }

        private static T FindAntecedent<T>(DependencyObject element, Func<DependencyObject, bool> match) where T : FrameworkElement
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (match(current))
                {
                    return current as T;
                }
                // The visual parent also leads out of control templates; the logical parent
                // covers elements outside the visual tree.
                DependencyObject parent = (current is Visual) ? VisualTreeHelper.GetParent(current) : null;
                current = parent ?? LogicalTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
