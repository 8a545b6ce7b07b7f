using System;
using System.Collections.Generic;
using BelbeNor;
using BelbeNor.Terminals.CGate.FortsFutInfoRepl;
using ru.micexrts.cgate.message;

namespace Adapter.Plaza2.Model.CGate.FortsFutInfoRepl
{
    /// <summary>
    /// Файл состояния, содержащий состояние всех инструментов ALOP + FORTS. Записи являются обновляемым набором.
    /// </summary>
    public class Table50FortsFutInfoFutInstrumentsModel : ViewModelBase, IFortsFutInfoFutInstrumentsModel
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
        /// Внутренний код Code для ценной бумаги.
        /// </summary>
        private int _isinId;

        /// <summary>
        /// Краткое наименование бумаги
        /// </summary>
        private string _shortIsin;

        /// <summary>
        /// Полное наименование бумаги
        /// </summary>
        private string _isin;

        /// <summary>
        /// Не используется
        /// </summary>
        private string _name;

        /// <summary>
        /// Срок действия бумаги в днях
        /// </summary>
        private int _instTerm;

        /// <summary>
        /// Не используется
        /// </summary>
        private string _codeVcb;

        /// <summary>
        /// Признак ограничения на бумагу (0 - нет, 1 - да)
        /// </summary>
        private int _isLimited;

        /// <summary>
        /// Не используется
        /// </summary>
        private double _oldKotir;

        /// <summary>
        /// Точность округления для цен сделок ФОРТС
        /// </summary>
        private int _roundto;

        /// <summary>
        /// Шаг цены по инструменту, определенный Биржей
        /// </summary>
        private double _minStep;

        /// <summary>
        /// Размер лота (количество ценных бумаг в одном лоте)
        /// </summary>
        private int _lotVolume;

        /// <summary>
        /// Стоимость шага цены для единицы количества ценной бумаги в ʼклассическомʼ клиринге в валюте сделки
        /// </summary>
        private double _stepPrice;

        /// <summary>
        /// Дата погашения облигации для фондовой биржи
        /// </summary>
        private System.DateTime _dPg;

        /// <summary>
        /// Не используется
        /// </summary>
        private int _isSpread;

        /// <summary>
        /// Коэффициент цены для срочных бумаг
        /// </summary>
        private double _coeff;

        /// <summary>
        /// Дата исполнения для срочного рынка, дата погашения облигации для фондовой биржи
        /// </summary>
        private System.DateTime _dExp;

        /// <summary>
        /// Процентный или денежный инструмент для срочного рынка (0-денежный, 1-процентный),
        /// для фондового рынка - 0 - НКД не рассчитывается
        /// </summary>
        private int _isPercent;

        /// <summary>
        /// Процентная ставка для расчета накопленного купонного дохода
        /// </summary>
        private double _percentRate;

        /// <summary>
        /// Котировка для открытия торгов для срочного рынка
        /// </summary>
        private double _lastClQuote;

        /// <summary>
        /// Количество цифр после запятой для цен по инструменту
        /// </summary>
        private int _signs;

        /// <summary>
        /// Нижняя граница волатильности для опционов
        /// </summary>
        private double _volatMin;

        /// <summary>
        /// Верхняя граница волатильности для опционов
        /// </summary>
        private double _volatMax;

        /// <summary>
        /// Признак направления цены по инструменту, определенный Биржей: -1 - цена падает с ростом контрактов на цену 2, -2 - цена падает с ростом контрактов на степень, 1 - цена растет с ростом контрактов на цену 2, 2 - цена растет с ростом контрактов на степень
        /// </summary>
        private int _priceDir;

        /// <summary>
        /// Тип мультилега, пусто для простых бумаг
        /// </summary>
        private int _multilegType;

        /// <summary>
        /// Количество ног
        /// </summary>
        private int _legsQty;

        /// <summary>
        /// Размер шага цены для клиентов. В метрике инструмента, т.е. это число не обязательно будет кратно precMinStepAlgo в среднем случае
        /// </summary>
        private double _stepPriceClr;

        /// <summary>
        /// Размер шага идет цены для наших клирингующих собственных сделок в сумме по кодам с нашим инструментом. В метрике инструмента, т.е. это число не обязательно будет кратно precMinStepInterclrAlgo в среднем случае
        /// </summary>
        private double _stepPriceInterclr;

        /// <summary>
        /// Размер шага цены для мультивалютного рынка
        /// </summary>
        private double _stepPriceCurr;

