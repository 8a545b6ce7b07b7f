/*
 * WPF binding converter with no ValueConversion attribute. Convert and ConvertBack each ignore all
 * four arguments and return null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Adapter.Convertors
{
	public class ConvertorOperBuySell : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
