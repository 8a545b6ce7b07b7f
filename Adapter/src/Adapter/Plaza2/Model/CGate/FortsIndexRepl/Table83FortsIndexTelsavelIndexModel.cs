/*
 * Holds one replicated row of index values as a bindable object whose properties report changes
 * through OnPropertyChanged from the base class. A row is filled in one of two ways: the
 * constructor that takes a field list first turns that list into a stream message with
 * FieldMessage.ToMessage, while the static Parse reads a StreamDataMessage that has already been
 * received. Both paths end in SetValue, which walks the field descriptors. Each descriptor's Num
 * chooses a property and its Index picks the value from the message. Decimal columns carrying the
 * library's null decimal marker become double.NaN, so readers must test them with double.IsNaN
 * rather than compare them to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.micexrts.cgate.message;

// ReSharper disable once CheckNamespace
namespace Adapter.Plaza2.Model.CGate.FortsIndexRepl
{
    /// <summary>
    /// Индексы TELSAVEL КЗ (таблица telsavel_index.index_log)
    /// </summary>
    public class Table83FortsIndexTelsavelIndexModel : BelbeNor.ViewModelBase
    {
        /// <summary>
        /// These replication bookkeeping fields are filled from field numbers 0, 1 and 2. They stay
        /// at zero until SetValue sees those numbers.
        /// </summary>
        private long _replId;
        private long _replRev;
        private long _replAct;
        private string _name;
        /// <summary>
        /// Stays at default(DateTime), which is DateTime.MinValue, when the incoming field list has
        /// no entry with number 4.
        /// </summary>
        private DateTime _moment;
        /// <summary>
        /// The double fields from here down hold double.NaN when the source column carried the null
        /// decimal marker. They hold 0 when their field number never appeared.
        /// </summary>
        private double _value;
        private double _prevCloseValue;
        private double _openValue;
        private double _maxValue;
        private double _minValue;
        private double _usdRate;
        private double _cap;
        private double _volume;


        /// <summary>
        /// Идентификатор записи репликации
        /// </summary>
        public long ReplId
        {
            get => _replId;
            set
            {
                // The early return skips both the store and the notification when the value has
                // not changed, so bindings refresh only on real edits.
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
        /// Наименование индекса
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                // String == compares contents, so a different string instance with the same text
                // raises no notification. Assigning null over null also returns early.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Время расчета значения
        /// </summary>
        public DateTime Moment
        {
            get => _moment;
            set
            {
                if (_moment == value) return;
                _moment = value;
                OnPropertyChanged(nameof(Moment));
            }
        }

        /// <summary>
        /// Значение индекса
        /// </summary>
        public double Value
        {
            get => _value;
            set
            {
                // For doubles the check uses ==, and NaN never equals itself. Assigning NaN to a
                // property that already holds NaN therefore passes the check, stores it again and
                // raises the notification every time.
                if (_value == value) return;
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Значение индекса на закрытие предыдущей сессии
        /// </summary>
        public double PrevCloseValue
        {
            get => _prevCloseValue;
            set
            {
                if (_prevCloseValue == value) return;
                _prevCloseValue = value;
                OnPropertyChanged(nameof(PrevCloseValue));
            }
        }

        /// <summary>
        /// Открывающее значение индекса
        /// </summary>
        public double OpenValue
        {
            get => _openValue;
            set
            {
                if (_openValue == value) return;
                _openValue = value;
                OnPropertyChanged(nameof(OpenValue));
            }
        }

        /// <summary>
        /// Максимальное значение индекса
        /// </summary>
        public double MaxValue
        {
            get => _maxValue;
            set
            {
                if (_maxValue == value) return;
                _maxValue = value;
                OnPropertyChanged(nameof(MaxValue));
            }
        }

        /// <summary>
        /// Минимальное значение индекса
        /// </summary>
        public double MinValue
        {
            get => _minValue;
            set
            {
                if (_minValue == value) return;
                _minValue = value;
                OnPropertyChanged(nameof(MinValue));
            }
        }

        /// <summary>
        /// Значение курса USD
        /// </summary>
        public double UsdRate
        {
            get => _usdRate;
            set
            {
                if (_usdRate == value) return;
                _usdRate = value;
                OnPropertyChanged(nameof(UsdRate));
            }
        }

        /// <summary>
        /// Капитализация
        /// </summary>
        public double Cap
        {
            get => _cap;
            set
            {
                if (_cap == value) return;
                _cap = value;
                OnPropertyChanged(nameof(Cap));
            }
        }

        /// <summary>
        /// Объем торгов
        /// </summary>
        public double Volume
        {
            get => _volume;
            set
            {
                if (_volume == value) return;
                _volume = value;
                OnPropertyChanged(nameof(Volume));
            }
        }

        /// <summary>
        /// Leaves every property at its default. Parse uses this instance and then fills it through
        /// SetValue.
        /// </summary>
        public Table83FortsIndexTelsavelIndexModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table83FortsIndexTelsavelIndexModel(List<FieldMessage> fields)
        {
            // ToMessage builds a message from the same list that is then passed as the
            // descriptors. Each descriptor's Index must therefore point at its own value inside
            // that built message.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор значений из потока
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        /// <returns></returns>
        public static Table83FortsIndexTelsavelIndexModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A fresh instance per call means that fields whose numbers are absent from fieldsName
            // keep their defaults rather than values from an earlier row.
            var model = new Table83FortsIndexTelsavelIndexModel();
            model.SetValue(mes, fieldsName);
            return model;
        }
        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // An empty list leaves the model untouched, and a null list throws
            // NullReferenceException at the foreach. If two descriptors share a Num, the later one
            // wins, after both have raised notifications.
            foreach (var item in fieldsName)
            {
                // Num selects the target property and Index selects which message field to read.
                // Numbers without a case are skipped silently.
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
                        Name = mes.Field(item.Index).Value;
                        break;
                    case 4:
                        // Assigned without .Value, so it relies on the field object's own
                        // conversion to DateTime.
                        Moment = mes.Field(item.Index);
                        break;
                    case 5:
                        // The field is read twice: first its Value is compared with csNullDecimal,
                        // then the field itself is converted to double. A null-marked value
                        // therefore gives NaN, and any other value gives the converted number.
                        Value = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 6:
                        PrevCloseValue = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 7:
                        OpenValue = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 8:
                        MaxValue = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 9:
                        MinValue = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 10:
                        UsdRate = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 12:
                        Cap = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 13:
                        Volume = mes.Field(item.Index).Value == ru.micexrts.cgate.Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                }
            }
        }
    }
}
