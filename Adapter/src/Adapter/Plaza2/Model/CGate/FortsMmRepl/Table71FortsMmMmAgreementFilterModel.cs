/*
 * Holds one agreement-filter record from the FortsMmRepl stream and fills it from a CGate
 * StreamDataMessage. The record has the ReplId, ReplRev and ReplAct longs, an agreement id, the
 * agreement and client-code strings, and an int read from the isFut key. The FieldMessage-list
 * constructor converts its list with FieldMessage.ToMessage before calling the private SetValue.
 * The static Parse fills a fresh instance from a message it is given, so both paths share one
 * mapping of keys to properties.
 */
using System.Collections.Generic;
using System.Text;
using ru.micexrts.cgate.message;
using BelbeNor;

namespace Adapter.Plaza2.Model.CGate.FortsMmRepl
{
    public class Table71FortsMmMmAgreementFilterModel : ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        private int _agmtId;
        /// <summary>
        /// _agreement and _clientCode are the two string fields, and both stay null until SetValue
        /// writes them.
        /// </summary>
        private string _agreement;
        private string _clientCode;
        private int _isFut;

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

        public int AgmtId
        {
            get => _agmtId;
            set => _agmtId = value;
        }

        public string Agreement
        {
            get => _agreement;
            set => _agreement = value;
        }

        public string ClientCode
        {
            get => _clientCode;
            set => _clientCode = value;
        }

        public int IsFut
        {
            get => _isFut;
            set => _isFut = value;
        }

        public Table71FortsMmMmAgreementFilterModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table71FortsMmMmAgreementFilterModel(List<FieldMessage> fields)
        {
            // The list is turned into a message so that this constructor can reuse the same
            // SetValue as Parse.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Парсит ответ сервера в модель <see cref="Table71FortsMmMmAgreementFilterModel"/>
        /// </summary>
        /// <param name="mes">Ответ сервера</param>
        /// <param name="fieldsName">Поля из ответа сервера</param>
        public static Table71FortsMmMmAgreementFilterModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var result = new Table71FortsMmMmAgreementFilterModel();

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
            AgmtId = mes.GetInt("agmt_id");
            Agreement = mes.GetString("agreement");
            ClientCode = mes.GetString("client_code");
            // isFut is written in camelCase, unlike the snake_case keys above, and is passed
            // verbatim, so normalising its case would request a different field. Its value is
            // stored as int, not bool.
            IsFut = mes.GetInt("isFut");
        }
    }
}
