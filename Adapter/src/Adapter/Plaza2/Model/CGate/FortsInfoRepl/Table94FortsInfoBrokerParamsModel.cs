/*
 * Turns one replicated row of broker limits into a bindable object whose setters notify through
 * OnPropertyChanged only on real changes. Input comes either as a FieldMessage list, which the
 * constructor converts with FieldMessage.ToMessage, or as a StreamDataMessage passed to Parse.
 * Both routes call SetValue. No column here is decimal, so there is no conversion of a null marker
 * to NaN: each of field numbers 0 to 6 copies the field's Value directly into its property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ru.micexrts.cgate.message;
using Message = ru.micexrts.cgate.Message;

// ReSharper disable once CheckNamespace
namespace Adapter.Plaza2.Model.CGate.FortsInfoRepl
{
    /// <summary>
    /// Брокерские лимиты рынка (таблица FORTS_INFO.broker_params)
    /// </summary>
    public class Table94FortsInfoBrokerParamsModel : BelbeNor.ViewModelBase
    {
        private long _replId;
        private long _replRev;
        private long _replAct;
        /// <summary>
        /// The broker and clearing codes are strings and remain null when fields 3 or 4 are missing
        /// from the descriptor list.
        /// </summary>
        private string _brokerCode;
        private string _codeVcb;
        /// <summary>
        /// The limit and the used limit are separate ints, and nothing here checks that the used
        /// amount stays within the limit.
        /// </summary>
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
                // An unchanged value returns before the store, so no notification is raised for
                // it.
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
        /// Код брокера
        /// </summary>
        public string BrokerCode
        {
            get => _brokerCode;
            set
            {
                // Strings equal by content return early, so a re-sent identical broker code raises
                // no notification.
                if (_brokerCode == value) return;
                _brokerCode = value;
                OnPropertyChanged(nameof(BrokerCode));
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
        /// Bare instance that Parse fills afterwards through SetValue.
        /// </summary>
        public Table94FortsInfoBrokerParamsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table94FortsInfoBrokerParamsModel(List<FieldMessage> fields)
        {
            // Values are read from the message built out of this same list, with each descriptor's
            // Index pointing into it.
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор значений из потока
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="fieldsName"></param>
        /// <returns></returns>
        public static Table94FortsInfoBrokerParamsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A new model per call keeps the defaults, 0 or null, for any number not present in
            // fieldsName.
            var model = new Table94FortsInfoBrokerParamsModel();
            model.SetValue(mes, fieldsName);
            return model;
        }

        private void SetValue(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            // A null list throws at the foreach. Duplicate numbers are applied in order, so the
            // last one wins.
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
                        BrokerCode = mes.Field(item.Index).Value;
                        break;
                    case 4:
                        CodeVcb = mes.Field(item.Index).Value;
                        break;
                    case 5:
                        // Assigned straight from Value. An absent entry leaves the property at 0,
                        // which cannot be told apart from a real zero limit.
                        LimitSpotSell = mes.Field(item.Index).Value;
                        break;
                    case 6:
                        UsedLimitSpotSell = mes.Field(item.Index).Value;
                        break;
                }
            }
        }
    }
}
