/*
 * Wraps an observable collection of PartialExecutionOrders in a serializable view model. The
 * collection starts empty, and a change notification is raised whenever the collection itself is
 * replaced. Binary serialization is delegated to ViewModelBase.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using BelbeNor;

namespace DralaTec.Model.OrderAndStopOrderModels
{
    [Serializable]
    public class PartOrderTradeModel : ViewModelBase, ISerializable
    {
        private ObservableCollection<PartialExecutionOrders> _partialExecutionOrders =
            new ObservableCollection<PartialExecutionOrders>();

        public ObservableCollection<PartialExecutionOrders> PartialExecutionOrders
        {
            get => _partialExecutionOrders;
            set
            {
                // Unlike the OrderTradeModel setters, this has no equality guard. Every
                // assignment, even of the same instance or null, raises OnPropertyChanged, so
                // bindings re-read the new collection.
                _partialExecutionOrders = value;
                OnPropertyChanged("PartialExecutionOrders");
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        public PartOrderTradeModel()
        {
        }

        public PartOrderTradeModel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
