/*
 * Describes an account group as a bindable model: a master account with its client code, a stored
 * count and a collection of sub-accounts. Each property setter ignores a value equal to the
 * current one and otherwise raises a change notification through ViewModelBase. Serialization is
 * written by hand: GetObjectData stores every property under its nameof key, and the serialization
 * constructor reads the same keys back through the setters, so the two lists must be changed
 * together.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BelbeNor;


namespace ModulEldaTro.Models
{
    /// <summary>
    /// Модель группы торговых счетов
    /// </summary>
    [Serializable]
    public class AccountGroupModel : ViewModelBase, ISerializable
    {
        /// <summary>
        /// Выбрана ли модель
        /// </summary>
        private bool _check;
        public bool Check
        {
            get => _check;
            set
            {
                // Equal values return early, so bound views are not notified when nothing changed;
                // the other setters follow the same pattern.
                if (_check == value)
                    return;
                _check = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Файл считываеться
        /// </summary>
        private bool _isUse;
        public bool IsUse
        {
            get => _isUse;
            set
            {
                if (_isUse == value)
                    return;
                _isUse = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Тип схемы
        /// </summary>
        private string _typeProduct;
        public string TypeProduct
        {
            get => _typeProduct;
            set
            {
                if(_typeProduct == value)
                    return;
                _typeProduct = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Название схемы
        /// </summary>
        private string _name;
        public string Name
        {
            get => _name;
            set
            {
                if(_name == value)
                    return;
                _name = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Мастер-счёт
        /// </summary>
        private string _masterAccount;
        public string MasterAccount
        {
            get => _masterAccount;
            set
            {
                if(_masterAccount == value)
                    return;
                _masterAccount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Клиентский код мастре-счёта
        /// </summary>
        private string _masterClientCode;
        public string MasterClientCode
        {
            get => _masterClientCode;
            set
            {
                if(_masterClientCode == value)
                    return;
                _masterClientCode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Колличество подсчетов
        /// </summary>
        private int _countSubAccount;
        /// <summary>
        /// This is stored on its own and is not derived from SubAccounts.Count, so the two numbers
        /// only agree if callers set both.
        /// </summary>
        public int CountSubAccount
        {
            get => _countSubAccount;
            set
            {
                if (_countSubAccount == value)
                    return;
                _countSubAccount = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Коллекция подсчётов
        /// </summary>
        private ObservableCollection<SubAccountModel> _subAccounts;
        public ObservableCollection<SubAccountModel> SubAccounts
        {
            // The collection is created lazily on first read, so callers never get null. That
            // first creation raises no change notification. Assigning null through the setter
            // makes the next read create a new empty collection.
            get => _subAccounts ?? (_subAccounts = new ObservableCollection<SubAccountModel>());
            set
            {
                if (_subAccounts == value)
                    return;
                _subAccounts = value;
                RaisePropertyChanged(nameof(SubAccounts));
            }
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public AccountGroupModel()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public AccountGroupModel(SerializationInfo info, StreamingContext context)
        {
            // Values go through the setters, so any value that differs from the field default
            // raises a notification during deserialization. For example, Check restored as true
            // notifies, while false does not. A key missing from the stored data makes
            // SerializationInfo throw a SerializationException.
            Check = info.GetBoolean(nameof(Check));
            IsUse = info.GetBoolean(nameof(IsUse));

            TypeProduct = info.GetString(nameof(TypeProduct));
            Name = info.GetString(nameof(Name));
            MasterAccount = info.GetString(nameof(MasterAccount));
            MasterClientCode = info.GetString(nameof(MasterClientCode));
            CountSubAccount = info.GetInt32(nameof(CountSubAccount));
            // GetValue returns object, so the result is cast back to the collection type; the cast
            // fails if the stored entry has a different type.
            SubAccounts = (ObservableCollection<SubAccountModel>) info.GetValue(nameof(SubAccounts),
                typeof(ObservableCollection<SubAccountModel>));
        }

        /// <summary>
        /// Реализация ISerializable интерфейса
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read in the serialization constructor, in name and in
            // type.
            info.AddValue(nameof(Check), Check);
            info.AddValue(nameof(IsUse), IsUse);
            
            info.AddValue(nameof(TypeProduct), TypeProduct);
            info.AddValue(nameof(Name), Name);
            info.AddValue(nameof(MasterAccount), MasterAccount);
            info.AddValue(nameof(MasterClientCode), MasterClientCode);
            info.AddValue(nameof(CountSubAccount), CountSubAccount);
            // Reading through the getter means an untouched group stores an empty collection
            // rather than null. Its items are handed to the formatter, which serializes them along
            // with the group.
            info.AddValue(nameof(SubAccounts), SubAccounts);
        }
    }
}
