/*
 * Groups loading and saving of the connector settings (SettingIbTws) and of the instrument list
 * (IbTwsItem) into the Load/Save and LoadIbTwsItems/SaveIbTwsItems pairs. Private helpers get and
 * set the settings object, and the class is built from the main connector class and a storage
 * path.
 */
using System.Collections.Generic;
using Adapter.IbTws.Model;

namespace Adapter.IbTws.SettingsIbTws
{
    class HistoryIbTws
    {
        /// <summary>
        /// Основной класс
        /// </summary>
        private IbTwsClass _ibTws;

        /// <summary>
        /// Путь, где храняться настройки
        /// </summary>
        private readonly string _path;

		public HistoryIbTws(IbTwsClass ibTws, string path)
		{
			
		}

		public void Load()
		{
			
		}

		private SettingIbTws GetTrConSettings()
		{
			return null;
		}

		public void Save()
		{
			
		}

		private void SetTrConSettings(SettingIbTws set)
		{
			
		}

		public List<IbTwsItem> LoadIbTwsItems()
		{
			return null;
		}

		public void SaveIbTwsItems(List<IbTwsItem> col)
		{
			
		}
    }
}
