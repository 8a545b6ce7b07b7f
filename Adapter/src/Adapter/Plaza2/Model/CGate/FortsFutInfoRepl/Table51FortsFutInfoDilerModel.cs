using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Terminals.CGate.FortsFutInfoRepl;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Справочник дилеров. Записи являются обновляемым набором.
    /// </summary>
    public class Table51FortsFutInfoDilerModel : ViewModelBase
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
        /// Код дилера
        /// </summary>
        private string _clientCode;

        /// <summary>
        /// Название дилера
        /// </summary>
        private string _name;

        /// <summary>
        /// Код дилера в РТС-карт
        /// </summary>
        private string _telsavelCode;

        /// <summary>
        /// Код для трансфера
        /// </summary>
        private string _transferCode;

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
                // Equal values return early so dealer bindings refresh only on real changes.
                if (_replId == value) return;
                _replId = value;
                // Notification follows the write, so handlers read the new value.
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
        /// Код дилера
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                // String contents are compared, not references; null to null returns early.
                if (_clientCode == value) return;
                _clientCode = value;
                OnPropertyChanged(() => ClientCode);
            }
        }

        /// <summary>
        /// Название дилера
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Null and empty are distinct values here, so switching between them notifies.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Код дилера в РТС-карт
        /// </summary>
        public string TelsavelCode
        {
            get { return _telsavelCode; }
            set
            {
                // Content comparison, as for the other dealer strings.
                if (_telsavelCode == value) return;
                _telsavelCode = value;
                OnPropertyChanged(() => TelsavelCode);
            }
        }

        /// <summary>
        /// Код для трансфера
        /// </summary>
        public string TransferCode
        {
            get { return _transferCode; }
            set
            {
                // Content comparison, as for the other dealer strings.
                if (_transferCode == value) return;
                _transferCode = value;
                OnPropertyChanged(() => TransferCode);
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
                // Any int status is stored; the setter does not validate it.
                if (_status == value) return;
                _status = value;
                OnPropertyChanged(() => Status);
            }
        }

        #endregion //Свойства

        #region Методы

        public Table51FortsFutInfoDilerModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table51FortsFutInfoDilerModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор сообщения StreamDataMessage таблица FortsFutInfoDilerModel.
        /// </summary>
        public static Table51FortsFutInfoDilerModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table51FortsFutInfoDilerModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Установка полей объекта Table51FortsFutInfoDilerModel.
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
                    case "telsavel_code":
                        TelsavelCode = mes.GetString(field.Index);
                        break;
                    case "transfer_code":
                        TransferCode = mes.GetString(field.Index);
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
