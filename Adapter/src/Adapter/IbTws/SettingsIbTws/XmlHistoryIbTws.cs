using System.Xml.Serialization;

namespace Adapter.IbTws.SettingsIbTws
{
	/// <summary>
	/// Parameters and file names are typed as object, so callers get no compile-time type checks.
	/// </summary>
	class XmlHistoryIbTws
	{
		/// <summary>
		/// Наименование файла с настройками коннектора
		/// </summary>
		public static object FilenameIbTwsSetting;

		/// <summary>
		/// Наименование файла с инструментами коннектора
		/// </summary>
		public static object FilenameIbTwsItemsSetting;

		/// <summary>
		/// Returns null as shown, so callers must check the result before casting it.
		/// </summary>
		public static object GetXmlData(object filename, object pathSave)
		{
			return null;
		}

		public static void SetXmlData(object filename, object list, object pathSave)
		{
			
		}
	}
}