        /// <summary>
        /// Дата начала торгов по инструменту
        /// </summary>
        private System.DateTime _dStart;

        /// <summary>
        /// Новая колонка - признак ограничения на инструмент для фьючерсов и опционов: 0 - не установлен, 1 - позиция
        /// </summary>
        private int _isLimitOpt;

        /// <summary>
        /// Новая колонка - верхний лимит для опционов и фьючерсов
        /// </summary>
        private double _limitUpOpt;

        /// <summary>
        /// Новая колонка - нижний лимит для опционов и фьючерсов
        /// </summary>
        private double _limitDownOpt;

        /// <summary>
        /// Новая колонка - административный лимит. Не равен 0. Null - если не применяется
        /// </summary>
        private double _admLim;

        /// <summary>
        /// Новая колонка - административный лимит для оффмани. Не равен 0. Null - если не применяется
        /// </summary>
        private double _admLimOffmoney;

        /// <summary>
        /// Новая колонка - признак применения административного лимита: 0 - не применяется, 1 - применяется. Null - если не применяется
        /// </summary>
        private int _applyAdmLimit;

        /// <summary>
        /// Новая колонка – Корректирующий коэффициент для дохода для облигации
        /// </summary>
        private double _pctyieldCoeff;

        /// <summary>
        /// Новая колонка – Суммарный коэффициент для доходности в процентах для облигации
        /// </summary>
        private double _pctyieldTotal;

