/*
 * Maps one replicated row of option parameters onto a bindable object. Each property setter stores
 * the new value and calls OnPropertyChanged only when it differs from the current one. Rows arrive
 * either as a FieldMessage list, which the constructor turns into a message with
 * FieldMessage.ToMessage, or as a StreamDataMessage handed to the static Parse. Both routes feed
 * SetValue, which dispatches on each descriptor's Num. Text and integer columns are copied
 * straight from the field's Value, while price and margin columns go through a check that turns
 * the library's null decimal marker into double.NaN.
 */
using System.Collections.Generic;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.Message;

// ReSharper disable once CheckNamespace
namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Параметры для опционов (таблица FORTS_INFO.information_OPTIONS_PARAMS)
    /// </summary>
    public class Table93FortsInfoOptionsParamsModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// Isin and IsinBase are strings and stay null until field numbers 3 and 5 are present.
        /// </summary>
        private string _isin;
        private int _isinId;
        private string _isinBase;
        /// <summary>
        /// Strike, SettlPrice and the three margin fields can hold double.NaN, which compares
        /// unequal to every number. Any sort or comparison over them must handle NaN explicitly.
        /// </summary>
        private double _strike;
        /// <summary>
        /// OptType is kept as the raw integer from field 7, with no mapping to named option kinds.
        /// </summary>
        private int _optType;
        private double _settlPrice;
        private double _baseGoSell;
        private double _synthBaseGo;
        private double _baseGoBuy;


        /// <summary>
        /// Идентификатор записи репликации
        /// </summary>
        public long ReplId
        {
            get => _replId;
            set
            {
                // Skipping equal values stops repeated updates with identical data from raising
                // change notifications.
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
        /// ISIN код контракта
        /// </summary>
        public string Isin
        {
            get => _isin;
            set
            {
                if (_isin == value) return;
                _isin = value;
                OnPropertyChanged(nameof(Isin));
            }
        }

        /// <summary>
        /// Уникальный идентификатор контракта в торговой системе (ISIN_ID)
        /// </summary>
        public int IsinId
        {
            get => _isinId;
            set
            {
                if (_isinId == value) return;
                _isinId = value;
                OnPropertyChanged(nameof(IsinId));
            }
        }

        /// <summary>
        /// ISIN базового контракта
        /// </summary>
        public string IsinBase
        {
            get => _isinBase;
            set
            {
                if (_isinBase == value) return;
                _isinBase = value;
                OnPropertyChanged(nameof(IsinBase));
            }
        }

        /// <summary>
        /// Страйковая цена опциона
        /// </summary>
        public double Strike
        {
            get => _strike;
            set
            {
                // Once NaN is stored, this check never succeeds for another NaN, so re-applying a
                // null strike raises the notification again.
                if (_strike == value) return;
                _strike = value;
                OnPropertyChanged(nameof(Strike));
            }
        }

        /// <summary>
        /// Тип опциона
        /// </summary>
        public int OptType
        {
            get => _optType;
            set
            {
                if (_optType == value) return;
                _optType = value;
                OnPropertyChanged(nameof(OptType));
            }
        }

        /// <summary>
        /// Цена расчета опционной премии
        /// </summary>
        public double SettlPrice
        {
            get => _settlPrice;
            set
            {
                if (_settlPrice == value) return;
                _settlPrice = value;
                OnPropertyChanged(nameof(SettlPrice));
            }
        }

        /// <summary>
        /// ГО по базовому активу (Продажа)
        /// </summary>
        public double BaseGoSell
        {
            get => _baseGoSell;
            set
            {
                if (_baseGoSell == value) return;
                _baseGoSell = value;
                OnPropertyChanged(nameof(BaseGoSell));
            }
        }

        /// <summary>
        /// Синтетическое ГО по базовому активу
        /// </summary>
        public double SynthBaseGo
        {
            get => _synthBaseGo;
            set
            {
                if (_synthBaseGo == value) return;
                _synthBaseGo = value;
                OnPropertyChanged(nameof(SynthBaseGo));
            }
        }

        /// <summary>
        /// ГО по базовому активу (Покупка)
        /// </summary>
        public double BaseGoBuy
        {
            get => _baseGoBuy;
            set
            {
                if (_baseGoBuy == value) return;
                _baseGoBuy = value;
                OnPropertyChanged(nameof(BaseGoBuy));
            }
        }

        /// <summary>
        /// Parameterless instance that Parse creates before SetValue fills it.
        /// </summary>
        public Table93FortsInfoOptionsParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table93FortsInfoOptionsParamsModel(List<FieldMessage> fields)
        {
            // The same list serves as both the data source and the descriptor list, so after
            // ToMessage each descriptor's Index must address its own value.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор значений из потока
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        /// <returns></returns>
        public static Table93FortsInfoOptionsParamsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Starting from a new instance means that absent field numbers leave default values
            // rather than values from a previous row.
            var model = new Table93FortsInfoOptionsParamsModel();
            model.SetValue(mes, fieldsName);
            return model;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // Descriptors are applied in list order, so a later duplicate Num overwrites an
            // earlier one. An empty list changes nothing, and a null list throws here.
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
                        Isin = mes.Field(item.Index).Value;
                        break;
                    case 4:
                        // IsinId takes the field's Value straight into an int property, with no
                        // null-marker check unlike the decimal columns.
                        IsinId = mes.Field(item.Index).Value;
                        break;
                    case 5:
                        IsinBase = mes.Field(item.Index).Value;
                        break;
                    case 6:
                        // The null decimal marker gives NaN. Any other value is the field itself
                        // converted to double, read a second time from the message.
                        Strike = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 7:
                        OptType = mes.Field(item.Index).Value;
                        break;
                    case 8:
                        SettlPrice = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 9:
                        BaseGoSell = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 10:
                        SynthBaseGo = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                    case 11:
                        // Field 11 is the last mapped number. Descriptors with higher or unknown
                        // numbers match no case and are skipped.
                        BaseGoBuy = mes.Field(item.Index).Value == Message.csNullDecimal ? double.NaN : mes.Field(item.Index);
                        break;
                }
            }
        }
    }
}
