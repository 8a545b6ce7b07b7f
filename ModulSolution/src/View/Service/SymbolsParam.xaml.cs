using System.Windows;
using BelbeNor.Models;
using ModulSolution.Model;

namespace ModulSolution.View.Service
{
    /// <summary>
    /// Параметры одного инструмента из списка SymbolsDetail; правки в таблице пишутся прямо в
    /// инструмент
    /// </summary>
    public partial class SymbolsParam : Window
    {
        public SymbolsParam(ISymbolDetailModel symbol, DataRobots dataRobots)
        {
            InitializeComponent();
            if (symbol != null)
                DtgdSymbolParam.ItemsSource = new[] { symbol };
        }
    }
}
