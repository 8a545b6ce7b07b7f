using DralaTec.Model;
using DralaTec.ScanerModel;
using System.Collections.Generic;
using BelbeNor;

namespace DralaTec.ScanerModel
{
    /// <summary>
    /// Строка в таблице сканера
    /// </summary>
    public class RowTableScaner : ViewModelBase
    {
        public RowTableScaner()
        {
            ColumnTable = new List<ScanerParamModel>();
        }

        public RowTableScaner(int index, bool visible) : this()
        {
            Index = index;
            Visible = visible;
        }

        public int Index { get; set; }

        public bool Visible { get; set; }

        /// <summary>
        /// Номер строки (то же, что Index)
        /// </summary>
        public int Row
        {
            get { return Index; }
            set { Index = value; }
        }

        /// <summary>
        /// Класс и код инструмента строки
        /// </summary>
        public string SpecialRobotFortsCode { get; set; }
        public string SpecialRobotSeccode { get; set; }

        /// <summary>
        /// Значения в одной строке
        /// </summary>
        private List<ScanerParamModel> _columnTable;
        /// <summary>
        /// Значения в одной строке
        /// </summary>
        public List<ScanerParamModel> ColumnTable
        {
            get { return this._columnTable; }
            // Notification fires only when a new list is assigned. Changing the current list in
            // place does not notify bindings, so assign a new list to refresh the row.
            set
            {
                this._columnTable = value;
                base.OnPropertyChanged();
            }
        }
    }
}
