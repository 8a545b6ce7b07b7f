/*
 * Holds one volatility-coefficient row as plain properties and fills them from a CGate
 * StreamDataMessage. There are two ways to build it, and both run the private SetValue. The list
 * constructor first turns its FieldMessage list into a message with FieldMessage.ToMessage. The
 * static Parse takes a ready message, starts from the empty constructor and fills that same
 * instance. SetValue reads each value by its key string and writes it through the matching
 * property, so a key and its property must be renamed together.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsMiscInfoRepl
{
    public class Table67FortsMiscInfoReplVolatCoeffModel : ViewModelBase
    {
        /// <summary>
        /// Each backing field holds whatever SetValue last wrote; an instance from the empty
        /// constructor holds 0 in every field until it is filled.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _isinId;
        private double _a;
        private double _b;
        private double _c;
        private double _d;
        private double _e;
        private double _s;

        public long ReplId
        {
            get => _replId;
            set => _replId = value;
        }

        public long ReplRev
        {
            get => _replRev;
            set => _replRev = value;
        }

        public long ReplAct
        {
            get => _replAct;
            set => _replAct = value;
        }

        public int IsinId
        {
            get => _isinId;
            set => _isinId = value;
        }

        public double A
        {
            get => _a;
            set => _a = value;
        }

        public double B
        {
            get => _b;
            set => _b = value;
        }

        public double C
        {
            get => _c;
            set => _c = value;
        }

        public double D
        {
            get => _d;
            set => _d = value;
        }

        public double E
        {
            get => _e;
            set => _e = value;
        }

        public double S
        {
            get => _s;
            set => _s = value;
        }

        public Table67FortsMiscInfoReplVolatCoeffModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table67FortsMiscInfoReplVolatCoeffModel(List<FieldMessage> fields)
        {
            // The list is converted to a message first so that this path and Parse share one
            // SetValue.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Парсит ответ сервера в модель <see cref="Table67FortsMiscInfoReplVolatCoeffModel"/>
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        public static Table67FortsMiscInfoReplVolatCoeffModel Parse(StreamDataMessage mes,
            List<FieldMessage> fieldsName)
        {
            var result = new Table67FortsMiscInfoReplVolatCoeffModel();
            // An exception from any getter inside SetValue propagates out of Parse, so the caller
            // never receives a partly filled model.
            result.SetValue(mes, fieldsName);

            return result;
        }

        /// <summary>
        /// Устанавливает значения объекта из полей ответа с сервера
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Keys are passed exactly as written, so "replID" keeps its capital ID although the
            // property is ReplId; changing a key's spelling or case changes which field is
            // requested.
            ReplId = mes.GetLong("replID");
            ReplRev = mes.GetLong("replRev");
            ReplAct = mes.GetLong("replAct");
            IsinId = mes.GetInt("isin_id");
            // A through S are each read with GetDouble from a key spelled the same as the
            // property.
            A = mes.GetDouble("A");
            B = mes.GetDouble("B");
            C = mes.GetDouble("C");
            D = mes.GetDouble("D");
            E = mes.GetDouble("E");
            S = mes.GetDouble("S");
        }
    }
}
