using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsVolatRepl
{
    /// <summary>
    /// Волатильность опционов
    /// </summary>
    public class Table89FotrsVolatVolatModel : ViewModelBase
    {
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public int IsinId { get; set; }

        public double Volat { get; set; }

        public double TheorPrice { get; set; }

        public DateTime Moment { get; set; }

        public Table89FotrsVolatVolatModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table89FotrsVolatVolatModel(List<FieldMessage> fields)
        {
            // Values are read from the message built from this same list, so each field's Index
            // has to point into it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Fills a new row from a replication message; fieldsName supplies each column's name and
        /// its index in mes.
        /// </summary>
        public static Table89FotrsVolatVolatModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table89FotrsVolatVolatModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Unknown names are skipped, so a missing
        /// "moment" leaves Moment at default(DateTime).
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
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "volat":
                        Volat = mes.GetDouble(field.Index);
                        break;
                    case "theorprice":
                        TheorPrice = mes.GetDouble(field.Index);
                        break;
                    case "moment":
                        // Time columns go through GetTime, not GetString, so Moment is a DateTime.
                        Moment = mes.GetTime(field.Index);
                        break;
                }
            }
        }
    }
}
