/*
 * Builds one record of clearing money amounts keyed by a settlement account, read from a
 * ru.micexrts.cgate StreamDataMessage. Parse fills a new instance from a received message and a
 * list of field descriptors. The list-only constructor first converts the descriptors into a
 * message with FieldMessage.ToMessage. Both routes run SetValue, which looks up each field by a
 * Constants name, reads it with GetField, unboxes it and assigns it through the
 * ViewModelBase.Set-based setters. Any exception while filling is swallowed, leaving a possibly
 * partial record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
    /// <summary>
    /// Суммы на точках обслуживания в НРД
    /// </summary>
    public class Table73FortsClrMoneyClearingSaModel : ViewModelBase
    {
        /// <summary>
        /// Replication values taken from the fields named by Constants.ReplId, ReplRev and ReplAct.
        /// They are stored as is.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Счет в НРД
        /// </summary>
        private string _settlementAccount;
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
        /// Each setter here hands the value and a reference to its backing field to
        /// ViewModelBase.Set, so any change handling lives in that base method.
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
        /// Счет в НРД
        /// </summary>
        public string SettlementAccount
        {
            get
            {
                return this._settlementAccount;
            }
            set
            {
                this.Set(ref this._settlementAccount, value);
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
        /// Produces a record with zero amounts and a null SettlementAccount, which Parse then
        /// fills.
        /// </summary>
        public Table73FortsClrMoneyClearingSaModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table73FortsClrMoneyClearingSaModel(List<FieldMessage> fields)
        {
            // The descriptor list both produces the message through ToMessage and serves as the
            // name table for SetValue. A descriptor whose Name differs from the expected Constants
            // entry makes that lookup fail.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates an empty instance and fills it from an existing message. The returned object is
        /// never null, even when reading stopped early.
        /// </summary>
        public static Table73FortsClrMoneyClearingSaModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var obj = new Table73FortsClrMoneyClearingSaModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>
        /// Assignments run top to bottom and the first exception ends them. Because the catch
        /// swallows it, fields before the failure hold the read values and the rest keep their
        /// defaults.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            try
            {
                // FirstOrDefault picks the earliest descriptor with a matching Name. The (long)
                // cast unboxes, so a boxed int returned for this field, for example 7, throws
                // InvalidCastException before any property is assigned.
                this.ReplId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplId).Field);
                this.ReplRev = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplRev).Field);
                this.ReplAct = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplAct).Field);
                // Casting to string is a reference conversion, so a null value yields a null
                // SettlementAccount instead of an exception.
                this.SettlementAccount = (string)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.SettlementAccount).Field);
                this.Share = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Share).Field);
                // The nine amounts from AmountBeg to Free are unboxed as double and kept as
                // received, with no cross-check between them.
                this.AmountBeg = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.AmountBeg).Field);
                this.Vm = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Vm).Field);
                this.Premium = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Premium).Field);
                this.Pay = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Pay).Field);
                this.FeeFut = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.FeeFut).Field);
                this.FeeOpt = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.FeeOpt).Field);
                this.Go = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Go).Field);
                this.AmountEnd = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.AmountEnd).Field);
                // Free comes last, so it holds a read value only if all preceding statements
                // succeeded.
                this.Free = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Free).Field);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
