/*
 * Wraps a Data provider read from a file path and passes loading, saving, connecting and
 * terminal-setting changes on to it, writing a history entry around each connect and disconnect.
 * The constructor loads the provider before anything else, so every other member works on a loaded
 * provider. SuppliesModel also gains an AbstractSupplies property that is kept out of XML
 * serialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Adapter.TransaqData.Arqa;
using Adapter.TransaqData.Transaq;
using Adapter.TransaqData.ViewModel;
using BelbeNor;
using BelbeNor.Table;
using BelbeNor.Terminals;

namespace Adapter.SuppliesData
{
    /// <summary>
    /// The connection's live adapter (SuppliesModel.cs holds the rest of the class).
    /// </summary>
    public partial class SuppliesModel
    {
        /// <summary>
        /// XmlIgnore leaves this value out of the model's XML form; the setter passes the property
        /// name and the backing field to SetProperty.
        /// </summary>
        [XmlIgnore]
        public AbstractSuppliesData AbstractSupplies
        {
            get { return _abstractSupplies; }
            set { SetProperty("AbstractSupplies", out _abstractSupplies, value); }
        }

        private AbstractSuppliesData _abstractSupplies;

    }

    public class MainSuppliesData
    {
        internal Data DataProvider;
        private ConfigSuppliesData.HistorySuppliesData _history;
        private string _path;

        /// <summary>
        /// Loading runs inside the constructor, so an exception from the Data constructor or Load
        /// stops construction before the history object exists.
        /// </summary>
        public MainSuppliesData(string path)
        {
            _path = path;
            Load();
            _history = new ConfigSuppliesData.HistorySuppliesData();
        }

        public void Connect()
        {
            // The Ready entry is written before connecting, so it is recorded even if Connect then
            // throws.
            _history.AddHistory(DataProvider.SuppliesDataViewModel.SuppliesModel, StatusConnection.StatusReady);
            DataProvider.Connect();
        }

        public void Disconnect()
        {
            DataProvider.Disconnect();
            // The NotReady entry is written only after Disconnect returns.
            _history.AddHistory(DataProvider.SuppliesDataViewModel.SuppliesModel, StatusConnection.StatusNotReady);
        }

        /// <summary>
        /// Replaces any existing provider with a fresh one read from _path; Save may write
        /// elsewhere without changing _path.
        /// </summary>
        private void Load()
        {
            DataProvider = new Data(_path);
            DataProvider.Load();
        }

        public void Save(string path)
        {
            DataProvider.Save(path);
        }

        public ObservableCollection<SuppliesModel> GetSuppliesDataModelList()
        {
            return DataProvider.GetSuppliesDataModelList();
        }

        public List<ITerminalInfo> GetSuppliesList()
        {
            return DataProvider.GetSuppliesList();
        }

        public void DelTerminalSetting(ITerminalInfo setiing)
        {
            DataProvider.DelTerminalSetting(setiing);
        }

        public void AddTerminalSetting(ITerminalInfo setiing)
        {
            // DataProvider is an internal field that can be cleared within the assembly, so a null
            // provider is rebuilt from the constructor's path before adding.
            if (DataProvider == null)
                Load();

            DataProvider.AddTerminalSetting(setiing);
        }
    }
}
