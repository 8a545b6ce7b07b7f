/*
 * Builds one currency-rate record for intraday clearing from a ru.micexrts.cgate
 * StreamDataMessage. Parse fills a new instance from a received message and a field-descriptor
 * list. The list-only constructor first converts the list into a message with
 * FieldMessage.ToMessage. SetValue resolves each field through a Constants name, unboxes the value
 * from GetField into the matching property, and swallows any exception, so a failed read leaves
 * the remaining properties at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsClrRepl
{
    /// <summary>
    /// Данные о курсах валют, по которым осуществляется внутридневной клиринг.
    /// </summary>
    public class Table74FortsClrRateModel : ViewModelBase
    {
        /// <summary>
        /// Replication values read from the fields named by Constants.ReplId, ReplRev and ReplAct
        /// and kept without interpretation.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Курс валюты
        /// </summary>
        private double _rate;
        /// <summary>
        /// Момент вступления в силу
        /// </summary>
        private DateTime _moment;
        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        private int _signs;
        /// <summary>
        /// Код сессии
        /// </summary>
        private int _sessId;
        /// <summary>
        /// Код рассчетного курса
        /// </summary>
        private int _rateId;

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
        /// Курс валюты
        /// </summary>
        public double Rate
        {
            get
            {
                return this._rate;
            }
            set
            {
                this.Set(ref this._rate, value);
            }
        }

        /// <summary>
        /// Момент вступления в силу
        /// </summary>
        public DateTime Moment
        {
            get
            {
                return this._moment;
            }
            set
            {
                this.Set(ref this._moment, value);
            }
        }

        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        public int Signs
        {
            get
            {
                return this._signs;
            }
            set
            {
                this.Set(ref this._signs, value);
            }
        }

        /// <summary>
        /// Код сессии
        /// </summary>
        public int SessId
        {
            get
            {
                return this._sessId;
            }
            set
            {
                this.Set(ref this._sessId, value);
            }
        }

        /// <summary>
        /// Код рассчетного курса
        /// </summary>
        public int RateId
        {
            get
            {
                return this._rateId;
            }
            set
            {
                this.Set(ref this._rateId, value);
            }
        }

        /// <summary>
        /// Starts with zero values and default(DateTime) for Moment until SetValue runs.
        /// </summary>
        public Table74FortsClrRateModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table74FortsClrRateModel(List<FieldMessage> fields)
        {
            // The list both builds the message and names its fields, so each needed Constants name
            // must appear in it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates and fills a new instance. The result is returned even if reading stopped
        /// partway.
        /// </summary>
        public static Table74FortsClrRateModel Parse(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var obj = new Table74FortsClrRateModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>
        /// Statements run in order and the first exception ends them unseen, so only properties
        /// before the failing read hold message values.
        /// </summary>
        private void SetValue(ru.micexrts.cgate.message.StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            try
            {
                this.ReplId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplId).Field);
                this.ReplRev = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplRev).Field);
                this.ReplAct = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplAct).Field);
                // Rate is stored exactly as unboxed. Signs is read separately and is not used to
                // round Rate here.
                this.Rate = (double)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Rate).Field);
                // The field must come back as a boxed DateTime. Any other type, or null, throws
                // here, leaving Moment, Signs, SessId and RateId unset.
                this.Moment = (DateTime)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Moment).Field);
                this.Signs = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.Signs).Field);
                this.SessId = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.SessId).Field);
                this.RateId = (int)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.RateId).Field);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
