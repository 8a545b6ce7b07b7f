/*
 * Holds one replicated rate row, an Id with a Rate and its Moment, as a bindable object whose
 * setters each raise a change notification. Parse and the field-list constructor both end in
 * SetValue. SetValue reads six columns by position and then stamps ServerTime from ReplId.
 */
using ru.micexrts.cgate.message;
using System;
using System.Collections.Generic;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Online-курс usd
    /// </summary>
    public class Table45FortsFutInfoUsdOnlineModel : BelbeNor.ViewModelBase
    {
        #region Поля
        private Int64 _replId;
        private Int64 _replRev;
        private Int64 _replAct;
        private Int64 _id;
        private Double _rate;
        private DateTime _moment;
        #endregion
        public Int64 ReplId { get { return _replId; } set { _replId = value; OnPropertyChanged("ReplId"); } }
        public Int64 ReplRev { get { return _replRev; } set { _replRev = value; OnPropertyChanged("ReplRev"); } }
        public Int64 ReplAct { get { return _replAct; } set { _replAct = value; OnPropertyChanged("ReplAct"); } }
        /// <summary>
        /// Id is an Int64, which is why SetValue reads it with GetI64 rather than GetInt.
        /// </summary>
        public Int64 Id { get { return _id; } set { _id = value; OnPropertyChanged("Id"); } }
        public Double Rate { get { return _rate; } set { _rate = value; OnPropertyChanged("Rate"); } }
        public DateTime Moment { get { return _moment; } set { _moment = value; OnPropertyChanged("Moment"); } }

        /// <summary> Время сервера, когда пришла запись </summary>
        public DateTime ServerTime { get; set; }

        public Table45FortsFutInfoUsdOnlineModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table45FortsFutInfoUsdOnlineModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table45FortsFutInfoUsdOnlineModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var item = new Table45FortsFutInfoUsdOnlineModel();
            item.SetValue(mes, fieldsName);
            return item;
        }

        private void SetValue(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            ReplId = mes.GetI64(fieldsName[0]._name);
            ReplRev = mes.GetI64(fieldsName[1]._name);
            ReplAct = mes.GetI64(fieldsName[2]._name);
            // fieldsName needs at least six entries. Indices 0 to 3 go through GetI64, index 4
            // goes through GetDouble into Rate, and index 5 goes through GetTime into Moment.
            Id = mes.GetI64(fieldsName[3]._name);
            Rate = mes.GetDouble(fieldsName[4]._name);
            Moment = mes.GetTime(fieldsName[5]._name);

            // ServerTime is not taken from Moment; it comes from GetCurrentTime, keyed by the
            // ReplId assigned first.
            ServerTime = Adapter.GetCurrentTime(this.ReplId, this.GetType());
        }
    }
}
