/*
 * Builds a bindable object from one replicated row of client parameters, with setters that store a
 * value and call OnPropertyChanged only when it changes. The constructor that takes a FieldMessage
 * list converts it with FieldMessage.ToMessage, while Parse starts from a StreamDataMessage. Both
 * then run SetValue, which matches each descriptor's Num to a property and reads the value at its
 * Index. Only CoeffGo is decimal and has the null marker mapped to double.NaN. The codes and the
 * two spot limits are copied from the field's Value as they are.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.Message;

// ReSharper disable once CheckNamespace
namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Параметры клиентов (таблица FORTS_INFO.client_params)
    /// </summary>
    public class Table95FortsInfoClientParamsModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// The client and clearing codes stay null until fields 3 and 4 are applied.
        /// </summary>
        private string _clientCode;
        private string _codeVcb;
        /// <summary>
        /// Holds NaN when the source carried the null decimal marker and 0 when field 5 was never
        /// sent, so the two cases can be told apart.
        /// </summary>
        private double _coeffGo;
        private int _limitSpotSell;
        private int _usedLimitSpotSell;


        /// <summary>
        /// Идентификатор записи репликации
        /// </summary>
        public long ReplId
        {
            get => _replId;
            set
            {
                // Equal values return early, so only actual changes reach OnPropertyChanged.
                if (_replId == value) return;
                _replId = value;
                OnPropertyChanged(nameof(ReplId));
            }
        }

        /// <summary>
        /// Номер редакции записи
        /// </summary>
        public long ReplRev
        {
            get => _replRev;
            set
            {
                if (_replRev == value) return;
                _replRev = value;
                OnPropertyChanged(nameof(ReplRev));
            }
        }

        /// <summary>
        /// Признак удаления записи
        /// </summary>
        public long ReplAct
        {
            get => _replAct;
            set
            {
                if (_replAct == value) return;
                _replAct = value;
                OnPropertyChanged(nameof(ReplAct));
            }
        }

        /// <summary>
        /// Код клиента
        /// </summary>
        public string ClientCode
        {
            get => _clientCode;
            set
            {
                if (_clientCode == value) return;
                _clientCode = value;
                OnPropertyChanged(nameof(ClientCode));
            }
        }

        /// <summary>
        /// Код участника клиринга
        /// </summary>
        public string CodeVcb
        {
            get => _codeVcb;
            set
            {
                if (_codeVcb == value) return;
                _codeVcb = value;
                OnPropertyChanged(nameof(CodeVcb));
            }
        }

        /// <summary>
        /// Коэффициент ГО
        /// </summary>
        public double CoeffGo
        {
            get => _coeffGo;
            set
            {
                // Because NaN is never equal to NaN, storing NaN again passes this check and fires
                // a notification each time.
                if (_coeffGo == value) return;
                _coeffGo = value;
                OnPropertyChanged(nameof(CoeffGo));
            }
        }

        /// <summary>
        /// Лимит открытой позиции по спотовым инструментам на продажу
        /// </summary>
        public int LimitSpotSell
        {
            get => _limitSpotSell;
            set
            {
                if (_limitSpotSell == value) return;
                _limitSpotSell = value;
                OnPropertyChanged(nameof(LimitSpotSell));
            }
        }

        /// <summary>
        /// Использованный лимит открытой позиции по спотовым инструментам на продажу
        /// </summary>
        public int UsedLimitSpotSell
        {
            get => _usedLimitSpotSell;
            set
            {
                if (_usedLimitSpotSell == value) return;
                _usedLimitSpotSell = value;
                OnPropertyChanged(nameof(UsedLimitSpotSell));
            }
        }

        /// <summary>
        /// Default instance that Parse fills through SetValue.
        /// </summary>
        public Table95FortsInfoClientParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table95FortsInfoClientParamsModel(List<FieldMessage> fields)
        {
            // Data and descriptors come from the same list, so the Index values must match
            // positions in the message that ToMessage builds from it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор значений из потока
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        /// <returns></returns>
        public static Table95FortsInfoClientParamsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A fresh instance per row means unmatched numbers keep 0 or null.
            var model = new Table95FortsInfoClientParamsModel();
            model.SetValue(mes, fieldsName);
            return model;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Descriptors are handled in list order. An empty list leaves the defaults in place,
            // and a null list throws.
            foreach (var item in fieldsName)
            {
                switch (item.Num)
                {
                    case 0:
                        ReplId = mes.Field(item.Index).Value;
                        break;
                    case 1:
                        ReplRev = mes.Field(item.Index).Value;
                        break;
                    case 2:
                        ReplAct = mes.Field(item.Index).Value;
                        break;
                    case 3:
                        ClientCode = mes.Field(item.Index).Value;
                        break;
                    case 4:
                        CodeVcb = mes.Field(item.Index).Value;
                        break;
                    case 5:
                        // The Value is compared with csNullDecimal, and only a non-null field is
                        // converted to double.
                        CoeffGo = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 6:
                        LimitSpotSell = mes.Field(item.Index).Value;
                        break;
                    case 7:
                        // Field 7 is the highest mapped number, and other numbers fall through the
                        // switch without effect.
                        UsedLimitSpotSell = mes.Field(item.Index).Value;
                        break;
                }
            }
        }
    }
}
