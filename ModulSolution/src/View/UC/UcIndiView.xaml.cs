using System.Windows.Controls;
using Adapter;
using BelbeNor.Models;
using DralaTec;
using DralaTec.Model;

namespace ModulSolution.View.UC
{
    /// <summary>
    /// Индикаторы робота: их параметры правятся в таблице; Tag = true, если что-то изменено
    /// </summary>
    public partial class UcIndiView
    {
        public UcIndiView()
        {
            InitializeComponent();
        }

        public void LoadInitialSettings(Script logic, BaseRobotModel brm, AllTerminals allTerminals, Storages storage, string symbol, string classCode)
        {
            // Tag is reset on each load, so it reflects only edits made since then.
            Tag = false;
            DtgdIndicators.ItemsSource = brm.IndicatorsRobot;
        }

        public void SaveInitialSettings(Script logic, BaseRobotModel brm, AllTerminals allTerminals)
        {
            // Commits a pending row edit so typed values reach IndicatorsRobot; a commit raises
            // CellEditEnding and sets Tag.
            DtgdIndicators.CommitEdit(DataGridEditingUnit.Row, true);
        }

        private void DtgdIndicators_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // A cancelled edit leaves Tag unchanged.
            if (e.EditAction == DataGridEditAction.Commit) Tag = true;
        }
    }
}
