/*
 * Holds nine values about one order record (date, operation, balance, quantity, status, id, order
 * number, price and a kill comment) as properties whose setters store the field and then call the
 * inherited OnPropertyChanged. A copy constructor duplicates a record property by property.
 * GetObjectData and the SerializationInfo constructor write and read the same nine keys, so a
 * property added or renamed must be changed in both, or saved data will not load back.
 */
using System;
using System.Windows;
using System.Windows.Media;
using ColorConverter = System.Windows.Media.ColorConverter;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Security.Policy;
using System.Runtime.Serialization;
using BelbeNor;


namespace DralaTec.Model
{
    /// <summary>
    /// Because the class implements ISerializable, the formatter calls GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor instead of copying fields itself.
    /// </summary>
    [Serializable]
    public class PartialExecutionOrders : ViewModelBase, ISerializable
    {
        private DateTime _date;
        private string _operation;
        private double _balance;
        private double _qty;
        private string _statusOrder;
        private string _id;
        private string _numberOrder;
        private double _priceOrder;
        private string _killComment;
        public string KillComment
        {
            get { return _killComment; }
            set
            {
                _killComment = value;
                OnPropertyChanged();
            }
        }
        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                OnPropertyChanged();
            }
        }

        public string Operation
        {
            get { return _operation; }
            set
            {
                _operation = value;
                OnPropertyChanged();
            }
        }

        public double Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                OnPropertyChanged();
            }
        }

        public double Qty
        {
            get { return _qty; }
            set
            {
                _qty = value;
                OnPropertyChanged();
            }
        }

        public string StatusOrder
        {
            get { return _statusOrder; }
            set
            {
                _statusOrder = value;
                OnPropertyChanged();
            }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged();
            }
        }

        public string NumberOrder
        {
            get { return _numberOrder; }
            set
            {
                _numberOrder = value;
                OnPropertyChanged();
            }
        }

        public double PriceOrder
        {
            get { return _priceOrder; }
            set
            {
                _priceOrder = value;
                OnPropertyChanged();
            }
        }

        public PartialExecutionOrders()
        {
        }

        /// <summary>
        /// Assigns through the setters, so every copied value also goes through OnPropertyChanged
        /// on the new object. Strings are shared by reference, which is harmless because strings
        /// are immutable. A null argument throws at the first line.
        /// </summary>
        public PartialExecutionOrders(PartialExecutionOrders part)
        {
            Date = part.Date;
            Operation = part.Operation;
            Balance = part.Balance;
            Qty = part.Qty;
            StatusOrder = part.StatusOrder;
            Id = part.Id;
            NumberOrder = part.NumberOrder;
            PriceOrder = part.PriceOrder;
            KillComment = part.KillComment;
        }


        /// <summary>
        /// Each key must be present: GetValue throws SerializationException for a missing name, so
        /// data written without, say, KillComment cannot be read. The key strings must match
        /// GetObjectData exactly.
        /// </summary>
        public PartialExecutionOrders(SerializationInfo info, StreamingContext context)
        {
            Date = (DateTime)info.GetValue("Date", typeof(DateTime));
            Operation = (string)info.GetValue("Operation", typeof(string));
            Balance = (double)info.GetValue("Balance", typeof(double));
            Qty = (double)info.GetValue("Qty", typeof(double));
            StatusOrder = (string)info.GetValue("StatusOrder", typeof(string));
            Id = (string)info.GetValue("Id", typeof(string));
            NumberOrder = (string)info.GetValue("NumberOrder", typeof(string));
            PriceOrder = (double)info.GetValue("PriceOrder", typeof(double));
            KillComment = (string)info.GetValue("KillComment", typeof(string));
        }

        /// <summary>
        /// Stores each property under a key equal to its own name; a null string is stored as null
        /// and read back as null.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Date", Date);
            info.AddValue("Operation", Operation);
            info.AddValue("Balance", Balance);
            info.AddValue("Qty", Qty);
            info.AddValue("StatusOrder", StatusOrder);
            info.AddValue("Id", Id);
            info.AddValue("NumberOrder", NumberOrder);
            info.AddValue("PriceOrder", PriceOrder);
            info.AddValue("KillComment", KillComment);
        }
    }
}
