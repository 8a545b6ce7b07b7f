using System;
using System.Collections.ObjectModel;
using System.Linq;
using BelbeNor.Table;

namespace BelbeNor.CommonSettings.Storages
{
    /// <summary>
    /// Настройки хранилища для инструментов одного класса (BoardCode)
    /// </summary>
    [Serializable]
    public class SymbolStoragesSettingModel
    {
        /// <summary>
        /// Страница настроек хранилища, которая показывает эти настройки
        /// </summary>
        [NonSerialized]
        private object _storagesSetting;

        public string BoardCode { get; set; }

        public ObservableCollection<SymbolStorageSetting> SimbolSetting { get; set; } = new ObservableCollection<SymbolStorageSetting>();

        public void SetSymbolStoragesSetting(object storagesSetting)
        {
            _storagesSetting = storagesSetting;
        }

        /// <summary>
        /// Инструменту с кодом seccode - его id в БД, под которым сохраняются его сделки и котировки
        /// </summary>
        public void SetSymbolId(string seccode, int id)
        {
            foreach (var item in SimbolSetting.Where(x => x.SelectedSecurity != null && x.SelectedSecurity.Seccode == seccode))
                item.SymbolId = id;
        }
    }

    /// <summary>
    /// Инструмент в настройках хранилища
    /// </summary>
    [Serializable]
    public class SymbolStorageSetting
    {
        [NonSerialized]
        private ISecurity _selectedSecurity;

        public ISecurity SelectedSecurity
        {
            get { return _selectedSecurity; }
            set { _selectedSecurity = value; }
        }

        /// <summary>
        /// Id инструмента в БД
        /// </summary>
        public int SymbolId { get; set; }
    }
}
