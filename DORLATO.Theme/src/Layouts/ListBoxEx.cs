/*
 * Extends ListBox to expose its template's scroll viewer, so callers can read and set the
 * horizontal and vertical scroll offsets directly.
 */
using System.Windows.Controls;
using System.Windows;

namespace DORLATO.Theme.Layouts
{
    public class ListBoxEx : ListBox
    {
        /// <summary>
        /// Null until OnApplyTemplate runs and finds the named part, so every offset member checks
        /// it first.
        /// </summary>
        private ScrollViewer m_ScrollViewer;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template part must be a ScrollViewer named "ScrollViewer"; otherwise the field
            // stays null, offsets read as 0 and scroll calls are ignored.
            m_ScrollViewer = GetTemplateChild("ScrollViewer") as ScrollViewer;

        }

        public double HorizontalOffset
        {
            get {
                if (m_ScrollViewer != null)
                    return m_ScrollViewer.HorizontalOffset;
                return 0;
            }
        }
        public void ScrollToHorizontalOffset(double offset)
        {
            if (m_ScrollViewer != null)
               m_ScrollViewer.ScrollToHorizontalOffset(offset);
        }
        public double VerticalOffset
        {
            get {
                if (m_ScrollViewer != null)
                    return m_ScrollViewer.VerticalOffset;
                return 0;            
            }
        }
        public void ScrollToVerticalOffset(double offset)
        {
            if (m_ScrollViewer != null)
               m_ScrollViewer.ScrollToVerticalOffset(offset);
        }
    }
}
