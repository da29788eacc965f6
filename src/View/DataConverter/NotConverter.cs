namespace KeyMissionUtility.View.DataConverter
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// An NotConverter class.
    /// </summary>
    public class NotConverter : IValueConverter
    {
        /// <summary>
        /// Convert value.
        /// </summary>
        /// <param name="value">An argument of type object.</param>
        /// <param name="targetType">An argument of type Type.</param>
        /// <param name="parameter">An argument of type object.</param>
        /// <param name="culture">An argument of type CultureInfo.</param>
        /// <returns>An object value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A Visibility target maps true to Collapsed and false to Visible. Any other target
            // type gets the negated bool.
            if (targetType == typeof(System.Windows.Visibility))
            {
                // The value must be a boxed bool; null or other types throw.
                bool myValue = (bool)value;
                if (myValue)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
            else
            {
                return !(bool)value;
            }
        }

        /// <summary>
        /// ConvertBack method.
        /// </summary>
        /// <param name="value">An argument of type object.</param>
        /// <param name="targetType">An argument of type Type.</param>
        /// <param name="parameter">An argument of type object.</param>
        /// <param name="culture">An argument of type CultureInfo.</param>
        /// <returns>An object value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack expects a bool source whatever the target type and always negates it.
            return !(bool)value;
        }
    }
}
