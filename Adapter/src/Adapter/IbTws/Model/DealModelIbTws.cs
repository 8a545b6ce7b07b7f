/*
 * Holds one trade as a plain data object that implements IDeals. It covers the trade time, order
 * and trade numbers, instrument codes, account data, a comment and three numeric values. Each
 * property wraps its own private field. Each setter returns early when the incoming value counts
 * as equal to the stored one, and otherwise overwrites the field. No other state is shared and no
 * order of calls is required.
 */
using BelbeNor;
using System;
using BelbeNor.Table;

namespace Adapter.IbTws.Model
{
    /// <summary>
    /// Класс модели сделки
    /// </summary>
    public class DealModelIbTws : ViewModelBase, IDeals
    {
        #region Поля

        private DateTime _dateTrade;
        private string _order;
        private string _numberTrade;
        private string _classCode;
        private string _symbol;
        private string _operation;
        private string _account;
        private string _clientCode;
        private double _price;
        private double _quantity;
        private string _comment;
        private double _volume;

        #endregion

        #region Свойства

        /// <summary>
        /// Дата, время сделки
        /// </summary>
        public DateTime DateTrade
        {
            get => _dateTrade;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so assigning the same
                // moment tagged Utc instead of Local returns early and keeps the stored Kind.
                if (_dateTrade.Equals(value))
                    return;
                _dateTrade = value;
            }
        }

        /// <summary>
        /// Номер заявки
        /// </summary>
        public string Order
        {
            get => _order;
            set
            {
                // String == compares contents ordinally, so another instance with the same text,
                // or null over null, leaves the field as is, while an empty string and null count
                // as different.
                if (_order == value)
                    return;
                _order = value;
            }
        }

        /// <summary>
        /// Номер сделки
        /// </summary>
        public string NumberTrade
        {
            get => _numberTrade;
            set
            {
                if (_numberTrade == value)
                    return;
                _numberTrade = value;
            }
        }

        /// <summary>
        /// Код класса инструмента
        /// </summary>
        public string ClassCode
        {
            get => _classCode;
            set
            {
                if (_classCode == value)
                    return;
                _classCode = value;
            }
        }

        /// <summary>
        /// Символ
        /// </summary>
        public string Symbol
        {
            get => _symbol;
            set
            {
                if (_symbol == value)
                    return;
                _symbol = value;
            }
        }

        /// <summary>
        /// Операция
        /// </summary>
        public string Operation
        {
            get => _operation;
            set
            {
                if (_operation == value)
                    return;
                _operation = value;
            }
        }

        /// <summary>
        /// Счет
        /// </summary>
        public string Account
        {
            get => _account;
            set
            {
                if (_account == value)
                    return;
                _account = value;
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
                if (_clientCode == value)
                    return;
                _clientCode = value;
            }
        }

        /// <summary>
        /// Цена
        /// </summary>
        public double Price
        {
            get => _price;
            set
            {
                // Price alone uses a tolerance. With 100.0 stored, setting 100.00005 gives a
                // difference of 0.00005, which is below 0.0001, so it is ignored. Setting 100.0002
                // gives a difference of 0.0002 and is stored. Any change smaller than 0.0001 from
                // the current value is dropped, while NaN always passes because the comparison
                // with NaN is false.
                if (Math.Abs(_price - value) < 0.0001)
                    return;
                _price = value;
            }
        }

        /// <summary>
        /// Количество
        /// </summary>
        public double Quantity
        {
            get => _quantity;
            set
            {
                // double.Equals is exact, unlike the Price check, so 1 versus 1.0000001 is stored.
                // It also treats NaN as equal to NaN, so assigning NaN over NaN returns early.
                if (_quantity.Equals(value))
                    return;
                _quantity = value;
            }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Comment
        {
            get => _comment;
            set
            {
                if (_comment == value)
                    return;
                _comment = value;
            }
        }

        /// <summary>
        /// Объем в валюте цены
        /// </summary>
        public double Volume
        {
            get => _volume;
            set
            {
                // Volume is compared exactly like Quantity and stored as given. Nothing here
                // derives it from Price and Quantity, so it holds whatever value was last set.
                if (_volume.Equals(value))
                    return;
                _volume = value;
            }
        }


        #endregion
    }
}
