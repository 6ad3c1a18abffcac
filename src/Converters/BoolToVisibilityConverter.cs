/*
 * Maps a bool to Visibility for bindings: true gives Visible, and false gives Collapsed unless the
 * converter parameter names another Visibility member, such as Hidden. The value must be a bool,
 * and ConvertBack always throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MefBasic.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((bool)value)
            {
                return Visibility.Visible;
            }

            if (parameter == null)
            {
                return Visibility.Collapsed;
            }

            // Enum.Parse matches the name case-sensitively and throws for text that names no
            // member.
            return Enum.Parse(typeof(Visibility), parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
