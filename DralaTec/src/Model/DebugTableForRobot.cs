/*
 * Carries the column list for a robot's debug table as scanner parameter models. The list stays
 * null until a caller assigns it.
 */
using System.Collections.Generic;

using System.Windows;
using DralaTec.ScanerModel;
using BelbeNor;



namespace DralaTec.Model
{
    public class DebugTableForRobot: ViewModelBase
    {
        private List<ScanerParamModel> _columnTable;

        public List<ScanerParamModel> ColumnTable
        {
            get { return _columnTable; }
            set { _columnTable = value; }
        }

        public DebugTableForRobot() { }
    }
}
