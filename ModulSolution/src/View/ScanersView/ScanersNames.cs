/*
 * Holds a scanner's name, priority and ToOtherScaners value as plain properties whose setters only
 * store the value.
 */
using BelbeNor;

namespace ModulSolution.View.ScanersView
{
    class ScanersNames : ViewModelBase
    {
        private string _scanerName;
        private int _priority;
        private int _toOtherScaners;
        public string ScanerName { get { return _scanerName; } set { _scanerName = value; } }
        public int Priority { get { return _priority; } set { _priority = value; } }

        public int ToOtherScaners { get { return _toOtherScaners; } set { _toOtherScaners = value; } }
    }
}
