/*
 * Builds one record carrying the trading server time from a ru.micexrts.cgate StreamDataMessage.
 * It uses the same Parse, list-constructor and SetValue flow as the other models: fields are found
 * by Constants name, values are unboxed and assigned through ViewModelBase.Set, and exceptions are
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsDealsRepl
{
    /// <summary>
    /// Торговое время сервера Торговой системы
    /// </summary>
    public class Table21FortsDealsHeratBeatModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Время сервера
        /// </summary>
        private DateTime _serverTime;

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
        /// Время сервера
        /// </summary>
        public DateTime ServerTime
        {
            get
            {
                return this._serverTime;
            }
            set
            {
                this.Set(ref this._serverTime, value);
            }
        }

        /// <summary>
        /// Leaves ServerTime at default(DateTime) until SetValue runs.
        /// </summary>
        public Table21FortsDealsHeratBeatModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table21FortsDealsHeratBeatModel(List<FieldMessage> fields)
        {
            // The list is converted into the message by ToMessage and is also used as the
            // field-name table.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Creates and fills a new instance, returned even if reading fails.
        /// </summary>
        public static Table21FortsDealsHeratBeatModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var obj = new Table21FortsDealsHeratBeatModel();
            obj.SetValue(mes, fieldsName);
            return obj;
        }

        /// <summary>
        /// The first exception ends the assignments and is hidden from the caller.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            try
            {
                this.ReplId = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplId).Field);
                this.ReplRev = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplRev).Field);
                this.ReplAct = (long)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ReplAct).Field);
                // ServerTime is set last and only if the three replication reads succeeded. It
                // must arrive as a boxed DateTime, otherwise the unboxing throws and it stays at
                // default(DateTime).
                this.ServerTime = (DateTime)mes.GetField(fieldsName.FirstOrDefault(z => z.Name == Constants.ServerTime).Field);
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
