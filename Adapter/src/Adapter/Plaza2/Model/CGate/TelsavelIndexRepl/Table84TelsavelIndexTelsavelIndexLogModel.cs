using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.TelsavelIndexRepl
{
    /// <summary>
    /// Журнал значений индексов
    /// </summary>
    public class Table84TelsavelIndexTelsavelIndexLogModel : ViewModelBase
    {
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public string Name { get; set; }

        public DateTime Moment { get; set; }

        public double Value { get; set; }

        public double PrevCloseValue { get; set; }

        public double OpenValue { get; set; }

        public double MaxValue { get; set; }

        public double MinValue { get; set; }

        public double UsdRate { get; set; }

        public double Cap { get; set; }

        public double Volume { get; set; }

        public Table84TelsavelIndexTelsavelIndexLogModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table84TelsavelIndexTelsavelIndexLogModel(List<FieldMessage> fields)
        {
            // Values are read from the message built from this same list, so each field's Index
            // has to point into it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Fills a new row from a replication message; fieldsName supplies each column's name and
        /// its index in mes.
        /// </summary>
        public static Table84TelsavelIndexTelsavelIndexLogModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table84TelsavelIndexTelsavelIndexLogModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Unknown names are skipped, and any of
        /// the thirteen columns that is absent keeps its default. Name stays null and the doubles
        /// stay 0, which is indistinguishable from a real zero.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                // If a name appears twice in the list, the later field overwrites the earlier one.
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
                    case "name":
                        // Index name is read as a string and is never checked for null or empty.
                        Name = mes.GetString(field.Index);
                        break;
                    case "moment":
                        Moment = mes.GetTime(field.Index);
                        break;
                    case "value":
                        Value = mes.GetDouble(field.Index);
                        break;
                    case "prev_close_value":
                        PrevCloseValue = mes.GetDouble(field.Index);
                        break;
                    case "open_value":
                        OpenValue = mes.GetDouble(field.Index);
                        break;
                    case "max_value":
                        MaxValue = mes.GetDouble(field.Index);
                        break;
                    case "min_value":
                        MinValue = mes.GetDouble(field.Index);
                        break;
                    case "usd_rate":
                        UsdRate = mes.GetDouble(field.Index);
                        break;
                    case "cap":
                        Cap = mes.GetDouble(field.Index);
                        break;
                    case "volume":
                        Volume = mes.GetDouble(field.Index);
                        break;
                }
            }
        }
    }
}
