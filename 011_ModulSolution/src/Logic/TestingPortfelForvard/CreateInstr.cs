using Adapter;
using BelbeNor;
using BelbeNor.Models;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;

namespace ModulSolution.Logic.TestingPortfelForvard
{
    public class CreateInstr
    {
        public ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModels;
        public ObservableCollection<AllInstrForTrwModel> AvalibleInstrumentsModelsScaners;

        public CreateInstr(AllTerminals allTerminals, Storages storageItem)
        {
        }

        public void CreateAvalibleInstr()
        {
        }

        private void AddToAvalableInst(AvalibleInstrumentsModel item, ObservableCollection<AllInstrForTrwModel> avalInst)
        {
        }
    }
}
