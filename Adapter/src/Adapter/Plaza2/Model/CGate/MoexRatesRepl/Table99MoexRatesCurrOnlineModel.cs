using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.MoexRatesRepl
{
    /// <summary>
    /// Курсы валют онлайн
    /// </summary>
    public class Table99MoexRatesCurrOnlineModel : ViewModelBase
    {
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public int RateId { get; set; }

        public double Rate { get; set; }

        public DateTime Moment { get; set; }

        public Table99MoexRatesCurrOnlineModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table99MoexRatesCurrOnlineModel(List<FieldMessage> fields)
        {
            // Values are read from the message built from this same list, so each field's Index
            // has to point into it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Fills a new row from a replication message; fieldsName supplies each column's name and
        /// its index in mes.
        /// </summary>
        public static Table99MoexRatesCurrOnlineModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table99MoexRatesCurrOnlineModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Unknown names are skipped, and a missing
        /// column leaves its property at 0 or default(DateTime).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                switch (field.Name)
                {
                    case "replID":
                        ReplId = mes.GetLong(field.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetLong(field.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetLong(field.Index);
                        break;
                    case "rate_id":
                        RateId = mes.GetInt(field.Index);
                        break;
                    case "rate":
                        Rate = mes.GetDouble(field.Index);
                        break;
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                }
            }
        }
    }
}
