/*
 * Gathers six kinds of stored items into observable collections for the view layer to bind to. The
 * constructor pulls each collection from its own provider on the given Storages object, reading
 * AllItemsBehavior and converting it with ToObservableCollection. Each collection is filled once,
 * at construction. After that, each property simply returns or replaces its backing field.
 */
using System.Collections.ObjectModel;
using HistoryStorage.Model;
using HistoryStorage.ViewModel;
using BelbeNor.Models.Model;
using BelbeNor.ViewModel;
using BelbeNor.ViewModel.DataSourcesVm;

namespace BelbeNor.Models.Data
{
    public class DataProvider:ViewModelBase
    {

        private Storages _storages;
        private ObservableCollection<DownLoaderModel> _downLoader;
        private ObservableCollection<FormatLoadHistoryDataModel> _formatLoadHistoryDataModelList;
        private ObservableCollection<DataSourceItemModel> _dataSourceItemModelList;
        private ObservableCollection<CategoryHistoryModel> _categoryHistoriesList;
        private ObservableCollection<SourcesForTestModel> _sourcesForTestModelList;
        private ObservableCollection<ScenariesModel> _scenariesModelsList;

        /// <summary>
        /// Builds every collection from the matching provider on storages, one provider per list.
        /// The storages reference must be non-null because its providers are read at once.
        /// </summary>
        public DataProvider(Storages storages)
        {
            _storages = storages;
            // This fills the field directly, while the five lines below go through their
            // properties. Those setters only assign their fields, so both routes end the same way.
            _downLoader = _storages.DownLoaderProvider.AllItemsBehavior.ToObservableCollection();
            ScenariesModelsList = _storages.ScenariesProvider.AllItemsBehavior.ToObservableCollection();
            SourcesForTestModelList = _storages.SourcesForTestProvider.AllItemsBehavior.ToObservableCollection();
            FormatLoadHistoryDataModelList = _storages.FormatLoadHistoryProvider.AllItemsBehavior.ToObservableCollection();
            DataSourceItemModelList = _storages.DataSourceStorageProvider.AllItemsBehavior.ToObservableCollection();
            CategoryHistoriesList = _storages.CategoryHistoryProvider.AllItemsBehavior.ToObservableCollection();
        }


        /// <summary>
        /// Setting any of these properties only swaps the stored reference. Code still holding the
        /// previous collection keeps seeing that older instance.
        /// </summary>
        public ObservableCollection<DownLoaderModel> DownLoader
        {
            get { return _downLoader; }
            set {  _downLoader = value; }
        }
       

        public ObservableCollection<ScenariesModel> ScenariesModelsList
        {
            get { return _scenariesModelsList; }
            set { _scenariesModelsList = value; }
        }


        public ObservableCollection<SourcesForTestModel> SourcesForTestModelList
        {
            get { return _sourcesForTestModelList; }
            set { _sourcesForTestModelList = value; }
        }

        public ObservableCollection<CategoryHistoryModel> CategoryHistoriesList
        {
            get { return _categoryHistoriesList; }
            set { _categoryHistoriesList = value; }
        }

        /// <summary>
        /// Same pattern as the properties above: the getter returns the field and the setter
        /// overwrites it with no further action.
        /// </summary>
        public ObservableCollection<FormatLoadHistoryDataModel> FormatLoadHistoryDataModelList
        {
            get { return _formatLoadHistoryDataModelList; }
            set
            {
                _formatLoadHistoryDataModelList = value;
                
            }
        }

        public ObservableCollection<DataSourceItemModel> DataSourceItemModelList
        {
            get { return _dataSourceItemModelList; }
            set
            {
                _dataSourceItemModelList = value;
                
            }
        }
    } // class
}
