/*
 * Builds one record of per-client clearing money amounts from a ru.micexrts.cgate
 * StreamDataMessage. There are two ways in: Parse takes a received message plus a list of field
 * descriptors, and the list-only constructor first turns the descriptors into a message with
 * FieldMessage.ToMessage. Both end in SetValue. SetValue finds each value's field by matching a
 * descriptor Name against a Constants entry, reads it with GetField and unboxes it into the
 * matching property, whose setter goes through ViewModelBase.Set. Exceptions raised while filling
 * are swallowed, so the caller may get a partly filled object instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
    /// <summary>
    /// Сумма для клиенского счета.
    /// </summary>
    public class Table72FortsClrMoneyClearingModel : ViewModelBase
    {
        /// <summary>
        /// Replication values copied from the message fields named by Constants.ReplId, ReplRev and
        /// ReplAct. This class only stores them and never interprets them.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Клиентский код
        /// </summary>
        private string _clientCode;
        /// <summary>
        /// Торговая площадка
        /// </summary>
        private int _share;
        /// <summary>
        /// Остаток денег по границе КК
        /// </summary>
        private double _amountBeg;
        /// <summary>
        /// Вариационная маржа
        /// </summary>
        private double _vm;
        /// <summary>
        /// Сбор за исполнение опционов
        /// </summary>
        private double _premium;
        /// <summary>
        /// Выплаты
        /// </summary>
        private double _pay;
        /// <summary>
        /// Клиринговый сбор
        /// </summary>
        private double _feeFut;
        /// <summary>
        /// Биржевой сбор
        /// </summary>
        private double _feeOpt;
        /// <summary>
        /// ГО
        /// </summary>
        private double _go;
        /// <summary>
        /// Остаток денег после расчета
        /// </summary>
        private double _amountEnd;
        /// <summary>
        /// Свободно денег
        /// </summary>
        private double _free;
        /// <summary>
        /// Обеспечение по сделкам с одновременным расчетом и поставкой, подлежащее учету при расчете ВМ
        /// </summary>
        private double _extReserve;

        /// <summary>
        /// Like every property here, the setter passes the new value and a reference to the backing
        /// field to ViewModelBase.Set, so any effect on assignment comes from that base method, not
        /// from this class.
        /// </summary>
        public long ReplId
        {
            get
            {
                return this._replId;
            }
            set
            {
                this.Set(ref this._replId, value);
            }
        }

        public long ReplRev
        {
            get
            {
                return this._replRev;
            }
            set
            {
                this.Set(ref this._replRev, value);
            }
        }

        public long ReplAct
        {
            get
            {
                return this._replAct;
            }
            set
            {
                this.Set(ref this._replAct, value);
            }
        }

        /// <summary>
        /// Клиентский код
        /// </summary>
        public string ClientCode
        {
            get
            {
                return this._clientCode;
            }
            set
            {
                this.Set(ref this._clientCode, value);
            }
        }

        /// <summary>
        /// Торговая площадка
        /// </summary>
        public int Share
        {
            get
            {
                return this._share;
            }
            set
            {
                this.Set(ref this._share, value);
            }
        }

        /// <summary>
        /// Остаток денег по границе КК
        /// </summary>
        public double AmountBeg
        {
            get
            {
                return this._amountBeg;
            }
            set
            {
                this.Set(ref this._amountBeg, value);
            }
        }

        /// <summary>
        /// Вариационная маржа
        /// </summary>
        public double Vm
        {
            get
            {
                return this._vm;
            }
            set
            {
                this.Set(ref this._vm, value);
            }
        }

        /// <summary>
        /// Сбор за исполнение опционов
        /// </summary>
        public double Premium
        {
            get
            {
                return this._premium;
            }
            set
            {
                this.Set(ref this._premium, value);
            }
        }

        /// <summary>
        /// Выплаты
        /// </summary>
        public double Pay
        {
            get
            {
                return this._pay;
            }
            set
            {
                this.Set(ref this._pay, value);
            }
        }

        /// <summary>
        /// Клиринговый сбор
        /// </summary>
        public double FeeFut
        {
            get
            {
                return this._feeFut;
            }
            set
            {
                this.Set(ref this._feeFut, value);
            }
        }

        /// <summary>
        /// Биржевой сбор
        /// </summary>
        public double FeeOpt
        {
            get
            {
                return this._feeOpt;
            }
            set
            {
                this.Set(ref this._feeOpt, value);
            }
        }

        /// <summary>
        /// ГО
        /// </summary>
        public double Go
        {
            get
            {
                return this._go;
            }
            set
            {
                this.Set(ref this._go, value);
            }
        }

        /// <summary>
        /// Остаток денег после расчета
        /// </summary>
        public double AmountEnd
        {
            get
            {
                return this._amountEnd;
            }
            set
            {
                this.Set(ref this._amountEnd, value);
            }
        }

        /// <summary>
        /// Свободно денег
        /// </summary>
        public double Free
        {
            get
            {
                return this._free;
            }
            set
            {
                this.Set(ref this._free, value);
            }
        }

        /// <summary>
        /// Обеспечение по сделкам с одновременным расчетом и поставкой, подлежащее учету при расчете ВМ
        /// </summary>
        public double ExtReserve
        {
            get
            {
                return this._extReserve;
            }
            set
            {
                this.Set(ref this._extReserve, value);
            }
        }

        /// <summary>
        /// Leaves every field at its default: zeros, and null for ClientCode. Parse relies on this,
        /// creating the object empty before filling it.
        /// </summary>
        public Table72FortsClrMoneyClearingModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table72FortsClrMoneyClearingModel(List<FieldMessage> fields)
        {
            // The same list is used twice. ToMessage builds the message the values are read from,
            // and SetValue looks up each field by name in the list. Names in the list must
            // therefore equal the Constants entries, or the lookups fail.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Factory for a message already received. It creates an empty instance and fills it, so
        /// the result is never null, but it may be only partly filled if a read fails.
        /// </summary>
        public static Table72FortsClrMoneyClearingModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var obj = new Table72FortsClrMoneyClearingModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>
        /// Reads fields in a fixed order, one property per statement, and stops at the first
        /// exception. The catch hides that exception, so properties set before the failing
        /// statement keep their new values and later ones keep their previous values.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            try
            {
                // Each lookup takes the first descriptor whose Name is exactly equal, so with
                // duplicate names the earlier entry wins. The cast is an unboxing conversion: if
                // GetField returns a boxed int such as 5 here, (long) throws InvalidCastException
                // and no property of the object gets set.
                this.ReplId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplId).Field);
                this.ReplRev = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplRev).Field);
                this.ReplAct = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplAct).Field);
                // A cast to string does not unbox, so a null from GetField just leaves ClientCode
                // null. By contrast, a null in any of the value-type casts around it throws.
                this.ClientCode = (string)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ClientCode).Field);
                // Share is unboxed as int. A field carrying a wider integer type would throw here,
                // leaving Share and every amount after it unset.
                this.Share = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Share).Field);
                // The ten amounts from AmountBeg to ExtReserve are each unboxed as double and
                // stored exactly as received. No sum or balance check between them is done here.
                this.AmountBeg = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.AmountBeg).Field);
                this.Vm = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Vm).Field);
                this.Premium = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Premium).Field);
                this.Pay = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Pay).Field);
                this.FeeFut = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.FeeFut).Field);
                this.FeeOpt = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.FeeOpt).Field);
                this.Go = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Go).Field);
                this.AmountEnd = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.AmountEnd).Field);
                this.Free = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Free).Field);
                // ExtReserve is the last statement, so it is set only when every earlier read
                // succeeded.
                this.ExtReserve = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ExtReserve).Field);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
