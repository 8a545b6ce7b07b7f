using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Terminals.CGate.FortsFutInfoRepl;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Справочник инвесторов. Записи являются обновляемым набором.
    /// </summary>
    public class Table52FortsFutInfoInvestrModel : ViewModelBase
    {
        #region Поля

        /// <summary>
        /// Уникальный номер записи.
        /// </summary>
        private long _replId;

        /// <summary>
        /// Номер последней ревизии записи. Уникален для всего потока, гарантированно монотонен.
        /// </summary>
        private long _replRev;

        /// <summary>
        /// Номер последней транзакции, внесшей изменения в запись до включительно.
        /// </summary>
        private long _replAct;

        /// <summary>
        /// Код br_trade_code клиента
        /// </summary>
        private string _clientCode;

        /// <summary>
        /// Полное или краткое наименование
        /// </summary>
        private string _name;

        /// <summary>
        /// Статус записи
        /// </summary>
        private int _status;

        #endregion //Поля

        #region Свойства

        /// <summary>
        /// Уникальный номер записи.
        /// </summary>
        public long ReplId
        {
            get { return _replId; }
            set
            {
                // Equal values return early so investor bindings refresh only on real changes.
                if (_replId == value) return;
                _replId = value;
                // The expression form keeps the event name tied to the property under renames.
                OnPropertyChanged(() => ReplId);
            }
        }

        /// <summary>
        /// Номер последней ревизии записи. Уникален для всего потока, гарантированно монотонен.
        /// </summary>
        public long ReplRev
        {
            get { return _replRev; }
            set
            {
                // Exact long compare; a repeated revision raises nothing.
                if (_replRev == value) return;
                _replRev = value;
                OnPropertyChanged(() => ReplRev);
            }
        }

        /// <summary>
        /// Номер последней транзакции, внесшей изменения в запись до включительно.
        /// </summary>
        public long ReplAct
        {
            get { return _replAct; }
            set
            {
                // Exact long compare, as for ReplRev.
                if (_replAct == value) return;
                _replAct = value;
                OnPropertyChanged(() => ReplAct);
            }
        }

        /// <summary>
        /// Код br_trade_code клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                // String contents are compared; null to null returns early.
                if (_clientCode == value) return;
                _clientCode = value;
                OnPropertyChanged(() => ClientCode);
            }
        }

        /// <summary>
        /// Полное или краткое наименование
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Null and empty are distinct, so switching between them notifies.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Статус записи
        /// </summary>
        public int Status
        {
            get { return _status; }
            set
            {
                // Any int status is stored without validation.
                if (_status == value) return;
                _status = value;
                OnPropertyChanged(() => Status);
            }
        }

        #endregion //Свойства

        #region Методы

        public Table52FortsFutInfoInvestrModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table52FortsFutInfoInvestrModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор сообщения StreamDataMessage таблица FortsFutInfoInvestrModel.
        /// </summary>
        public static Table52FortsFutInfoInvestrModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table52FortsFutInfoInvestrModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Установка полей объекта Table52FortsFutInfoInvestrModel.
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
                    case "client_code":
                        ClientCode = mes.GetString(field.Index);
                        break;
                    case "name":
                        Name = mes.GetString(field.Index);
                        break;
                    case "status":
                        Status = mes.GetInt(field.Index);
                        break;
                }
            }
        }

        #endregion //Методы
    }
}
