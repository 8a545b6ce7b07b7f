using System;
using System.Globalization;
using System.Windows.Data;

namespace TerminalZenravo.View.Notice
{
    /// <summary>
    /// Новое сообщение - цвет выделения строки, прочитанное - белый
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but a true bool, null included, gives "White".
            return value is bool isNew && isNew ? "LightGreen" : "White";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact text "LightGreen" maps back to true. A value that is not a string
            // makes the cast throw.
            return (string)value == "LightGreen";
        }
    }
}
