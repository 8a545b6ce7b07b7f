/*
 * A view model for one share position, holding its symbol and name, client code, exchange account,
 * exchange, currency, incoming and outgoing balances, average price, last update time and a
 * dictionary of the data it was built from. Every property is backed by a private field, and each
 * setter compares the new value with the stored one and assigns only when they differ. The class
 * does nothing else with these values.
 */
using BelbeNor;
using BelbeNor.Table;
using System;
using System.Collections.Generic;

namespace Adapter.IbTws.Model
{
    /// <summary>
    /// Позиции акций
    /// есть бумаги
    /// </summary>
    public class PositionSharesModelIbTws : ViewModelBase, IPositionShares
    {
        private DateTime _lastTimeUpdate;
        /// <summary>
        /// Время
        /// </summary>
        public DateTime LastTimeUpdate
        {
            get { return _lastTimeUpdate; }
            set
            {
                // DateTime inequality compares ticks only, so a value for the same instant that
                // differs only in Kind counts as equal and is not stored.
                if (_lastTimeUpdate != value)
                {
                    _lastTimeUpdate = value;
                }
            }
        }
        /// <summary>
        /// The string fields stay null and the double fields stay 0 until their setters are called.
        /// </summary>
        string _nameSymbol;
        string _symbol;
        string _clientCode;
        string _account;
        double _enterOst;
        double _balance;
        string _exhange;
        string _currency;
        double _avgprice;
        /// <summary>
        /// Holds null until DicValue is assigned.
        /// </summary>
        Dictionary<string, object> _dicValue;
        /// <summary>
        /// Пришедшие данные
        /// </summary>
        public Dictionary<string, object> DicValue
        {
            get { return _dicValue; }
            set
            {
                // Dictionary inequality is a reference check: a new dictionary with identical
                // contents still replaces the old one, while passing back the same instance after
                // changing its entries changes nothing here.
                if (_dicValue != value)
                {
                    _dicValue = value;
                }
            }
        }
        /// <summary>
        /// Название бумаги
        /// </summary>
        public string NameSymbol
        {
            get { return _nameSymbol; }
            set
            {
                // String inequality compares text ordinally, so a different string instance with
                // the same characters is treated as unchanged.
                if (_nameSymbol != value)
                {
                    _nameSymbol = value;
                }
            }
        }

        public string Symbol
        {
            get { return _symbol; }
            set
            {
                if (_symbol != value)
                {
                    _symbol = value;
                }
            }
        }
        /// <summary>
        /// Код клиента
        /// </summary>
        public string ClientCode
        {
            get { return _clientCode; }
            set
            {
                if (_clientCode != value)
                {
                    _clientCode = value;
                }
            }
        }
        /// <summary>
        /// Бирочный счет
        /// </summary>
        public string Account
        {
            get { return _account; }
            set
            {
                if (_account != value)
                {
                    _account = value;
                }
            }
        }
        /// <summary>
        /// Вход. остаток
        /// </summary>
        public double EnterOst
        {
            get { return _enterOst; }
            set
            {
                // Double inequality treats 0.0 and -0.0 as equal, so -0.0 never replaces a stored
                // 0.0, and NaN is never equal to itself, so setting NaN always assigns.
                if (_enterOst != value)
                {
                    _enterOst = value;
                }
            }
        }
        /// <summary>
        /// Исходящий
        /// </summary>
        public double Balance
        {
            get { return _balance; }
            set
            {
                if (_balance != value)
                {
                    _balance = value;
                }
            }
        }
        /// <summary>
        /// Код биржи
        /// </summary>
        public string Exhange
        {
            get { return _exhange; }
            set
            {
                if (_exhange != value)
                {
                    _exhange = value;
                }
            }
        }
        /// <summary>
        /// Код валюты
        /// </summary>
        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                }
            }
        }
        /// <summary>
        /// Средняя цена позиции
        /// </summary>
        public double Avgprice
        {
            get { return _avgprice; }
            set
            {
                if (_avgprice != value)
                {
                    _avgprice = value;
                }
            }
        }
        
    }
}
