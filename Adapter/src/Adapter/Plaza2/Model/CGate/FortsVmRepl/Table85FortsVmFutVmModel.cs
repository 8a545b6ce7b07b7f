using System;
using System.Collections.Generic;
using BelbeNor;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsVmRepl
{
    /// <summary>
    /// Вариационная маржа по фьючерсам
    /// </summary>
    public class Table85FortsVmFutVmModel : ViewModelBase
    {
        public long ReplId { get; set; }

        public long ReplRev { get; set; }

        public long ReplAct { get; set; }

        public int IsinId { get; set; }

        public int SessId { get; set; }

        public string ClientCode { get; set; }

        public double Vm { get; set; }

        public double VmReal { get; set; }

        public Table85FortsVmFutVmModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table85FortsVmFutVmModel(List<FieldMessage> fields)
        {
            // Values are read from the message built from this same list, so each field's Index
            // has to point into it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Fills a new row from a replication message; fieldsName supplies each column's name and
        /// its index in mes.
        /// </summary>
        public static Table85FortsVmFutVmModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table85FortsVmFutVmModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Names are matched exactly and case-sensitively. Unknown names are skipped, and
        /// properties with no matching field keep their defaults (0 or null).
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var field in fieldsName)
            {
                // If a name appears twice in the list, the later field overwrites the earlier one.
                switch (field.Name)
                {
                    case "replID":
                        // The three repl* columns come before the table's own columns and are read
                        // as long.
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
                    case "sess_id":
                        SessId = mes.GetInt(field.Index);
                        break;
                    case "client_code":
                        ClientCode = mes.GetString(field.Index);
                        break;
                    case "vm":
                        Vm = mes.GetDouble(field.Index);
                        break;
                    case "vm_real":
                        VmReal = mes.GetDouble(field.Index);
                        break;
                }
            }
        }
    }
}
