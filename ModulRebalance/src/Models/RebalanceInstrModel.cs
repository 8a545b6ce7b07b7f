/*
 * Bindable holder for one instrument symbol; it raises a change notice through ViewModelBase only
 * when the assigned string differs from the stored one.
 */
using BelbeNor;
using BelbeNor.Config;

namespace ModulRebalance.Models
{
    public class RebalanceInstrModel : ViewModelBase
    {
        #region Private Fields

        private string _symbol;

        #endregion Private Fields

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                    RaisePropertyChanged(nameof(Symbol));
                }
            }
        }

        public RebalanceInstrModel()
        { }
    }
}
