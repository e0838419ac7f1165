/*
 * Converts a bool to a Visibility for binding and back: true means Visible, unless the parameter
 * is exactly "Inverse", which swaps the two.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DORLATO.Utils.Converters
{
    public class BoolVisibilityConverter : IValueConverter
    {
        public const string InverseMode = "Inverse";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-bool value throws; a null parameter selects the normal mapping.
            bool boolValue = (bool)value;
            string strParameter = (string)parameter;

            // The match is exact and case-sensitive, so "inverse" gives the normal mapping.
            if (strParameter == InverseMode)
            {
                return (boolValue) ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
            else
            {
                return (boolValue) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = (Visibility)value;
            string strParameter = (string)parameter;

            if (strParameter == InverseMode)
            {
                // Only Collapsed maps to true, so Hidden becomes false in both modes.
                return visibility == Visibility.Collapsed;
            }
            else
            {
                return visibility == Visibility.Visible;
            }
        }        
    }
}
