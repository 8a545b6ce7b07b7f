namespace Adapter.Quik.Settings {
	using System.Runtime.CompilerServices;
	using System.Xml.Serialization;
	/// <summary>
	/// /////////////////////////////////////////////// XMLHistory //////////////////////////////////////////////////////////
	/// </summary>
	internal class XmlHistory {
		/// <summary>
		/// Хранит название файла исторических данных
		/// </summary>
		public static object FilenameQuikitems;

		/// <summary>
		/// Хранит название файла конфигурации DDE-стакана
		/// </summary>
		public static object FilenameDdeGlass;

		/// <summary>
		/// Загружает и возвращает объект списка данных из файла XML
		/// </summary>
		/// <param name="filename">Имя файла</param>
		/// <param name="pathSave">Путь сохранения</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static object GetXmlData(object filename, object pathSave) {
			// This returns null for any filename and path, so a caller has to handle a null result
			// before reading the list from it.
			return null;
		}

		/// <summary>
		/// Сохраняет объект списка в XML формат 
		/// </summary>
		/// <param name="filename">Имя файла</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetXmlData(object filename, object List, object pathSave) {}
	}
}
