/*
 * Shows a full-page hourglass overlay when the page is left by back navigation. On Loaded, it
 * subscribes to the page's NavigationService.Navigating event and adds a collapsed
 * HourglassControl to the Grid returned by VisualTreeQueryHelper.FindFirstChild. On Unloaded, it
 * unsubscribes and removes that control. The Navigating handler makes the overlay visible only
 * when the navigation mode is Back.
 */
using System.Linq;
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Navigation;
using DORLATO.Utils;

namespace DORLATO.Theme.Behaviors
{
    public class HourglassOnBackBehavior : Behavior<PhoneApplicationPage>
    {
        /// <summary>
        /// Shared between the Loaded, Unloaded and Navigating handlers; it stays null when no grid
        /// is found.
        /// </summary>
        protected HourglassControl m_Hourglass;

        /// <summary>
        /// OnAttached override
        /// </summary>
        protected override void OnAttached()
        {
            base.AssociatedObject.Loaded += AssociatedObject_Loaded;
            base.AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        /// <summary>
        /// OnDetaching override
        /// </summary>
        protected override void OnDetaching()
        {
            base.AssociatedObject.Loaded -= AssociatedObject_Loaded;
            base.AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        /// <summary>
        /// AssociatedObject Loaded Event Handler
        /// </summary>
        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with the unsubscribe in Unloaded, so the handler is attached only while the
            // page is loaded.
            AssociatedObject.NavigationService.Navigating += AssociatedObject_Navigating;

            Grid contentGrid = VisualTreeQueryHelper.FindFirstChild<Grid>(AssociatedObject);
            if (contentGrid != null)
            {
                m_Hourglass = new HourglassControl();
                m_Hourglass.HorizontalAlignment = HorizontalAlignment.Stretch;
                m_Hourglass.VerticalAlignment = VerticalAlignment.Stretch;
                m_Hourglass.Visibility = Visibility.Collapsed;

                // The span covers every defined row, with a minimum of one. A grid with 3 row
                // definitions gives RowSpan 3, and a grid with none still gets RowSpan 1 for its
                // implicit single row.
                m_Hourglass.SetValue(Grid.RowSpanProperty, Math.Max(contentGrid.RowDefinitions.Count, 1));
                m_Hourglass.SetValue(Grid.ColumnSpanProperty, Math.Max(contentGrid.ColumnDefinitions.Count, 1));
                
                // Added as the last child, so with equal ZIndex it draws above the grid's existing
                // content.
                contentGrid.Children.Add(m_Hourglass);
            }
        }

        /// <summary>
        /// AssociatedObject Unloaded Event Handler
        /// </summary>
        void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.NavigationService.Navigating -= AssociatedObject_Navigating;

            Grid contentGrid = VisualTreeQueryHelper.FindFirstChild<Grid>(AssociatedObject);
            if (contentGrid != null)
            {
                // Removes the instance created in Loaded; the next Loaded creates a fresh one.
                contentGrid.Children.Remove(m_Hourglass);
            }
        }

        /// <summary>
        /// AssociatedObject Navigating Event Handler
        /// </summary>
        void AssociatedObject_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Forward navigations leave the hourglass collapsed, as does a page without a grid.
            if (e.NavigationMode == NavigationMode.Back && m_Hourglass != null)
            {
                m_Hourglass.Visibility = Visibility.Visible;
            }
        }
    }
}
