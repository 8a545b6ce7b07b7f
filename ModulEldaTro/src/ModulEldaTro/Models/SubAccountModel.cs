/*
 * Serializable model of one sub-account that notifies listeners of changes: it holds the account
 * string, a client code and a collection of instrument models. Setters raise a change notice only
 * when the value differs. GetObjectData writes three named entries, and the serialization
 * constructor reads the same keys back, so the key names must stay identical in both places.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using BelbeNor;

namespace ModulEldaTro.Models
{
    /// <summary>
    /// Списки SubAccount
    /// </summary>
    [Serializable]
    public class SubAccountModel: ViewModelBase, ISerializable
    {
        /// <summary>
        /// Leaves both strings null; the instrument collection is created on first read.
        /// </summary>
        public SubAccountModel()
        {
            
        }

        public SubAccountModel(SerializationInfo info, StreamingContext context)
        {
            SubAccount = info.GetString("SubAccount");
            SubClientCode = info.GetString("SubClientCode");
            InstrumentSubAccount = (ObservableCollection<InstrumentSubAccountModel>)info.GetValue("InstrumentSubAccount", typeof(ObservableCollection<InstrumentSubAccountModel>));
        }
        private string _subAccount;
        /// <summary>
        /// Торгуемый счет SubAccount
        /// </summary>
        public string SubAccount
        {
            get { return _subAccount; }
            set
            {
                // String inequality compares text, so assigning equal text raises no notification.
                if (_subAccount != value)
                {
                    _subAccount = value;
                    RaisePropertyChanged("SubAccount");
                }
            }
        }
        private string _subClientCode;
        /// <summary>
        /// Код клиента
        /// </summary>
        public string SubClientCode
        {
            get { return _subClientCode; }
            set
            {
                if (_subClientCode != value)
                {
                    _subClientCode = value;
                    RaisePropertyChanged("SubClientCode");
                }
            }
        }
        private ObservableCollection<InstrumentSubAccountModel> _instrumentSubAccount;
        public ObservableCollection<InstrumentSubAccountModel> InstrumentSubAccount
        {
            // Lazily creates an empty collection, so this getter never returns null; that creation
            // raises no change notice.
            get { return _instrumentSubAccount ?? (_instrumentSubAccount = new ObservableCollection<InstrumentSubAccountModel>()); }
            set
            {
                // Reference comparison: item changes inside the collection are not reported
                // through this property.
                if (_instrumentSubAccount != value)
                {
                    _instrumentSubAccount = value;
                    RaisePropertyChanged("InstrumentSubAccount");
                }
            }
        }


        [SecurityPermission(SecurityAction.Demand,SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("SubAccount", SubAccount);
            info.AddValue("SubClientCode", SubClientCode);
            // Read through the getter, so an empty collection is stored instead of null.
            info.AddValue("InstrumentSubAccount", InstrumentSubAccount);
        }
    }


}
