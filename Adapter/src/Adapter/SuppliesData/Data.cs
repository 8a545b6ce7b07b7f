/*
 * Keeps an observable list of SuppliesModel items for binding. It raises a change notification
 * when the whole list is replaced and empties the list whenever AntybaseData raises ClearEvent.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Adapter.SuppliesData.model;
using BelbeNor;

namespace Adapter.SuppliesData
{
    /// <summary>
    /// Копания на фильтре по роботу котировки
    /// </summary>
    internal class Data : ViewModelBase
    {
        private ObservableCollection<SuppliesModel> _suppliesDataModelList;
        public ObservableCollection<SuppliesModel> SuppliesDataModelList
        {
            get { return _suppliesDataModelList; }
            set
            {
                _suppliesDataModelList = value;
                RaisePropertyChanged("SuppliesDataModelList");
            }
        }


        public Data()
        {
            SuppliesDataModelList = new ObservableCollection<SuppliesModel>();
            // The handler reads the property when the event fires, so it clears whichever
            // collection is current, even after the list has been replaced.
            AntybaseData.ClearEvent += delegate
            {
                    SuppliesDataModelList.Clear();

            };
        }
    }
}
