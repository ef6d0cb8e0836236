using System;
using System.Windows.Data;

namespace Belvevik.RegulHartComm.Dtm.Infrastructure.UI.Utils
{
    /// <summary>
    /// Converts <see cref="bool"/> values to instances of its invertion. <see cref="DoNothing"/> is returned in otherwise.
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        /// <summary>
        /// Negation is its own inverse, so both directions share one conversion. Null or non-bool
        /// values yield Binding.DoNothing, which leaves the target unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _convert(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _convert(value);
        }

        private static object _convert(object value)
        {
            if (value is bool boolValue)
                return !boolValue;
            else
                return Binding.DoNothing;
        }
    }
}
