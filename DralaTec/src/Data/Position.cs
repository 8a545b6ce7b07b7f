namespace DralaTec.Data
{
    using System;

    using BelbeNor.BaseClass;
    using BelbeNor.Config;

    using Model;
    using Model.Interfaces;
    using System.Xml.Serialization;
    using BelbeNor;

    /// <summary>
    /// Позиция
    /// </summary>
    public class Position : ViewModelBase, IPosition
    {
            #region Поля

            /// <summary>
            /// Закрыт полностью
            /// </summary>
            private bool pm;

            /// <summary>
            /// Удален
            /// </summary>
            private bool pn;

            /// <summary>
            /// Текст от транзакции открытия
            /// </summary>
            private string po;

            /// <summary>
            /// Текст от транзакции закрытия
            /// </summary>
            private string pp;

            /// <summary>
            /// Основная позиция
            /// </summary>
            private double _pos;

            /// <summary>
            /// Вход и выход из позиции идет в реале
            /// </summary>
            private bool _isReal;

            /// <summary>
            /// Размер открытой части. Когда полностью исполнена заявка на вход в сделку, значение будет равно параметру лота
            /// </summary>
            private double _quantityOpen;

            /// <summary>
            /// Размер закрытой части. Когда полностью исполнена заявка на выход из сделки, значение будет равно параметру лота
            /// </summary>
            private double _quantityClose;

            /// <summary>
            /// Признак того, что позиция является длинной
            /// </summary>
            private bool _isLong;

            /// <summary>
            /// Признак того, что позиция является короткой
            /// </summary>
            private bool _isShort;

            /// <summary>
            /// Цена безубыточности по которой не определен выход из позиции
            /// </summary>
            private double _priceBreakEven;

            /// <summary>
            /// Код бумаги.
            /// </summary>
            private string _symbol;

            /// <summary>
            /// Класс кода инструмента.
            /// </summary>
            private string _classCode;

            /// <summary>
            /// Комментарий
            /// </summary>
            private string _info;

            /// <summary>
            /// Время входа на бирже
            /// </summary>
            private DateTime _entryTime;

            /// <summary>
            /// Время входа по местному
            /// </summary>
            private DateTime _entryTimeLocal;

            /// <summary>
            /// Бар на котором вход
            /// </summary>
            private int _entryBar;

            /// <summary>
            /// Цена входа (по ней произошла первая позиция!)
            /// </summary>
            private double _entryPrice;

            /// <summary>
            /// Имя сигнала на входе
            /// </summary>
            private string _entryNameSignal;

            /// <summary>
            /// Статус входа (будет меняться с исполнения на исполнен)
            /// </summary>
            private bool _entryIsActive;

            /// <summary>
            /// Время выхода
            /// </summary>
            private DateTime _exitTime;

            /// <summary>
            /// Время выхода по местному
            /// </summary>
            private DateTime _exitTimeLocal;

            /// <summary>
            /// Бар выхода
            /// </summary>
            private int _exitBar;

            /// <summary>
            /// Цена выхода (по ней произошла выход из позиции!)
            /// </summary>
            private double _exitPrice;

            /// <summary>
            /// Имя сигнала на выходе
            /// </summary>
            private string _exitNameSignal;

            /// <summary>
            /// Статус выхода (будет меняться с исполнения на исполнен)
            /// </summary>
            private bool _exitIsActive;

            /// <summary>
            /// Статистика по сделке
            /// </summary>
            private IStatisticDeal _statistic;

            #endregion

            #region Свойства

            /// <summary>
            /// Чтение/запись признака, что позиция закрылась
            /// </summary>
            [XmlIgnore]
            public bool IsClearPos
            {
                // Also excluded from XML, so a reloaded position reads false here even if it was
                // closed when saved.
                get { return this.pm; }
                set { this.pm = value; }
            }

            /// <summary>
            /// Чтение/запись признака, что позиция была удалена
            /// </summary>
            [XmlIgnore]
            public bool IsDelPos
            {
                get { return this.pn; }
                set { this.pn = value; }
            }

            /// <summary>
            /// Excluded from XML serialization together with IsClearPos and IsDelPos, so these
            /// values come back at their defaults after a save and load.
            /// </summary>
            [XmlIgnore]
            public string Account { get; set; }

            [XmlIgnore]
            public string ClientCode { get; set; }

            public IStatisticDeal Statistic
            {
                get { return this._statistic; }
                set { this._statistic = value; }
            }

            /// <summary>
            /// Коментарий от транзакции
            /// </summary>
            public string Info
            {
                get { return this._info; }
                set { this._info = value; }
            }

            /// <summary>
            /// Вход и выход из позиции идет в реале
            /// </summary>
            public bool IsReal
            {
                get { return this._isReal; }
                set { this._isReal = value; }
            }

            /// <summary>
            /// Цена безубыточности по которой не определен выход из позиции
            /// </summary>
            public double PriceBreakEven
            {
                get { return this._priceBreakEven; }
                set { this._priceBreakEven = value; }
            }
            
            /// <summary>
            /// Размер открытой части. Когда полностью исполнена заявка на вход в сделку, значение будет равно параметру лота
            /// </summary>
            public double QuantityOpen
            {
                // Grows toward the lot size as the entry order fills; compare with the lot to tell
                // a partial entry from a complete one.
                get { return this._quantityOpen; }
                set { this._quantityOpen = value; }
            }

            /// <summary>
            /// Размер закрытой части. Когда полностью исполнена заявка на выход из сделки, значение будет равно параметру лота
            /// </summary>
            public double QuantityClose
            {
                get { return this._quantityClose; }
                set { this._quantityClose = value; }
            }

            /// <summary>
            /// Код бумаги.
            /// </summary>
            public string Symbol
            {
                get { return this._symbol; }
                set { this._symbol = value; }
            }

            /// <summary>
            /// Класс кода инструмента.
            /// </summary>
            public string ClassCode
            {
                get { return this._classCode; }
                set { this._classCode = value; }
            }

            /// <summary>
            /// Позиция
            /// </summary>
            public double Pos
            {
                // Kept separately from QuantityOpen and QuantityClose; nothing here ties the three
                // together, so callers keep them consistent.
                get { return this._pos; }

                set { this._pos = value; }
            }

            /// <summary>
            /// Признак того, что позиция является длинной
            /// </summary>
            public bool IsLong
            {
                // IsLong and IsShort are independent flags; nothing here stops both, or neither,
                // from being true.
                get { return this._isLong; }

                set { this._isLong = value; }
            }

            /// <summary>
            /// Признак того, что позиция является короткой
            /// </summary>
            public bool IsShort
            {
                get { return this._isShort; }

                set { this._isShort = value; }
            }



            /// <summary>
            /// Статус входа позиции
            /// </summary>
            public CfgBelbeNor.EnumStatusOrders EntryOrderStatus
            {
                // Status is derived only from EntryPrice and EntryIsActive: a positive price with
                // no active order gives Executed, an active order gives Unknown once partly filled
                // and Active before any fill, and a zero or negative price with no active order
                // gives Canceled.
                get
                {
                    // A price of exactly zero counts as "not filled", so an entry filled at zero
                    // would read as Canceled once the order stops being active.
                    if (this.EntryPrice > 0)
                    {
                        // While the entry order is still working, a partial fill already sets a
                        // price, so the status stays Unknown until EntryIsActive is cleared.
                        if (this.EntryIsActive)
                        {
                            return CfgBelbeNor.EnumStatusOrders.Unknown;
                        }

                        return CfgBelbeNor.EnumStatusOrders.Executed;
                    }

                    if (this.EntryIsActive)
                    {
                        return CfgBelbeNor.EnumStatusOrders.Active;
                    }

                    return CfgBelbeNor.EnumStatusOrders.Canceled;
                }

                // The setter discards the value so the property stays computed; assigning it, for
                // example during deserialization, has no effect.
                set { return; }
            }

            /// <summary>
            /// Активен ли вход в позицию
            /// </summary>
            public bool EntryIsActive
            {
                get { return this._entryIsActive; }

                set { this._entryIsActive = value; }
            }

            /// <summary>
            /// Бар входа в позицию
            /// </summary>
            public int EntryBar
            {
                get { return this._entryBar; }

                set
                {
                    // Field is assigned before OnPropertyChanged so listeners reading EntryBar in
                    // the handler see the new value.
                    this._entryBar = value;

                    // Only EntryBar and EntryTime raise change notifications; bound views do not
                    // refresh for edits to the other properties.
                    this.OnPropertyChanged();
                }
            }

            /// <summary>
            /// Время и дата вхождения в позицию. !внимание!По какой цене была вычислена точнка вхождения - зависит от настроек
            /// </summary>
            public DateTime EntryTime
            {
                get { return this._entryTime; }

                set
                {
                    this._entryTime = value;

                    this.OnPropertyChanged();
                }
            }

            /// <summary>
            /// Время входа по местному
            /// </summary>
            public DateTime EntryTimeLocal
            {
                get { return this._entryTimeLocal; }

                set { this._entryTimeLocal = value; }
            }

            /// <summary>
            /// Имя сигнала на входе в позицию
            /// </summary>
            public string EntryNameSignal
            {
                get { return this._entryNameSignal; }
                set { this._entryNameSignal = value; }
            }

            /// <summary>
            /// Цена входа (по ней произошла первая позиция!)
            /// </summary>
            public double EntryPrice
            {
                // Entry price at or below zero is read by EntryOrderStatus as "not executed".
                get { return this._entryPrice; }
                set { this._entryPrice = value; }
            }

            /// <summary>
            /// Активен ли выход из позиции
            /// </summary>
            public bool ExitIsActive
            {
                get { return this._exitIsActive; }

                set { this._exitIsActive = value; }
            }

            /// <summary>
            /// Бар выхода
            /// </summary>
            public int ExitBar
            {
                get { return this._exitBar; }

                set { this._exitBar = value; }
            }

            /// <summary>
            /// Время и дата выхода из позиции !внимание! По какой цене была вычислена точнка выхода - зависит от настроек
            /// </summary>
            public DateTime ExitTime
            {
                get { return this._exitTime; }
                set { this._exitTime = value; }
            }

            /// <summary>
            /// Время и дата выхода из позиции по местному времени
            /// </summary>
            public DateTime ExitTimeLocal
            {
                get { return this._exitTimeLocal; }
                set { this._exitTimeLocal = value; }
            }

            /// <summary>
            /// Цена выхода (по ней произошла выход из позиции!)
            /// </summary>
            public double ExitPrice
            {
                // Exit price at or below zero is read by ExitOrderStatus as "not executed".
                get { return this._exitPrice; }
                set { this._exitPrice = value; }
            }

            /// <summary>
            /// Имя сигнала на выходе из позиции
            /// </summary>
            public string ExitNameSignal
            {
                get { return this._exitNameSignal; }
                set { this._exitNameSignal = value; }
            }

            /// <summary>
            /// Статус выхода из позиции
            /// </summary>
            public CfgBelbeNor.EnumStatusOrders ExitOrderStatus
            {
                // Mirrors EntryOrderStatus using ExitPrice and ExitIsActive: positive price and
                // inactive gives Executed, active gives Unknown, otherwise Canceled.
                get
                {
                    // A position that never had an exit sent has ExitPrice 0 and ExitIsActive
                    // false, so it reports Canceled rather than a separate "none" state.
                    if (this.ExitPrice > 0)
                    {
                        if (this.ExitIsActive)
                        {
                            return CfgBelbeNor.EnumStatusOrders.Unknown;
                        }

                        return CfgBelbeNor.EnumStatusOrders.Executed;
                    }

                    if (this.ExitIsActive)
                    {
                        return CfgBelbeNor.EnumStatusOrders.Unknown;
                    }

                    return CfgBelbeNor.EnumStatusOrders.Canceled;
                }

                // Ignored setter, as with EntryOrderStatus; the status cannot be stored, only
                // recomputed from the exit fields.
                set { return; }
            }
        #endregion
    }
}
