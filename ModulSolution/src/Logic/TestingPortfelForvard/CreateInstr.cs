/*
 * Builds two lists of available instruments, with duplicates removed by class code and security
 * code. One list comes from the terminals' current securities and is used for robots; the other
 * comes from a history storage's symbols and is used for scanners. The storage source is captured
 * as a delegate only when a storage is passed in. Each CreateAvalibleInstr call replaces both
 * collections with new ones. SymbolsTesting starts with one empty row.
 */
using Adapter;
using BelbeNor;
using BelbeNor.Models;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ModulSolution.Logic.TestingPortfelForvard
{
    /// <summary>
    /// Инструменты для теста портфеля и форвардного теста: инструменты терминалов (для роботов) и
    /// инструменты хранилищ истории (для сканеров)
    /// </summary>
    public class CreateInstr
    {
        /// <summary>
        /// Null until CreateAvalibleInstr runs, then rebuilt on every call from
        /// _allTerminals.CurrentList.
        /// </summary>
        public ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModels;
        /// <summary>
        /// Filled from storage symbols; stays empty when the constructor got no storage.
        /// </summary>
        public ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModelsScaners;

        /// <summary>
        /// Серии инструментов для оптимизации (начинаются с одной строки)
        /// </summary>
        public ObservableCollection<SymbolSettingModel> SymbolsTesting = new ObservableCollection<SymbolSettingModel> { new SymbolSettingModel() };

        private readonly AllTerminals _allTerminals;
        /// <summary>
        /// Null when constructed without a storage, which makes the scanner list come out empty.
        /// </summary>
        private Func<List<ISymbolDetailModel>> _getSymbols;

        public CreateInstr(AllTerminals allTerminals, Storages storageItem)
        {
            _allTerminals = allTerminals;
            if (storageItem != null)
                SetStorages(storageItem);
        }

        private void SetStorages(Storages storageItem)
        {
            // Symbols are not fetched here: GetAllSymbols(true) runs again on every
            // CreateAvalibleInstr call.
            _getSymbols = () => storageItem.GetAllSymbols(true);
        }

        public void CreateAvalibleInstr()
        {
            AvalibleInstrumentsModels = new ObservableCollection<AllInstrForTrwModel>();
            AvalibleInstrumentsModelsScaners = new ObservableCollection<AllInstrForTrwModel>();
            // A null terminal set gives an empty robot list instead of an exception. For storage
            // symbols, SecCode and Symbol both take symbol.Symbol.
            foreach (var sec in _allTerminals?.CurrentList ?? new List<BelbeNor.Table.ISecurity>())
                AddToAvalableInst(new AvalibleInstrumentsModel { ClassCode = sec.ClassCode, SecCode = sec.Seccode, ShortName = sec.ShortName, Symbol = sec.Seccode }, AvalibleInstrumentsModels);
            foreach (var symbol in _getSymbols?.Invoke() ?? new List<ISymbolDetailModel>())
                AddToAvalableInst(new AvalibleInstrumentsModel { ClassCode = symbol.ClassCode, SecCode = symbol.Symbol, ShortName = symbol.ShortName, Symbol = symbol.Symbol }, AvalibleInstrumentsModelsScaners);
        }

        /// <summary>
        /// Инструмент добавляется один раз (по классу и коду)
        /// </summary>
        private void AddToAvalableInst(AvalibleInstrumentsModel item, ObservableCollection<AllInstrForTrwModel> avalInst)
        {
            // Linear scan, so adding n items costs O(n²) comparisons. Two entries with class X and
            // code Y keep only the first, along with its ShortName.
            if (!avalInst.Any(i => i.ClassCode == item.ClassCode && i.SecCode == item.SecCode))
                avalInst.Add(item);
        }
    }

    /// <summary>
    /// Инструмент серии оптимизации
    /// </summary>
    public class SymbolSettingModel
    {
        public string ClassCode { get; set; }
        public string Symbol { get; set; }
    }
}
