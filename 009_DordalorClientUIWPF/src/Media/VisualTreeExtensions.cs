using System.Windows;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.Media
{
    internal static class VisualTreeExtensions
    {
        /// <summary>
        /// Gets the first logical child of specified object.
        /// </summary>
        /// <typeparam name="T">Type of child.</typeparam>
        /// <param name="reference">The instnace of object to search from.</param>
        /// <returns>The instance of <typeparamref name="T"/></returns>
        public static T GetChildOfType<T>(this DependencyObject reference) where T : DependencyObject
        {
            if (reference == null)
            {
                // A null start gives null instead of throwing.
                return null;
            }

            var count = VisualTreeHelper.GetChildrenCount(reference);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(reference, i);
                
                // A direct child of type T is taken without searching below it.
                var result = child as T ?? child.GetChildOfType<T>();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
    }
}
