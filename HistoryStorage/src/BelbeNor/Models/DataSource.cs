using System.Collections.ObjectModel;
using HistoryStorage.Model;

namespace BelbeNor.Models
{
    /// <summary>
    /// Источники данных хранилища
    /// </summary>
    public class DataSource
    {
        private readonly Storages _storages;

        public DataSource(Storages storages)
        {
            _storages = storages;
        }

        /// <summary>
        /// "Add": добавить источник с описанием инструмента в хранилище; свечи, прочитанные для
        /// источника из файла, - в файлы хранилища
        /// </summary>
        public void StartUsingDataSource(string action, DataSourceItemModel item, SymbolDetailModel detail, bool isNew)
        {
            if (action != "Add")
                return;
            if (item.ListCandleModel != null)
                _storages.SaveCandles(item);
            if (detail != null)
                item.SymbolDetails = new ObservableCollection<SymbolDetailModel> { detail };
            if (isNew || !_storages.SourceData.Contains(item))
                _storages.SourceData.Add(item);
        }

        /// <summary>
        /// Набор источников данных хранилища
        /// </summary>
        public ObservableCollection<DataSourceItemModel> DscCollect
        {
            get { return _storages.SourceData; }
        }
    }
}
