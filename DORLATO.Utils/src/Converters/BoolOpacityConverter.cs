/*
 * Converts a bool to an opacity for data binding: true gives 1.0 and false gives 0.25.
 */
using System;
using System.Windows.Data;

namespace DORLATO.Utils.Converters
{
    public class BoolOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool aBool = (bool)value;
            return (aBool ? 1.0 : 0.25);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double aDouble = (double)value;
            // Only exactly 1.0 converts back to true, so 0.25, 0.5 or any other opacity converts
            // to false.
            return (aDouble == 1.0 ? true : false);
        }
    }
}
