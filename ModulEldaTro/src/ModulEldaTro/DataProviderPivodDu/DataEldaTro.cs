/*
 * Holds the module's list of account groups as a bindable property: reading it lazily creates an
 * empty collection, and assigning a new collection raises a change notification through the base
 * class.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using ModulEldaTro.Models;
using BelbeNor;

namespace ModulEldaTro.DataProviderPivodDu
{
    /// <summary>
    /// Реализует класс доступа к данным модуля
    /// </summary>
    public class DataEldaTro : ViewModelBase
    {
        #region Fields

        #region ВНЕШНИЕ ДАННЫЕ

        #region ГРУППЫ СЧЕТА - сформированный список групп счетов

        /// <summary>
        /// сформированный список групп счетов
        /// </summary>
        private ObservableCollection<AccountGroupModel> _accountGroupModels;

        /// <summary>
        /// сформированный список групп счетов
        /// </summary>
        public ObservableCollection<AccountGroupModel> AccountGroupModels
        {
            get
            {
                // The first read, or a read after null was assigned, stores and returns a fresh
                // empty collection, so callers never get null.
                return _accountGroupModels ??
                       (_accountGroupModels = new ObservableCollection<AccountGroupModel>());
            }
            set
            {
                // Compared by reference: reassigning the same instance sends no notification.
                if (_accountGroupModels == value) return;
                _accountGroupModels = value;
                // Raised after the field is stored, so handlers see the new collection.
                RaisePropertyChanged(() => AccountGroupModels);
            }
        }
        #endregion /ГРУППЫ СЧЕТА - сформированный список групп счетов

        #endregion /ВНЕШНИЕ ДАННЫЕ

        #endregion Fields

        #region Constructors

        /// <summary>
        /// инициализирует экземпляр класса
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataEldaTro()
        {

        }

        #endregion Constructors
    }
}
