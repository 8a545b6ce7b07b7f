namespace Adapter.Model.Tables 
{
    using BelbeNor;
    using BelbeNor.Table;
    using DralaTec.Model;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Глобальная позиция основного счета по лимитируемым инструментам, PositionShares, из ДДЕ сервера
    /// </summary>
    public class PositionSharesModel : ViewModelBase, IPositionShares, IPos
    {
        /// <summary>
        /// Изменяемые поля
        /// </summary>
        #region
        /// <summary>
        /// Когда последний раз обновилась таблица
        /// </summary>
        public DateTime LastTimeUpdate
        {
            // Set by the filler on each table update; default DateTime.MinValue means the row was
            // never updated.
            get { return _lastTimeUpdate; }
            set { _lastTimeUpdate = value; }
        }

        /// <summary>
        /// Лимитируемый или нет
        /// </summary>
        public string TypeLimit
        {
            // Kept as the raw server string; no mapping to a flag happens here.
            get { return _typeLimit; }
            set { _typeLimit = value; }
        }

        /// <summary>
        /// Дополнительные колонки
        /// </summary>
        public Dictionary<string, object> DicValue
        {
            get { return _dicValue; }
            set { _dicValue = value; }
        }


        /// <summary>
        /// Фирма
        /// </summary>
        public string Firm
        {
            get { return _firm; }
            set { _firm = value; }
        }

        /// <summary>
        /// Имя инструмента краткое
        /// </summary>
        public string NameSymbol
        {
            get { return _nameSymbol; }
            set { _nameSymbol = value; }
        }

        /// <summary>
        /// Наименование инструмента
        /// </summary>
        public string Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        /// <summary>
        /// Счет
        /// </summary>
        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        /// <summary>
        /// Код клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set { _clientCode = value; }
        }

        /// <summary>
        /// Входящий Остаток
        /// </summary>
        public double EnterOst
        {
            get { return _enterOst; }
            set { _enterOst = value; }
        }

        /// <summary>
        /// Входящий лимит
        /// </summary>
        public double EnterLimit
        {
            get { return _enterLimit; }
            set { _enterLimit = value; }
        }

        /// <summary>
        /// Текущий Остаток
        /// </summary>
        public double CurrentOst
        {
            get { return _currentOst; }
            set { _currentOst = value; }
        }

        /// <summary>
        /// Текущий лимит (Позиция)
        /// </summary>
        public double CurrentLimit
        {
            // The position value of the row. Kept as double beside int counts, so the fractional
            // share quantities the server may send are not cut off.
            get { return _currentLimit; }
            set { _currentLimit = value; }
        }

        /// <summary>
        /// В блоке
        /// </summary>
        public int Block
        {
            // Block, Full and Available are int, so a fractional or out-of-range value must be
            // converted by whoever fills the row.
            get { return _block; }
            set { _block = value; }
        }

        /// <summary>
        /// В полном объеме
        /// </summary>
        public int Full
        {
            get { return _full; }
            set { _full = value; }
        }

        /// <summary>
        /// Доступно
        /// </summary>
        public int Available
        {
            get { return _available; }
            set { _available = value; }
        }

        /// <summary>
        /// Баланс
        /// </summary>
        public double Balance
        {
            get { return _balance; }
            set { _balance = value; }
        }

        /// <summary>
        /// Цена приобретения
        /// </summary>
        public double PriceAcquisition
        {
            get { return _priceAcquisition; }
            set { _priceAcquisition = value; }
        }

        /// <summary>
        /// Setters here never raise a change notice despite the ViewModelBase base; a bound view
        /// sees new values only when the whole row is rebound.
        /// </summary>
        private DateTime _lastTimeUpdate;
        private string _typeLimit;
        private string _firm;
        private string _nameSymbol;
        private string _symbol;
        private string _account;
        private string _clientCode;
        private double _enterOst;
        private double _enterLimit;
        private double _currentOst;
        private double _currentLimit;
        private int _block;
        private int _full;
        private int _available;
        private double _balance;
        private double _priceAcquisition;
        /// <summary>
        /// Starts null because the constructor sets nothing; readers must check for null before
        /// indexing extra columns.
        /// </summary>
        private Dictionary<string, object> _dicValue;
        #endregion
        #region Конструкторы

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public PositionSharesModel()
        {
            
        }

        #endregion
    }
}
