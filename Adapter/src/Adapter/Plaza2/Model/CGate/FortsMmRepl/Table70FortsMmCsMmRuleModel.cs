/*
 * Holds one rule record from the FortsMmRepl stream and fills it from a CGate StreamDataMessage.
 * The record has six values: the ReplId, ReplRev and ReplAct longs, a session id, a client code
 * and an isin id. The FieldMessage-list constructor converts its list with FieldMessage.ToMessage
 * and then calls the private SetValue. The static Parse fills a fresh instance from a message it
 * is given. Both paths end in the same SetValue.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsMmRepl
{
    public class Table70FortsMmCsMmRuleModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _sessId;
        /// <summary>
        /// _clientCode is the only reference-type field, and it stays null until SetValue writes
        /// it.
        /// </summary>
        private string _clientCode;
        private int _isinId;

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

        public int SessId
        {
            get => _sessId;
            set => _sessId = value;
        }

        public string ClientCode
        {
            get => _clientCode;
            set => _clientCode = value;
        }

        public int IsinId
        {
            get => _isinId;
            set => _isinId = value;
        }

        public Table70FortsMmCsMmRuleModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table70FortsMmCsMmRuleModel(List<FieldMessage> fields)
        {
            // The list is turned into a message so that this constructor can reuse the same
            // SetValue as Parse.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Парсит ответ сервера в модель <see cref="Table70FortsMmCsMmRuleModel"/>
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        public static Table70FortsMmCsMmRuleModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table70FortsMmCsMmRuleModel();

            // An exception in any getter propagates out of Parse, so no partly filled model is
            // returned.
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
            // Keys are passed verbatim, so "replID" keeps its capital ID although the property is
            // ReplId.
            ReplId = mes.GetLong("replID");
            ReplRev = mes.GetLong("replRev");
            ReplAct = mes.GetLong("replAct");
            SessId = mes.GetInt("sess_id");
            // The keys are read in a different order than the properties are declared. This does
            // no harm because each assignment is independent of the others.
            ClientCode = mes.GetString("client_code");
            IsinId = mes.GetInt("isin_id");
        }
    }
}