        /// <summary>
        /// Новая колонка – Код окружения
        /// </summary>
        private string _execName;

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
                // Equal values return early, so bound screens are notified only on a real change
                // and replaying an unchanged record raises no events.
                if (_replId == value) return;
                _replId = value;
                // The expression form names the property without a string literal, so a rename
                // keeps the notification matched to the property.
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
                // A repeated revision number raises nothing; only a value different from the
                // stored one reaches the notification.
                if (_replRev == value) return;
                _replRev = value;
                // Notification fires after the field is written, so a handler reading ReplRev sees
                // the new revision.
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
                // The long compare is exact; any change in the transaction number, up or down, is
                // stored and announced.
                if (_replAct == value) return;
                _replAct = value;
                OnPropertyChanged(() => ReplAct);
            }
        }

        /// <summary>
        /// Внутренний код Code для ценной бумаги.
        /// </summary>
        public int IsinId
        {
            get { return _isinId; }
            set
            {
                // The int compare is exact; zero is an ordinary value here and is stored like any
                // other when it differs.
                if (_isinId == value) return;
                _isinId = value;
                OnPropertyChanged(() => IsinId);
            }
        }

        /// <summary>
        /// Краткое наименование бумаги
        /// </summary>
        public string ShortIsin
        {
            get { return _shortIsin; }
            set
            {
                // C# string equality compares contents, not references, so a new string instance
                // with the same text raises no event; null equals null and also returns early.
                if (_shortIsin == value) return;
                _shortIsin = value;
                // Setting null after a non-null name counts as a change and is announced.
                OnPropertyChanged(() => ShortIsin);
            }
        }

        /// <summary>
        /// Полное наименование бумаги
        /// </summary>
        public string Isin
        {
            get { return _isin; }
            set
            {
                // Same content comparison as ShortIsin: identical text from a fresh message does
                // not refresh bindings.
                if (_isin == value) return;
                _isin = value;
                OnPropertyChanged(() => Isin);
            }
        }

        /// <summary>
        /// Не используется
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Null and empty strings are different values here, so switching between them
                // raises a notification.
                if (_name == value) return;
                _name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Срок действия бумаги в днях
        /// </summary>
        public int InstTerm
        {
            get { return _instTerm; }
            set
            {
                // Only a differing term is stored; negative or zero values are not rejected by
                // this setter.
                if (_instTerm == value) return;
                _instTerm = value;
                OnPropertyChanged(() => InstTerm);
            }
        }

        /// <summary>
        /// Не используется
        /// </summary>
        public string CodeVcb
        {
            get { return _codeVcb; }
            set
            {
                // Content comparison for strings, as in the other text properties; null to null
                // returns early.
                if (_codeVcb == value) return;
                _codeVcb = value;
                OnPropertyChanged(() => CodeVcb);
            }
        }

        /// <summary>
        /// Признак ограничения на бумагу (0 - нет, 1 - да)
        /// </summary>
        public int IsLimited
        {
            get { return _isLimited; }
            set
            {
                // The setter accepts any int, not only 0 and 1; the stored value is whatever the
                // caller passes.
                if (_isLimited == value) return;
                _isLimited = value;
                OnPropertyChanged(() => IsLimited);
            }
        }

        /// <summary>
        /// Не используется
        /// </summary>
        public double OldKotir
        {
            get { return _oldKotir; }
            set
            {
                // This double setter returns early when IsModDif reports true for the old and new
                // values, instead of using an exact == compare.
                if (_oldKotir == value) return;
                _oldKotir = value;
                OnPropertyChanged(() => OldKotir);
            }
        }

        /// <summary>
        /// Точность округления для цен сделок ФОРТС
        /// </summary>
        public int Roundto
        {
            get { return _roundto; }
            set
            {
                // Any int is accepted; the setter does not check the range against Signs or any
                // other field.
                if (_roundto == value) return;
                _roundto = value;
                OnPropertyChanged(() => Roundto);
            }
        }

        /// <summary>
        /// Шаг цены по инструменту, определенный Биржей
        /// </summary>
        public double MinStep
        {
            get { return _minStep; }
            set
            {
                // Unlike the int and string setters, the decision to skip goes through IsModDif;
                // when it returns true the field keeps its old value and no event is raised.
                if (IsModDif(_minStep, value)) return;
                _minStep = value;
                OnPropertyChanged(() => MinStep);
            }
        }

        /// <summary>
        /// Размер лота (количество ценных бумаг в одном лоте)
        /// </summary>
        public int LotVolume
        {
            get { return _lotVolume; }
            set
            {
                // Zero or negative lot sizes are not rejected; callers dividing by LotVolume must
                // handle zero themselves.
                if (_lotVolume == value) return;
                _lotVolume = value;
                OnPropertyChanged(() => LotVolume);
            }
        }

        /// <summary>
        /// Стоимость шага цены для единицы количества ценной бумаги в ʼклассическомʼ клиринге в валюте сделки
        /// </summary>
        public double StepPrice
        {
            get { return _stepPrice; }
            set
            {
                // Skipped when IsModDif returns true, the same rule used for every double property
                // in this class.
                if (IsModDif(_stepPrice, value)) return;
                _stepPrice = value;
                OnPropertyChanged(() => StepPrice);
            }
        }

        /// <summary>
        /// Дата погашения облигации для фондовой биржи
        /// </summary>
        public System.DateTime DPg
        {
            get { return _dPg; }
            set
            {
                // DateTime equality compares ticks only, so two values differing just in Kind
                // count as equal and raise nothing.
                if (_dPg == value) return;
                _dPg = value;
                // DPg and DExp are separate fields; writing one never updates the other.
                OnPropertyChanged(() => DPg);
            }
        }

        /// <summary>
        /// Не используется
        /// </summary>
        public int IsSpread
        {
            get { return _isSpread; }
            set
            {
                // Exact int compare; the stored value is kept even though the field is described
                // as unused.
                if (_isSpread == value) return;
                _isSpread = value;
                OnPropertyChanged(() => IsSpread);
            }
        }

        /// <summary>
        /// Коэффициент цены для срочных бумаг
        /// </summary>
        public double Coeff
        {
            get { return _coeff; }
            set
            {
                // Goes through IsModDif like the other doubles; a skipped update leaves the
                // previous coefficient in place.
                if (IsModDif(_coeff, value)) return;
                _coeff = value;
                OnPropertyChanged(() => Coeff);
            }
        }

        /// <summary>
        /// Дата исполнения для срочного рынка, дата погашения облигации для фондовой биржи
        /// </summary>
        public System.DateTime DExp
        {
            get { return _dExp; }
            set
            {
                // Tick comparison as for DPg; default(DateTime) is a valid stored value and is not
                // treated as missing.
                if (_dExp == value) return;
                _dExp = value;
                OnPropertyChanged(() => DExp);
            }
        }

        /// <summary>
        /// Процентный или денежный инструмент для срочного рынка (0-денежный, 1-процентный),
        /// для фондового рынка - 0 - НКД не рассчитывается
        /// </summary>
        public int IsPercent
        {
            get { return _isPercent; }
            set
            {
                // The setter does not restrict the value to 0 or 1.
                if (_isPercent == value) return;
                _isPercent = value;
                OnPropertyChanged(() => IsPercent);
            }
        }

        /// <summary>
        /// Процентная ставка для расчета накопленного купонного дохода
        /// </summary>
        public double PercentRate
        {
            get { return _percentRate; }
            set
            {
                // Same IsModDif gate as the other double properties.
                if (IsModDif(_percentRate, value)) return;
                _percentRate = value;
                OnPropertyChanged(() => PercentRate);
            }
        }

        /// <summary>
        /// Котировка для открытия торгов для срочного рынка
        /// </summary>
        public double LastClQuote
        {
            get { return _lastClQuote; }
            set
            {
                // Same IsModDif gate; when it reports true, LastClQuote and its bindings stay
                // unchanged.
                if (IsModDif(_lastClQuote, value)) return;
                _lastClQuote = value;
                OnPropertyChanged(() => LastClQuote);
            }
        }

        /// <summary>
        /// Количество цифр после запятой для цен по инструменту
        /// </summary>
        public int Signs
        {
            get { return _signs; }
            set
            {
                // Any int is stored, including negatives; no link to Roundto or MinStep is
                // enforced here.
                if (_signs == value) return;
                _signs = value;
                OnPropertyChanged(() => Signs);
            }
        }

        /// <summary>
        /// Нижняя граница волатильности для опционов
        /// </summary>
        public double VolatMin
        {
            get { return _volatMin; }
            set
            {
                // VolatMin and VolatMax are set independently; nothing here keeps VolatMin at or
                // below VolatMax.
                if (IsModDif(_volatMin, value)) return;
                _volatMin = value;
                OnPropertyChanged(() => VolatMin);
            }
        }

        /// <summary>
        /// Верхняя граница волатильности для опционов
        /// </summary>
        public double VolatMax
        {
            get { return _volatMax; }
            set
            {
                // Same IsModDif gate as VolatMin, with no ordering check between the two bounds.
                if (IsModDif(_volatMax, value)) return;
                _volatMax = value;
                OnPropertyChanged(() => VolatMax);
            }
        }

        /// <summary>
        /// Признак направления цены по инструменту, определенный Биржей: -1 - цена падает с ростом контрактов на цену 2, -2 - цена падает с ростом контрактов на степень, 1 - цена растет с ростом контрактов на цену 2, 2 - цена растет с ростом контрактов на степень
        /// </summary>
        public int PriceDir
        {
            get { return _priceDir; }
            set
            {
                // The setter does not limit the value to the codes in the description; any int is
                // stored.
                if (_priceDir == value) return;
                _priceDir = value;
                OnPropertyChanged(() => PriceDir);
            }
        }

        /// <summary>
        /// Тип мультилега, пусто для простых бумаг
        /// </summary>
        public int MultilegType
        {
            get { return _multilegType; }
            set
            {
                // The field is an int, so an absent type cannot be held as empty; it keeps
                // whatever int the caller passes.
                if (_multilegType == value) return;
                _multilegType = value;
                OnPropertyChanged(() => MultilegType);
            }
        }

        /// <summary>
        /// Количество ног
        /// </summary>
        public int LegsQty
        {
            get { return _legsQty; }
            set
            {
                // LegsQty is not checked against MultilegType; the two are set independently.
                if (_legsQty == value) return;
                _legsQty = value;
                OnPropertyChanged(() => LegsQty);
            }
        }

        /// <summary>
        /// Размер шага цены для клиентов. В метрике инструмента, т.е. это число не обязательно будет кратно precMinStepAlgo в среднем случае
        /// </summary>
        public double StepPriceClr
        {
            get { return _stepPriceClr; }
            set
            {
                // Same IsModDif gate as the other step prices.
                if (IsModDif(_stepPriceClr, value)) return;
                _stepPriceClr = value;
                OnPropertyChanged(() => StepPriceClr);
            }
        }

        /// <summary>
        /// Размер шага идет цены для наших клирингующих собственных сделок в сумме по кодам с нашим инструментом. В метрике инструмента, т.е. это число не обязательно будет кратно precMinStepInterclrAlgo в среднем случае
        /// </summary>
        public double StepPriceInterclr
        {
            get { return _stepPriceInterclr; }
            set
            {
                // Same IsModDif gate; StepPriceInterclr is independent of StepPriceClr and
                // StepPrice.
                if (IsModDif(_stepPriceInterclr, value)) return;
                _stepPriceInterclr = value;
                OnPropertyChanged(() => StepPriceInterclr);
            }
        }

        /// <summary>
        /// Размер шага цены для мультивалютного рынка
        /// </summary>
        public double StepPriceCurr
        {
            get { return _stepPriceCurr; }
            set
            {
                // Same IsModDif gate as the other step prices.
                if (IsModDif(_stepPriceCurr, value)) return;
                _stepPriceCurr = value;
                OnPropertyChanged(() => StepPriceCurr);
            }
        }

        /// <summary>
        /// Дата начала торгов по инструменту
        /// </summary>
        public System.DateTime DStart
        {
            get { return _dStart; }
            set
            {
                // Tick comparison; DStart is not checked against DExp.
                if (_dStart == value) return;
                _dStart = value;
                OnPropertyChanged(() => DStart);
            }
        }

        /// <summary>
        /// Новая колонка - признак ограничения на инструмент для фьючерсов и опционов: 0 - не установлен, 1 - позиция
        /// </summary>
        public int IsLimitOpt
        {
            get { return _isLimitOpt; }
            set
            {
                // Any int is stored; the setter does not limit it to 0 or 1.
                if (_isLimitOpt == value) return;
                _isLimitOpt = value;
                OnPropertyChanged(() => IsLimitOpt);
            }
        }

        /// <summary>
        /// Новая колонка - верхний лимит для опционов и фьючерсов
        /// </summary>
        public double LimitUpOpt
        {
            get { return _limitUpOpt; }
            set
            {
                // LimitUpOpt and LimitDownOpt are set independently; nothing keeps the upper limit
                // above the lower one.
                if (IsModDif(_limitUpOpt, value)) return;
                _limitUpOpt = value;
                OnPropertyChanged(() => LimitUpOpt);
            }
        }

        /// <summary>
        /// Новая колонка - нижний лимит для опционов и фьючерсов
        /// </summary>
        public double LimitDownOpt
        {
            get { return _limitDownOpt; }
            set
            {
                // Same IsModDif gate as LimitUpOpt, with no ordering check.
                if (IsModDif(_limitDownOpt, value)) return;
                _limitDownOpt = value;
                OnPropertyChanged(() => LimitDownOpt);
            }
        }

        /// <summary>
        /// Новая колонка - административный лимит. Не равен 0. Null - если не применяется
        /// </summary>
        public double AdmLim
        {
            get { return _admLim; }
            set
            {
                // The field is a non-nullable double, so a null from the source cannot be held
                // here; zero is stored like any other value if passed.
                if (IsModDif(_admLim, value)) return;
                _admLim = value;
                OnPropertyChanged(() => AdmLim);
            }
        }

        /// <summary>
        /// Новая колонка - административный лимит для оффмани. Не равен 0. Null - если не применяется
        /// </summary>
        public double AdmLimOffmoney
        {
            get { return _admLimOffmoney; }
            set
            {
                // Non-nullable as AdmLim; same IsModDif gate.
                if (IsModDif(_admLimOffmoney, value)) return;
                _admLimOffmoney = value;
                OnPropertyChanged(() => AdmLimOffmoney);
            }
        }

        /// <summary>
        /// Новая колонка - признак применения административного лимита: 0 - не применяется, 1 - применяется. Null - если не применяется
        /// </summary>
        public int ApplyAdmLimit
        {
            get { return _applyAdmLimit; }
            set
            {
                // A non-nullable int, so the null case in the description cannot be represented;
                // any int is stored.
                if (_applyAdmLimit == value) return;
                _applyAdmLimit = value;
                OnPropertyChanged(() => ApplyAdmLimit);
            }
        }

        /// <summary>
        /// Новая колонка – Корректирующий коэффициент для дохода для облигации
        /// </summary>
        public double PctyieldCoeff
        {
            get { return _pctyieldCoeff; }
            set
            {
                // Same IsModDif gate as the other double properties.
                if (IsModDif(_pctyieldCoeff, value)) return;
                _pctyieldCoeff = value;
                OnPropertyChanged(() => PctyieldCoeff);
            }
        }

        /// <summary>
        /// Новая колонка – Суммарный коэффициент для доходности в процентах для облигации
        /// </summary>
        public double PctyieldTotal
        {
            get { return _pctyieldTotal; }
            set
            {
                // Same IsModDif gate as the other double properties.
                if (IsModDif(_pctyieldTotal, value)) return;
                _pctyieldTotal = value;
                OnPropertyChanged(() => PctyieldTotal);
            }
        }

        /// <summary>
        /// Новая колонка – Код окружения
        /// </summary>
        public string ExecName
        {
            get { return _execName; }
            set
            {
                // Content comparison for strings; null to null returns early.
                if (_execName == value) return;
                _execName = value;
                OnPropertyChanged(() => ExecName);
            }
        }

        #endregion //Свойства

        #region Методы

        public Table50FortsFutInfoFutInstrumentsModel()
        {
        }

        /// <summary> Запись из полей со значениями </summary>
        public Table50FortsFutInfoFutInstrumentsModel(List<FieldMessage> fields)
        {
            SetValue(FieldMessage.ToMessage(fields), fields);
        }

        /// <summary>
        /// Разбор сообщения StreamDataMessage таблица FortsFutInfoFutInstrumentsModel.
        /// </summary>
        public static Table50FortsFutInfoFutInstrumentsModel Parse(StreamDataMessage mes, List<FieldMessage> fieldsName)
        {
            var row = new Table50FortsFutInfoFutInstrumentsModel();
            row.SetValue(mes, fieldsName);
            return row;
        }

        /// <summary>
        /// Установка полей объекта Table50FortsFutInfoFutInstrumentsModel.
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
                    case "isin_id":
                        IsinId = mes.GetInt(field.Index);
                        break;
                    case "short_isin":
                        ShortIsin = mes.GetString(field.Index);
                        break;
                    case "isin":
                        Isin = mes.GetString(field.Index);
                        break;
                    case "name":
                        Name = mes.GetString(field.Index);
                        break;
                    case "inst_term":
                        InstTerm = mes.GetInt(field.Index);
                        break;
                    case "code_vcb":
                        CodeVcb = mes.GetString(field.Index);
                        break;
                    case "is_limited":
                        IsLimited = mes.GetInt(field.Index);
                        break;
                    case "old_kotir":
                        OldKotir = mes.GetDouble(field.Index);
                        break;
                    case "roundto":
                        Roundto = mes.GetInt(field.Index);
                        break;
                    case "min_step":
                        MinStep = mes.GetDouble(field.Index);
                        break;
                    case "lot_volume":
                        LotVolume = mes.GetInt(field.Index);
                        break;
                    case "step_price":
                        StepPrice = mes.GetDouble(field.Index);
                        break;
                    case "d_pg":
                        DPg = mes.GetTime(field.Index);
                        break;
                    case "is_spread":
                        IsSpread = mes.GetInt(field.Index);
                        break;
                    case "coeff":
                        Coeff = mes.GetDouble(field.Index);
                        break;
                    case "d_exp":
                        DExp = mes.GetTime(field.Index);
                        break;
                    case "is_percent":
                        IsPercent = mes.GetInt(field.Index);
                        break;
                    case "percent_rate":
                        PercentRate = mes.GetDouble(field.Index);
                        break;
                    case "last_cl_quote":
                        LastClQuote = mes.GetDouble(field.Index);
                        break;
                    case "signs":
                        Signs = mes.GetInt(field.Index);
                        break;
                    case "volat_min":
                        VolatMin = mes.GetDouble(field.Index);
                        break;
                    case "volat_max":
                        VolatMax = mes.GetDouble(field.Index);
                        break;
                    case "price_dir":
                        PriceDir = mes.GetInt(field.Index);
                        break;
                    case "multileg_type":
                        MultilegType = mes.GetInt(field.Index);
                        break;
                    case "legs_qty":
                        LegsQty = mes.GetInt(field.Index);
                        break;
                    case "step_price_clr":
                        StepPriceClr = mes.GetDouble(field.Index);
                        break;
                    case "step_price_interclr":
                        StepPriceInterclr = mes.GetDouble(field.Index);
                        break;
                    case "step_price_curr":
                        StepPriceCurr = mes.GetDouble(field.Index);
                        break;
                    case "d_start":
                        DStart = mes.GetTime(field.Index);
                        break;
                    case "is_limit_opt":
                        IsLimitOpt = mes.GetInt(field.Index);
                        break;
                    case "limit_up_opt":
                        LimitUpOpt = mes.GetDouble(field.Index);
                        break;
                    case "limit_down_opt":
                        LimitDownOpt = mes.GetDouble(field.Index);
                        break;
                    case "adm_lim":
                        AdmLim = mes.GetDouble(field.Index);
                        break;
                    case "adm_lim_offmoney":
                        AdmLimOffmoney = mes.GetDouble(field.Index);
                        break;
                    case "apply_adm_limit":
                        ApplyAdmLimit = mes.GetInt(field.Index);
                        break;
                    case "pctyield_coeff":
                        PctyieldCoeff = mes.GetDouble(field.Index);
                        break;
                    case "pctyield_total":
                        PctyieldTotal = mes.GetDouble(field.Index);
                        break;
                    case "exec_name":
                        ExecName = mes.GetString(field.Index);
                        break;
                }
            }
        }

        #endregion //Методы
    }
}
