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
        /// Набор источников данных хранилища
        /// </summary>
        public ObservableCollection<DataSourceItemModel> DscCollect
        {
            get { return _storages.SourceData; }
        }
    }
}
