namespace MefBasic.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Controls;

    /// <summary>
    /// The converter which shows an element only when the bound value matches the converter parameter.
    /// </summary>
    public class DirectionToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The System.Type of data expected by the target dependency property.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The converted value.</returns>
        public object Convert(
            Object value, 
            Type targetType, 
            object parameter, 
            System.Globalization.CultureInfo culture)
        {
            // Both sides are compared by their ToString text, ordinal and case-sensitive. An enum
            // value Left matches the parameter "Left" but not "left". If either side is null, the
            // element collapses.
            if (value != null && parameter != null && value.ToString() == parameter.ToString())
                return Visibility.Visible;
            else
                return Visibility.Collapsed;
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object.  This method is called only in TwoWay bindings.
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The System.Type of data expected by the source object.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(Object value,
            Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, and a two-way binding throws on write-back.
            throw new NotSupportedException();
        }
    }
}
