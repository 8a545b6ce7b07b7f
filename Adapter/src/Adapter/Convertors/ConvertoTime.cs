/*
 * WPF binding converter whose attribute declares a DateTime-to-String conversion. Both directions
 * ignore every argument, including culture and parameter, and hand back null to the binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Adapter.Convertors
{
	[ValueConversion(typeof(DateTime), typeof(String))]
	public class ConvertoTime : IValueConverter
	{
		#region Public Methods

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}

		#endregion Public Methods
	}
}
