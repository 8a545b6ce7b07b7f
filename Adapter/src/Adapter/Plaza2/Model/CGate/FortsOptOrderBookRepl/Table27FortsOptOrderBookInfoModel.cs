/*
 * Holds one row of general stream information (replica numbers, an info id, a log revision, a life
 * number and a moment) and fills it from a CGate StreamDataMessage. It uses the same
 * name-to-getter pattern as the order models: Parse or the list constructor calls SetValue, which
 * reads each listed field at its Index. Any unknown name throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelbeNor;
using ru.micexrts.cgate;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsOptOrderBookRepl
{
    /// <summary>
    /// Общая информация о рынке в целом (27)
    /// </summary>
    public class Table27FortsOptOrderBookInfoModel : ViewModelBase
    {
        private long _replId;
        /// <summary>
        /// Номер реплики
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set { _replId = value; }
        }

        private long _replRev;

        public long ReplRev
        {
            get { return _replRev; }
            set { _replRev = value; }
        }

        private long _replAct;

        public long ReplAct
        {
            get { return _replAct; }
            set { _replAct = value; }
        }

        /// <summary>
        /// Filled from "info_id" as a 64-bit value; LogRev below is also 64-bit, while LifeNum is
        /// read as a 32-bit int.
        /// </summary>
        private long _infoId;

        public long InfoId
        {
            get { return _infoId; }
            set { _infoId = value; }
        }

        private long _logRev;

        public long LogRev
        {
            get { return _logRev; }
            set { _logRev = value; }
        }

        private int _lifeNum;

        public int LifeNum
        {
            get { return _lifeNum; }
            set { _lifeNum = value; }
        }

        private DateTime _moment;

        public DateTime Moment
        {
            get { return _moment; }
            set { _moment = value; }
        }

        /// <summary>
        /// Defaults are zero for the numbers and default(DateTime) for Moment until SetValue
        /// overwrites the listed fields.
        /// </summary>
        public Table27FortsOptOrderBookInfoModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table27FortsOptOrderBookInfoModel(List<FieldMessage> fields)
        {
            // The same list both builds the message through FieldMessage.ToMessage and drives
            // which indexes SetValue reads from it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        public static Table27FortsOptOrderBookInfoModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table27FortsOptOrderBookInfoModel();

            result.SetValue(mes, fieldsName);

            return result;
        }

        
        /// <summary>
        /// Recognises seven names. Names are applied in list order, and a repeated name overwrites
        /// the earlier value.
        /// </summary>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            foreach (var fieldName in fieldsName)
            {
                switch (fieldName.Name)
                {
                    case "replID":
                        ReplId = mes.GetInt64(fieldName.Index);
                        break;
                    case "replRev":
                        ReplRev = mes.GetInt64(fieldName.Index);
                        break;
                    case "replAct":
                        ReplAct = mes.GetInt64(fieldName.Index);
                        break;
                    case "info_id":
                        InfoId = mes.GetInt64(fieldName.Index);
                        break;
                    // "logRev" and "lifeNum" are camelCase, while "info_id" uses an underscore;
                    // the match is exact, so each spelling must equal the incoming descriptor name
                    // character for character.
                    case "logRev":
                        LogRev = mes.GetInt64(fieldName.Index);
                        break;
                    case "lifeNum":
                        LifeNum = mes.GetInt32(fieldName.Index);
                        break;
                    case "moment":
                        Moment = mes.GetTime(fieldName.Index);
                        break;
                    default:
                        // Throws on the first unrecognised name; fields set before it in the same
                        // call remain set.
                        throw new Exception(string.Format("Table27FortsOptOrderBookInfoModel Неизвестное поле {0}", fieldName));

                }
            }
        }
    }
}
