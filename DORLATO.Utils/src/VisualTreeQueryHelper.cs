using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DORLATO.Utils
{
    /// <summary>
    /// Searches the Silverlight visual tree. Every method returns null when nothing matches.
    /// </summary>
    public static class VisualTreeQueryHelper
    {

        /// <summary>
        /// This is an extension method to find the first descendant
        /// of a DependencyObject of the specified type.
        /// </summary>
        /// <typeparam name="T">The type to search for.</typeparam>
        /// <param name="control">The control that should be searched in.
        /// This is the direct parent of the control of the specified
        /// type or its parent.</param>
        /// <returns>The specified type or null, if it could not be found.</returns>
        public static T FindFirstChild<T>(this DependencyObject control)
            where T : DependencyObject
        {
            // Check children
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
            {
                // All direct children are checked before any deeper level. A direct child
                // therefore wins over a grandchild, but a deep match under the first child wins
                // over a grandchild under the second. The control itself is never returned.
                DependencyObject currentChild = VisualTreeHelper.GetChild(control, i);
                if (currentChild is T)
                    return (T)currentChild;
            }

            // Check children of children
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(control); i++)
            {
                DependencyObject currentChild = VisualTreeHelper.GetChild(control, i);
                T descendent = FindFirstChild<T>(currentChild);

                if (descendent != null)
                    return descendent;
            }
            return null;
        }

        /// <summary>
        /// An extension method to find Controls by name.
        /// </summary>
        /// <param name="elementToFindFrom">Element to search the name from.</param>
        /// <param name="controlName">Name of the control to look for.</param>
        /// <returns>The control if found, otherwise null.</returns>
        public static Control FindName(this FrameworkElement elementToFindFrom, string controlName)
        {
            // Instance members take precedence over extension methods, so this call resolves to
            // FrameworkElement.FindName and does not recurse. Named elements that are not Controls
            // come back as null.
            return elementToFindFrom.FindName(controlName) as Control;
        }

        /// <summary>
        /// An extension method to look for a control with a name in its parent tree.
        /// </summary>
        /// <param name="elementToFindNameInItsParent">The control directly above the one we are looking for.</param>
        /// <param name="nameOfControl">The name of the control we are looking for.</param>
        /// <returns>The control with the given name or null if not found.</returns>
        public static FrameworkElement FindNameFromParent(this UIElement elementToFindNameInItsParent, string nameOfControl)
        {
            // The search starts at the element itself when it is a Control, then walks up through
            // each ancestor's name scope.
            var parentControl = elementToFindNameInItsParent as Control;

            if (parentControl != null && parentControl.FindName(nameOfControl) != null)
                return parentControl.FindName(nameOfControl) as FrameworkElement;

            // The root has been reached without a match.
            if (VisualTreeHelper.GetParent(elementToFindNameInItsParent) == null)
                return null;

            var parent = VisualTreeHelper.GetParent(elementToFindNameInItsParent) as FrameworkElement;
            if (parent.FindName(nameOfControl) != null)
                return parent.FindName(nameOfControl) as FrameworkElement;
            else
                return FindNameFromParent(parent, nameOfControl);
        }

        /// <summary>
        /// An extension method to find the first ancestor of a DependencyObject of the specified class.
        /// </summary>
        /// <typeparam name="T">The type to search for.</typeparam>
        /// <param name="objectInParentTreeToSearchFor">The object to search from.</param>
        /// <returns>The specified type, or null if not found.</returns>
        public static T FindParentOfType<T>(DependencyObject objectInParentTreeToSearchFor) where T : DependencyObject
        {
            // Found the parent
            if (objectInParentTreeToSearchFor is T)
                return (T)objectInParentTreeToSearchFor;

            // Check if there is a parent object
            DependencyObject parent = VisualTreeHelper.GetParent(objectInParentTreeToSearchFor);
            if (parent == null)
                // Parent not found
                return null;

            // Recursive search
            return FindParentOfType<T>(parent);
        }
    }
}
