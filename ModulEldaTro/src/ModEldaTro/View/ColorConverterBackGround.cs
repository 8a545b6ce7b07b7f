/*
 * Converts a bound value into the background brush for a strategy column cell and works one way
 * only, from the value to the brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace ModEldaTro.View
{
    /// <summary>
    /// Фон ячейки столбца стратегии по значению цвета (кисть, цвет или его имя); без цвета - прозрачный
    /// </summary>
    public class ColorConverterBackGround : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Brush brush)
                return brush;
            if (value is Color color)
                return new SolidColorBrush(color);
            // A name that BrushConverter cannot parse throws here instead of falling back to
            // transparent.
            if (value is string name && !string.IsNullOrEmpty(name))
                return new BrushConverter().ConvertFromString(name);
            return Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Binding.DoNothing leaves the source value unchanged, so nothing is written back
            // through this converter.
            return Binding.DoNothing;
        }
    }
}
