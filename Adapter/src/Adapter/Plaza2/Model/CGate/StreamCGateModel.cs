using BelbeNor;

namespace Adapter.Plaza2.Model.CGate
{
    /// <summary>
    /// Поток репликации CGate, который читает коннектор (например FORTS_FUTTRADE_REPL)
    /// </summary>
    public class StreamCGateModel : ViewModelBase
    {
        /// <summary>
        /// Each setter raises OnPropertyChanged even when the value does not change.
        /// </summary>
        private bool _isUse;
        private string _name;
        private string _info;

        public bool IsUse
        {
            get { return _isUse; }
            set
            {
                _isUse = value;
                // The string passed must equal the property name, or bound views will not refresh.
                OnPropertyChanged("IsUse");
            }
        }

        /// <summary> Имя потока </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary> Описание потока </summary>
        public string Info
        {
            get { return _info; }
            set
            {
                _info = value;
                OnPropertyChanged("Info");
            }
        }
    }
}
