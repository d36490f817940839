/*
 * Extension methods for walking the WPF visual tree: up to the nearest ancestor of a type, up from
 * a hit-tested point to an item container, into a ListBox to realize, fetch and select an item's
 * container, and down to a descendant by Name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.UIExtensions
{
    public static class VisualTreeHelperExtensions
    {
        public static T FindVisualParent<T>(this DependencyObject child) where T : DependencyObject
        {
            // Starts at the parent, so child itself is never returned; reaching the root gives
            // null.
            var parent = VisualTreeHelper.GetParent(child);
            if (parent == null)
            {
                return null;
            }
            if (parent is T parentWithType)
            {
                return parentWithType;
            }
            return FindVisualParent<T>(parent);
        }

        public static ItemContainer GetContainerAtPoint<ItemContainer>(this ItemsControl control, Point p)
            where ItemContainer : DependencyObject
        {

            DependencyObject obj = VisualTreeHelper.HitTest(control, p)?.VisualHit;
            // Climbs until a container of the type or the tree root, not stopping at control; a
            // root of another type yields null through the as cast.
            while (obj != null && VisualTreeHelper.GetParent(obj) != null && !(obj is ItemContainer))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj as ItemContainer;
        }

        // Remarks: I need this method because the Listbox only retrieves containers that are visible
        public static ItemContainer GetContainerFromOject<ItemContainer>(this ListBox control, object obj)
            where ItemContainer : DependencyObject
        {
            // Scrolling and updating layout makes the list generate a container for obj, leaving
            // the list scrolled to it; an object not among the items gives null.
            control.UpdateLayout();
            control.ScrollIntoView(obj); // make sure we can see obj
            control.UpdateLayout();
            return control.ItemContainerGenerator.ContainerFromItem(obj) as ItemContainer;
        }

        public static ItemContainer SelectOject<ItemContainer>(this ListBox control, object obj)
            where ItemContainer : ListBoxItem
        {
            var container = control.GetContainerFromOject<ItemContainer>(obj);
            if (container == null)
            {
                return null;
            }
            container.Focus();
            container.IsSelected = true;
            return container;
        }

        public static T FindElementByName<T>(this FrameworkElement element, string sChildName)
            where T : FrameworkElement
        {
            int numberOfChildren = VisualTreeHelper.GetChildrenCount(element);

            // Depth-first, each child checked before its descendants; element itself isn't
            // checked, names compare case-sensitively, and a non-FrameworkElement child is skipped
            // with its subtree.
            for (int i = 0; i < numberOfChildren; i++)
            {
                if (!(VisualTreeHelper.GetChild(element, i) is FrameworkElement child)) continue;

                if (child is T && child.Name.Equals(sChildName))
                {
                    return (T)child;
                }

                T childOfChild = FindElementByName<T>(child, sChildName);

                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }
    }
}
