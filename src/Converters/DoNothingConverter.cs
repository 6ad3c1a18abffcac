/*
 * Identity value converter: both directions return the incoming value unchanged and ignore the
 * target type, parameter and culture.
 */
namespace MefBasic.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class DoNothingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
